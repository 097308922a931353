using System;
using UnityEngine;

[Serializable]
public class CrystalGlow : MonoBehaviour
{
    public Color startColor;

    public Color endColor;

    /// <summary>
    /// A progress of 0 gives startColor and 1 gives endColor; Elevate passes its 0..1 progress here.
    /// </summary>
    public virtual void ChangeColor(float progress)
    {
        light.color = Vector4.Lerp(startColor, endColor, progress);
    }
}
