/*
 * Starts and loops the main textures of the renderer's first five materials through late-bound
 * calls; the renderer needs at least five materials.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MovieLoop : MonoBehaviour
{
	public virtual void Start()
	{
		for (var index = 0; index < 5; index++)
		{
			UnityRuntimeServices.Invoke(renderer.materials[index].mainTexture, "Play", new object[0], typeof(MonoBehaviour));
			RuntimeServices.SetProperty(renderer.materials[index].mainTexture, "loop", true);
		}
	}
}
