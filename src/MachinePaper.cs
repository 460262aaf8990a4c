/*
 * A mount piece that, on its first press only, makes the PaperMachine on its grandparent emit
 * paper; later presses run just the base behaviour.
 */
using UnityEngine;

public class MachinePaper : ArmsUpMount {

    PaperMachine paperMachine;
    bool isAtPaperMachine = true;

    protected override void Start () {
        base.Start();
    }

    

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);

        if(isAtPaperMachine)
        {
            paperMachine = gameObject.transform.parent.parent.GetComponent<PaperMachine>();
            paperMachine.EmitPaper();

            isAtPaperMachine = false;
        }


    }
}
