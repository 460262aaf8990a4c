/*
 * Switches the food from its raw look to its cooked look once it has been on fire, and does so
 * only once.
 */
using UnityEngine;

public class BakableFood : MonoBehaviour
{
	public bool isOnFire = false;
	bool isCooked = false;

	private float thresholdTime = 1;
	/// <summary>
	/// Starts equal to the threshold, so the first Update on fire with a nonzero deltaTime already
	/// exceeds it and bakes.
	/// </summary>
	private float stackTime = 1;

	public void Update()
    {
		if(isOnFire && !isCooked)
        {
			stackTime += Time.deltaTime;
			if(stackTime > thresholdTime)
            {
				DoBake();
            }
        }
	}

	public void DoBake()
    {
		// Child 0 is the raw look and child 1 the cooked one; a "smokePoint" child marks where the
		// particle appears.
		transform.GetChild(0).gameObject.SetActive(false);
		transform.GetChild(1).gameObject.SetActive(true);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bang);
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.Find("smokePoint").position , 2f);
		isCooked = true;
    }

}
