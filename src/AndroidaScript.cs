/*
 * Runs the closing sequence once every crystal is in place. A timed coroutine hides the beams,
 * swaps the untagged crystals to a fake material and raises the force field. It then switches
 * sounds, starts the omphalos transfer and the fog fade, turns on the tractor light, and lifts the
 * walker before a white fade. Its waits add up to 47.1 seconds (0.7 + 0.4 + 30 + 16) before
 * Fader.Fade is called.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AndroidaScript : MonoBehaviour
{
    public GameObject forceField;

    public GameObject zvucnik_stablo;

    public GameObject zvucnik_ambient;

    public GameObject zvucnik_sumska;

    public GameObject tractor_light;

    public FPSWalker walker;

    public Texture2D tractorTexture;

    public Material fakeMaterial;

    public virtual IEnumerator ActivateAndroida()
    {
        // Clearing the tag stops HyperClick, which matches only the "androida" tag, from starting
        // this sequence a second time.
        tag = "Untagged";
        audio.Play();
        GameObject[] beamObjects = GameObject.FindGameObjectsWithTag("beam");
        // The renderer is hidden in the loop's step clause, which runs after the body has disabled
        // that beam's BeamScript.
        for (int i = 0; i < beamObjects.Length; beamObjects[i].renderer.enabled = false, i++)
        {
            RuntimeServices.SetProperty(beamObjects[i].GetComponent(typeof(BeamScript)), "enabled", false);
        }
        yield return new WaitForSeconds(0.7f);
        GameObject[] kristalObjects = GameObject.FindGameObjectsWithTag("disabledKristal");
        for (int j = 0; j < kristalObjects.Length; j++)
        {
            kristalObjects[j].renderer.material = fakeMaterial;
        }
        forceField.active = true;
        zvucnik_stablo.audio.Stop();
        zvucnik_ambient.audio.Stop();
        yield return new WaitForSeconds(0.4f);
        zvucnik_sumska.audio.Play();
        GameObject.Find("Main Camera").camera.farClipPlane = 1000f;
        GameObject.Find("omphalosXfer").animation.Play();
        RuntimeServices.SetProperty(GameObject.Find("omphalos").GetComponent("AudioSource"), "enabled", true);
        UnityRuntimeServices.Invoke(GameObject.Find("omphalos_masking").GetComponent("Fogger"), "FakeFog", new object[0], typeof(MonoBehaviour));
        yield return new WaitForSeconds(30f);
        tractor_light.light.enabled = true;
        forceField.renderer.material.mainTexture = tractorTexture;
        walker.isBeaming = true;
        walker.gravity = -1;
        yield return new WaitForSeconds(16f);
        Fader.Fade(Color.white, 2f, 1f);
    }
}
