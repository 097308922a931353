// An image effect that the engine's renderer draws while it is enabled; the renderer is a
// stand-in here, so it holds nothing but its enabled state.
using System;
using UnityEngine;

[Serializable]
public class BlurEffect : MonoBehaviour
{
}
