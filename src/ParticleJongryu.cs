/// <summary>
/// Particle effect kinds. The value is the index into Particles.m_Particles, so the prefab
/// array follows this order.
/// </summary>
public enum ParticleJongryu
{
	BubbleParticle,
	ClothesWear,
	CoinParticle,
	CongratsParticle,
	CookSmoke,
	Dodisease,
	DodiseaseB,
	DodiseaseC,
	DodiseaseD,
	EatingParticle,
	HealingParticle,
	MappeSplashParticle,
	MixingParticle
}
