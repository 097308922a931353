/*
 * Keys: m switches to 2560x1600 fullscreen, h shows or hides the aim object, and Backspace or
 * Delete restarts through Fader.Restart, which zeroes the crystal counters before reloading.
 */
using System;
using UnityEngine;

[Serializable]
public class Keyboard : MonoBehaviour
{
    public GameObject aim;

    public GameObject androida;

    public virtual void Update()
    {
        if (Input.GetKeyDown("m"))
        {
            Screen.SetResolution(2560, 1600, true);
        }
        if (Input.GetKeyDown("h"))
        {
            aim.active = !aim.active;
        }
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
        {
            Fader.Restart();
        }
    }
}
