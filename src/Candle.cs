/*
 * Pressing the candle activates its child named "fire", and nothing here turns it off again.
 */
using UnityEngine;

public class Candle : BaneungMulchae
{
    public override void ActionDown(Vector3 mousePosition)
    {
        transform.Find("fire").gameObject.SetActive(true);
    }
}
