/*
 * Spawns particle prefabs by casting a ParticleJongryu value to an index into m_Particles, so the
 * enum order must match the array order.
 */
using UnityEngine;

public class Particles : MonoBehaviour {

    public GameObject[] m_Particles;

    public void CreateParticle( ParticleJongryu type , Vector3 pos , float destroy = 2f)
    {
        // The spawned object is destroyed after destroy seconds, two by default.
        Destroy(Instantiate(m_Particles[(int)type], pos, Quaternion.identity), destroy);
    }


    public void CreateParticle(ParticleJongryu type, Vector3 pos , Quaternion rot, float destroy = 2f)
    {
        Destroy(Instantiate(m_Particles[(int)type], pos, rot), destroy);
    }


    public void CreateLocalParticle(ParticleJongryu type, Transform trs , bool isInitStart)
    {
        // Unlike the other two methods, this particle is never scheduled for destruction. It stays
        // under trs just in front of it on z and is set to start or cool through ParticleCook.
        GameObject particle = Instantiate(m_Particles[(int)type]);
        particle.transform.SetParent(trs, true);
        particle.transform.localPosition = new Vector3(0, 0, -0.3f);
        if (isInitStart)
            particle.GetComponent<ParticleCook>().SetInitStart();
        else
            particle.GetComponent<ParticleCook>().SetCooling();
    }
}
