/*
 * A button that, when pressed, asks the CoffeeVendingMachine two parents up to dispense emitObj,
 * so the button must sit exactly at that depth.
 */
using UnityEngine;

public class CoffeeVendingMachineButton : BaneungMulchae
{
    public GameObject emitObj;

    protected override void Start()
    {
        base.Start();
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        this.gameObject.transform.parent.parent.GetComponent<CoffeeVendingMachine>().EmitObject(emitObj);
        
    }
}
