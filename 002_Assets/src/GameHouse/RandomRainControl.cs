/*
 * Sets all child rain particle systems, except those named with "10x10", to one random emission
 * rate, changing it at random intervals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RandomRainControl : MonoBehaviour
{	
	public int mMaxChageTime = 20;
	public int mMinChageTime = 10;
	
	public float mMaxRainEmissionRate = 300.0f;
	public float mMinRainEmissionRate = 10.0f;

	private float fChangeTime = 0;
    
	private List<ParticleSystem> mPSList = new List<ParticleSystem>();
	
	void Awake()
	{
		ParticleSystem[] _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem _ps in _pss)
		{
			if(_ps.name.Contains("10x10"))
				continue;
				
			mPSList.Add(_ps);
		}
	}
	
	void Update () 
	{
		// fChangeTime starts at 0, so the first change happens on the second frame, once it has
		// gone negative.
		if (fChangeTime < 0)
			RandomRain();
		
		fChangeTime = fChangeTime - Time.deltaTime;
	}
	
	void RandomRain()
	{
		// Both bounds are ints, so Range excludes the maximum: from 10 to 19 whole seconds with
		// the defaults.
		fChangeTime = UnityEngine.Random.Range(mMinChageTime, mMaxChageTime);
		
		float emissionRate = UnityEngine.Random.Range(mMinRainEmissionRate, mMaxRainEmissionRate);
		
		foreach(ParticleSystem ps in mPSList)
		{
			ps.emissionRate= emissionRate;
		}
	}
}
