/*
 * Animates a crystal by spinning it about world up at 7 degrees per second and nudging its height
 * by 0.001 times cos(Time.time) each frame. InitCrystal picks and plays a sound. Untag and
 * ChangeColor answer Elevate's broadcasts.
 */
using System;
using UnityEngine;

[Serializable]
public class CrystalScript : MonoBehaviour
{
    public AudioClip[] crystalSounds;

    private float oscillate = 0.001f;

    private float rotationSpeed = 7f;

    public Color startColor;

    public Color endColor;

    public virtual void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * rotationSpeed, Space.World);
        transform.position = transform.position + new Vector3(0f, oscillate, 0f) * Mathf.Cos(Time.time);
    }

    public virtual void Untag()
    {
        // HyperClick reacts only to "kristal", and AndroidaScript later finds crystals by this
        // tag.
        tag = "disabledKristal";
    }

    public virtual void InitCrystal(int index)
    {
        // index must lie within crystalSounds.
        audio.clip = crystalSounds[index];
        audio.Play();
    }

    public virtual void ChangeColor(float progress)
    {
        renderer.material.color = Vector4.Lerp(startColor, endColor, progress);
    }
}
