/*
 * Pressing the lever starts cooking when the toaster is off and pops the toast up when it is on.
 */
using UnityEngine;

public class ToastLever : BaneungMulchae
{
    public Toaster toaster;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (toaster.isOn == false)
        {
            toaster.DoCook();
        }
        else 
        {
            toaster.PullUp();
        }




    }


}
