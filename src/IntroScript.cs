/*
 * Waits on the intro until the left mouse button is held, then loads the level at build index 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class IntroScript : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        while (!Input.GetKey(KeyCode.Mouse0))
        {
            yield return null;
        }
        Application.LoadLevel(1);
    }
}
