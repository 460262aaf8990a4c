/*
 * Vending machine that dispenses a copy of a given prefab. The coroutine blinks the passed light
 * sprite off and on twice, then lights every child of ButtonOnImg for half a second. It then plays
 * a drop sound and instantiates the prefab under the holder child found in Start, scaled to 1.3
 * and tweened 0.6 units down.
 */
using UnityEngine;
using System.Collections;

public class VendingMachine : BaneungMulchae {

	Transform holder;

	protected override void Start ()
	{
		base.Start ();
		holder = transform.Find ("holder");
	}

	public void EmitObject(GameObject emObj,GameObject lightObj)
	{
        // Each call starts an independent coroutine, so rapid presses run overlapping sequences
        // and dispense several items.
        StartCoroutine(EmitObjCo(emObj, lightObj));
    }

	IEnumerator EmitObjCo(GameObject emObj, GameObject lightObj)
	{
        lightObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(0.2f);
        lightObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(0.2f);
        lightObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(0.2f);
        lightObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(0.2f);

        // By this point 0.8 seconds have passed; with the 0.5-second wait below, the item appears
        // 1.3 seconds after EmitObject.
        for (int i = 0; i < transform.Find("ButtonOnImg").childCount; i++)
        {
            transform.Find("ButtonOnImg").GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < transform.Find("ButtonOnImg").childCount; i++)
        {
            transform.Find("ButtonOnImg").GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.VendingDrop);
        GameObject go = Instantiate (emObj, holder);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        TweenPosition.Begin (go, 0.3f, new Vector3 (0, -0.6f, 0));
        yield return null;
    }
}
