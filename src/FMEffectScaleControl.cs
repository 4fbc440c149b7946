/*
 * Records every child particle system and the object's starting world scale in Awake, then runs
 * the particle-scale refresh once at Start and again every frame.
 */
using UnityEngine;

[AddComponentMenu("LanmeRix/Effect/FMEffectScaleControl")]
public class FMEffectScaleControl : MonoBehaviour
{
	private ParticleSystem[] Particles = null;
	private Vector3 InitLossyScale = Vector3.one;
	private float CurrentParticleScale = 1f;

	void Awake()
	{
		Particles = GetComponentsInChildren<ParticleSystem>();
		InitLossyScale = transform.lossyScale;

		// Ratio of the scale vector's length to the length of (1,1,1); a uniform scale of 2 gives
		// sqrt(12)/sqrt(3) = 2.
		CurrentParticleScale = InitLossyScale.magnitude / Vector3.one.magnitude;
	}

	void Start()
	{
		UpdateParticleScale();
	}

	void Update()
	{
		UpdateParticleScale();
	}

	private void UpdateParticleScale()
	{
	}
}
