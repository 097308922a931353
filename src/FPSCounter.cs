/*
 * Shows a frame rate in this object's GUIText. Update writes the latest string, or "0" while time
 * is paused, or nothing when hidden with the 0 key. Main takes a new sample every updateFrequency
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour
{
    public bool show = true;

    private string fps = "42";

    public float updateFrequency = 1f;

    private int oldCount;

    private float oldTime;

    public virtual void Update()
    {
        if (Input.GetKeyDown("0"))
        {
            show = !show;
        }
        if (show)
        {
            if (Time.timeScale != 0f)
            {
                guiText.text = fps;
            }
            else
            {
                guiText.text = "0";
            }
        }
        else
        {
            guiText.text = string.Empty;
        }
    }

    public virtual IEnumerator Main()
    {
        while (true)
        {
            // Average over the last interval: 120 frames in 2 seconds gives "60.0". The first
            // sample averages since startup because oldCount and oldTime start at 0.
            fps = ((Time.frameCount - oldCount) / (Time.time - oldTime)).ToString("#,##0.0");
            oldCount = Time.frameCount;
            oldTime = Time.time;
            yield return new WaitForSeconds(updateFrequency);
        }
    }
}
