/*
 * Each frame, sets the light's intensity to minPulse plus a sine of time times the
 * maxPulse−minPulse span cached at Start; abs folds the negative half upward.
 */
using System;
using UnityEngine;

[Serializable]
public class Pulsator : MonoBehaviour
{
	public float pulseSpeed;
	public float minPulse;
	public float maxPulse;
	public bool abs;
	public float phase;
	private float deltaPulse;
	public Pulsator()
	{
		pulseSpeed = 1f;
		maxPulse = 1f;
	}
	public virtual void Start()
	{
		deltaPulse = maxPulse - minPulse;
	}
	public virtual void Update()
	{
		light.intensity = minPulse + (!abs ? Mathf.Sin(phase + Time.time * pulseSpeed) * deltaPulse : Mathf.Abs(Mathf.Sin(phase + Time.time * pulseSpeed)) * deltaPulse);
	}
}
