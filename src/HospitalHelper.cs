/*
 * Singleton holding one particle system reference, doDiseaseParticle.
 */
using UnityEngine;

public class HospitalHelper : Singleton<HospitalHelper>
{
    public ParticleSystem doDiseaseParticle;



}
