/*
 * Pressing the button asks the VendingMachine on its grandparent to dispense its assigned item and
 * light, and plays a beep.
 */
using UnityEngine;

public class VendingMachineButton : BaneungMulchae {

	public GameObject emitObj;
    public GameObject lightObj;

    protected override void Start ()
	{
		base.Start ();
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);
		gameObject.transform.parent.parent.GetComponent<VendingMachine> ().EmitObject (emitObj, lightObj);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmBeep);
    }
}
