/*
 * Holds a single error texture assigned from outside, with no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class TransmissionError : MonoBehaviour
{
	public Texture2D errorTexture;
}
