/*
 * Stacks dropped objects on a chain of sand castle holders. Each holder takes one child, and a
 * full holder hands the object down to its first child if that child is also a holder.
 */
using UnityEngine;

public class SandCastleHolder : SnapperHolder
{
	public GameObject cornObject;

	public bool isPink;

	public override void OnSnapped(GameObject g)
	{
	}

	protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
	{
		this.FindParent(g);
	}

	public void FindParent(GameObject g)
	{
		// An empty holder adopts the object, scales it to 80%, raises it by its ObjectBottom
		// width, and plays a sound and particle effect.
		if (base.transform.childCount == 0)
		{
			g.transform.SetParent(base.transform);
			g.transform.localScale = g.transform.localScale * 0.8f;
			TweenPosition.Begin(g, 0f, Vector3.zero + new Vector3(0f, g.GetComponent<ObjectBottom>().m_Width, -0.05f));
			JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bang);
			JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, base.transform.position + new Vector3(0f, 0f, -4f), 2f);
		}
		else if (base.transform.GetChild(0).GetComponent<SandCastleHolder>() != null)
		{
			// If the first child is not a holder, the drop is ignored.
			base.transform.GetChild(0).GetComponent<SandCastleHolder>().FindParent(g);
		}
	}
}
