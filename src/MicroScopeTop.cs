/*
 * A pressable microscope top: after the base press handling, each press toggles the linked
 * MicroScope.
 */
using UnityEngine;

public class MicroScopeTop : BaneungMulchae
{
    public MicroScope microScope;


    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        microScope.DoingMicroScope();

    }

}
