/*
 * A draggable infusion pack that references six sprite parts. ChangeColor tints all six the same
 * colour, and RingerLineMount switches its line parts on and off.
 */
using UnityEngine;

public class RingerPack : BaneungMulchae {

    public Transform ringerA;
    public Transform ringerB;
    public Transform ringerLine;
    public Transform ringerLine_B;
    public Transform ringerLineB;
    public Transform ringerLineB_B;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
    }
    /// <summary>
    /// Each referenced transform needs a SpriteRenderer, or the tinting stops at the first one that
    /// lacks it.
    /// </summary>
    public void ChangeColor(Color tgColor)
    {
        ringerA.GetComponent<SpriteRenderer>().color = tgColor;
        ringerB.GetComponent<SpriteRenderer>().color = tgColor;
        ringerLine.GetComponent<SpriteRenderer>().color = tgColor;
        ringerLine_B.GetComponent<SpriteRenderer>().color = tgColor;
        ringerLineB.GetComponent<SpriteRenderer>().color = tgColor;
        ringerLineB_B.GetComponent<SpriteRenderer>().color = tgColor;
    }
}
