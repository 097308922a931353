using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Shockwave : MonoBehaviour
{
	public TwirlEffect effect;
	public float maxAngle;
	public float effectTime;
	public float cycles;
	public Shockwave()
	{
		maxAngle = 3f;
		effectTime = 1f;
		cycles = 32;
	}
	public IEnumerator EmitShockwave()
	{
		effect.enabled = true;
		var time = 0f;
		var progress = 0f;
		while (time < effectTime)
		{
			time += Time.deltaTime;
			// Can exceed 1 on the last frame.
			progress = time / effectTime;
			effect.center.y = progress;
			// Oscillates cycles/2 times while amplitude fades linearly to zero; at progress 0.5 the
			// envelope is half maxAngle.
			effect.angle = Mathf.Sin(cycles * Mathf.PI * progress) * maxAngle * (1 - progress);
			// Radius rises to 1 at mid-effect and returns to 0.
			effect.radius.x = effect.radius.y = Mathf.Sin(Mathf.PI * progress);
			yield return null;
		}
		effect.enabled = false;
	}
}
