// An image effect that the engine's renderer draws while it is enabled; the renderer is a
// stand-in here, so it holds only the settings that Shockwave animates.
using System;
using UnityEngine;

[Serializable]
public class TwirlEffect : MonoBehaviour
{
    public Vector2 center;

    public Vector2 radius;

    public float angle;
}
