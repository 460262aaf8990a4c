/*
 * Sets the drawing color of the DrawEasel on its grandparent transform to curColor when pressed;
 * the swatch must sit two levels below that easel.
 */
using UnityEngine;

public class EaselSelectColor : BaneungMulchae
{
    public Color curColor;
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        transform.parent.parent.GetComponent<DrawEasel>().curColor = curColor;
    }
}
