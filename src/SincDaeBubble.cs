/*
 * Fades a bubble sprite out while the linked sink's water is on and back in while it is off,
 * changing alpha by bubbleAddTime every frame.
 */
using UnityEngine;

public class SincDaeBubble : MonoBehaviour
{
	public SinkDae sincdae;

	public float bubbleAddTime;

	private SpriteRenderer renderer;

	private float alphaVal = 1f;

	private void Start()
	{
		this.renderer = base.GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		// Alpha is read back from the renderer each frame, so the fade continues from its current
		// value.
		this.alphaVal = this.renderer.color.a;
		if (!this.sincdae.isWaterOn)
		{
			if (this.alphaVal < 1f)
			{
				this.alphaVal += this.bubbleAddTime;
			}
		}
		else if (this.alphaVal > 0f)
		{
			this.alphaVal -= this.bubbleAddTime;
		}
		this.renderer.color = new Vector4(1f, 1f, 1f, this.alphaVal);
	}
}
