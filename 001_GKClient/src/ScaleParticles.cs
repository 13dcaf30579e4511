/*
 * Scales an effect and its particle systems by ScaleSize once, at start. Awake records each
 * emitter's start size, plus its renderer's length and velocity scale when it has a renderer, in
 * one flat list. Start sets the local scale and writes each recorded value back, multiplied.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleParticles : MonoBehaviour
{
    public float ScaleSize = 1.0f;

	/// <summary>
	/// Values are matched by position, so Start must find the same emitters and renderers in the
	/// same order as Awake did.
	/// </summary>
	List<float> initialSizes = new List<float>();
	
	void Awake()
	{
		ParticleSystem[] emitters = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem emitter in emitters)
		{
			initialSizes.Add(emitter.startSize);
			ParticleSystemRenderer psr = emitter.GetComponent<ParticleSystemRenderer>();
			if(psr)
			{
				initialSizes.Add(psr.lengthScale);
				initialSizes.Add(psr.velocityScale);
			}
		}
	}
	
	void Start()
	{
		gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);
		
		var curSize = 0;
		ParticleSystem[] emitters = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(var emitter in emitters)
		{
			// The factor is ScaleSize itself, so ScaleSize 1 keeps the original sizes and
			// ScaleSize 2 doubles them.
			emitter.startSize = initialSizes[curSize++] * ScaleSize;
			
			ParticleSystemRenderer psr = emitter.GetComponent<ParticleSystemRenderer>();
			if(psr)
			{
				psr.lengthScale = initialSizes[curSize++] * ScaleSize;
				psr.velocityScale = initialSizes[curSize++] * ScaleSize;
			}
		}
	}
}
