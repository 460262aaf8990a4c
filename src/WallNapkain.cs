/*
 * Dispenses napkins: each EmitNapkain call instantiates the prefab under the holder child found in
 * Start, scales it to (1, 0.9, 0.9) and tweens it 0.18 units down.
 */
using UnityEngine;

public class WallNapkain : BaneungMulchae {

	public GameObject napkainObj;

	Transform holder;

	protected override void Start ()
	{
		base.Start ();
		holder = transform.Find ("holder");
	}

	public void EmitNapkain()
	{
		GameObject go = Instantiate (napkainObj, holder);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3 (1, 0.9f, 0.9f);
		TweenPosition.Begin (go,0.3f,new Vector3(0,-0.18f,0));
    }
}
