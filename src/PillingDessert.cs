/*
 * Swaps the SpriteRenderer's sprite to the strawberry or orange version; PillingJumoney calls
 * these when it is released over this object.
 */
using UnityEngine;

public class PillingDessert : MonoBehaviour {
    public Sprite strawBerry;
    public Sprite orange;
    public void PillingStrawBerry()
    {
        GetComponent<SpriteRenderer>().sprite = strawBerry;
    }
    public void PillingOrange()
    {
        GetComponent<SpriteRenderer>().sprite = orange;
    }
}
