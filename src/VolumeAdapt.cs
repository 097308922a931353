/*
 * Fades the audio volume linearly with distance to the First Person Controller, from maxVol at
 * minDist or closer to silence at maxDist or beyond.
 */
using System;
using UnityEngine;

[Serializable]
public class VolumeAdapt : MonoBehaviour
{
	private Transform toObject;
	public float dist;
	public float minDist;
	public float maxDist;
	public float maxVol;
	public VolumeAdapt()
	{
		minDist = 2f;
		maxDist = 15f;
		maxVol = 0.4f;
	}
	public virtual void Start()
	{
		toObject = GameObject.Find("First Person Controller").transform;
	}
	public virtual void Update()
	{
		dist = Vector3.Distance(toObject.position, transform.position);
		dist = Mathf.Clamp(dist, minDist, maxDist);
		// With the defaults, dist 8.5 gives (15−8.5)/13·0.4 = 0.2.
		audio.volume = (maxDist - dist) / (maxDist - minDist) * maxVol;
	}
}
