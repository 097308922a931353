/*
 * Started by Elevate's ParticleStart broadcast, it waits 0.2 seconds and then lets the emitter
 * emit for 6 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DustScript : MonoBehaviour
{
    public virtual IEnumerator ParticleStart()
    {
        yield return new WaitForSeconds(0.2f);
        particleEmitter.emit = true;
        yield return new WaitForSeconds(6f);
        particleEmitter.emit = false;
    }
}
