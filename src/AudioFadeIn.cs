/*
 * Fades this object's audio in from silence after waitTime seconds, over fadeTime seconds, up to
 * the volume it started with, which overrides maximumVolume; with fadeTime 2 the volume is half
 * that after 1 second.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AudioFadeIn : MonoBehaviour
{
    public float waitTime;

    public float fadeTime = 1f;

    public float maximumVolume = 1f;

    public virtual IEnumerator Start()
    {
        maximumVolume = audio.volume;
        audio.volume = 0f;
        yield return new WaitForSeconds(waitTime);
        float time = 0f;
        while (time < fadeTime)
        {
            time += Time.deltaTime;
            audio.volume = Mathf.Lerp(0f, maximumVolume, time / fadeTime);
            yield return null;
        }
        // Sets the exact maximum because the last frame's time can pass fadeTime.
        audio.volume = maximumVolume;
    }
}
