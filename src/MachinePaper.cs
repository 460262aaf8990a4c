using UnityEngine;

public class MachinePaper : ArmsUpMount {

    PaperMachine wNapkain;
    bool isAtWallNapkain = true;

    protected override void Start () {
        base.Start();
    }

    

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);

        if(isAtWallNapkain)
        {
            // Fetched on each press while still on the wall; the dispenser must sit two levels up
            // the hierarchy.
            wNapkain = gameObject.transform.parent.parent.GetComponent<PaperMachine>();
            wNapkain.EmitPaper();

            // Cleared once, so only the first press emits paper.
            isAtWallNapkain = false;
        }


    }
}
