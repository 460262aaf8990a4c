/*
 * A cup whose liquid transform moves 0.01 per call between local y -0.109 and 0.109, with its
 * colour eased toward the poured colour.
 */
using UnityEngine;

public class CoffeeCup : BaneungMulchae
{
    private bool isLiquidUp = false;
    private Transform juice;
    private float minY = -0.109f;
    private float maxY = 0.109f;
    private Color curColor = Color.white;
    public Transform liquid;

    public override void ActionDown(UnityEngine.Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
    }

    public void FillUp()
    {
        // The bound is tested before each step, so the last call can pass maxY. An empty cup at
        // -0.109 is full after 22 calls.
        if (liquid.localPosition.y < maxY)
        {
            liquid.localPosition = new Vector3(liquid.localPosition.x, liquid.localPosition.y + 0.01f, liquid.localPosition.z);
        }
    }

    public void FillDown()
    {
        Vector3 currPos = liquid.localPosition;

        if (liquid.localPosition.y > minY)
        {
            liquid.localPosition = new Vector3(currPos.x, currPos.y - 0.01f, currPos.z);
        }
    }

    public void ChangeColor(Color color)
    {
        // Each call moves curColor only a fraction toward the target, so the colour changes over
        // many pour frames.
        curColor = Color.Lerp(curColor, color, Time.deltaTime * 5f);
        transform.Find("liquid").GetComponent<SpriteRenderer>().color = curColor;
    }

    public void DrinkCoffee()
    {
        isLiquidUp = false;
        FillDown();
    }
}
