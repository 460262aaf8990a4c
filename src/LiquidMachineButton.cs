/*
 * A pressable machine button: pressing shows the on image, runs the base press handling, beeps and
 * then, depending on buttonType, asks the linked LiquidMachine to advance its stage, turn its
 * slots or change its colour. Releasing shows the off image again.
 */
using UnityEngine;

public class LiquidMachineButton : BaneungMulchae
{
    public Transform ButtonOn;
    public Transform ButtonOff;

    public LiquidMachine lqdMachine;

    public enum ButtonType
    {
        buttonA,
        buttonB,
        buttonC
    }

    public ButtonType buttonType;

    public override void ActionDown(Vector3 mousePosition)
    {
        ButtonOnImg();
        base.ActionDown(mousePosition);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmBeep);
        // PlayTopAnimationA and TurnSlot may ignore the call while the machine is busy, but
        // ChangeColor always acts.
        switch (buttonType)
        {
            case ButtonType.buttonA:
                lqdMachine.PlayTopAnimationA();
                break;

            case ButtonType.buttonB:
                lqdMachine.TurnSlot();
                break;

            case ButtonType.buttonC:
                lqdMachine.ChangeColor();
                break;

        }
    }

    public void ButtonOnImg()
    {
        ButtonOn.gameObject.SetActive(true);
        ButtonOff.gameObject.SetActive(false);
    }

    public void ButtonOffImg()
    {
        ButtonOn.gameObject.SetActive(false);
        ButtonOff.gameObject.SetActive(true);

    }
    public override void ActionUp(Vector3 mousePosition)
    {
        ButtonOffImg();
        base.ActionUp(mousePosition);
    }
}
