/*
 * Raises a clicked crystal and sets up its screen when it arrives. GetUp, sent by HyperClick,
 * counts the activation and broadcasts ParticleStart, Untag and ChangeColor to the crystal's
 * components while easing it upward by meters over elevationTime. On arrival it counts the crystal
 * as in place, puts a movie or an error texture on its ekrani slot and hologram, and marks its
 * holoCollider active. It also lowers the noise volume, and on the fifth arrival it turns the
 * beams back on. The static counters in SetupScript are shared with HyperClick and Fader.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Elevate : MonoBehaviour
{
    /// <summary>
    /// Zero-based slot set by InitCrystal; the default -1 is not a valid index into ekrani's
    /// materials.
    /// </summary>
    public int crystalID = -1;

    public float elevationTime = 10f;

    public float meters = 10f;

    /// <summary>
    /// Guards GetUp so that a second click during a rise neither restarts it nor counts again.
    /// </summary>
    public bool isMoving;

    private float oldY;

    private float newY;

    public GameObject loader;

    public GameObject ekrani;

    public GameObject zvucnik_noise;

    public GameObject zvucnik_stablo;

    public virtual void Start()
    {
        // Name lookups can give null; GetUp checks loader, ekrani, zvucnik_noise and
        // zvucnik_stablo before using them.
        loader = GameObject.Find("LOADER");
        ekrani = GameObject.Find("ekrani");
        zvucnik_noise = GameObject.Find("zvucnik_noise");
        zvucnik_stablo = GameObject.Find("zvucnik_stablo");
    }

    public virtual IEnumerator GetUp()
    {
        if (!isMoving)
        {
            // Counts started rises, while crystalsInPlace counts finished ones; HyperClick uses
            // this count to pick the androida reticle.
            SetupScript.crystalsActivated++;
            if (SetupScript.crystalsActivated == 5)
            {
                GameObject androida = GameObject.Find("idaOff");
                androida.renderer.enabled = false;
                androida = GameObject.Find("idaOn");
                androida.renderer.enabled = true;
            }
            isMoving = true;
            BroadcastMessage("ParticleStart");
            // Untag sets the tag to "disabledKristal", so HyperClick no longer sends GetUp to this
            // crystal.
            BroadcastMessage("Untag");
            audio.Play();
            oldY = transform.position.y;
            newY = oldY + meters;
            float time = 0f;
            float progress = 0f;
            while (time < elevationTime)
            {
                // The last frame can push the progress slightly above 1. SmoothStep clamps the
                // height, but ChangeColor receives the unclamped value.
                time += Time.deltaTime;
                progress = time / elevationTime;
                // SmoothStep eases in and out: with meters 10 and elevationTime 10, after 5
                // seconds the progress is 0.5 and y is oldY + 5.
                float y = Mathf.SmoothStep(oldY, newY, progress);
                Vector3 position = transform.position;
                position.y = y;
                transform.position = position;
                BroadcastMessage("ChangeColor", progress);
                yield return null;
            }
            SetupScript.crystalsInPlace++;
            // Movies are used only when both loader and ekrani exist and the Streamer reports
            // isReady. Otherwise the error texture is shown and the screen is flagged isError,
            // which HyperClick treats as not clickable.
            if (loader != null && ekrani != null)
            {
                if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(loader.GetComponent("Streamer"), "isReady")))
                {
                    // Object names are one-based while crystalID is zero-based: crystalID 0 uses
                    // movieTexture[0] and hologram_1.
                    ekrani.renderer.materials[crystalID].mainTexture =
                        (Texture)
                        RuntimeServices.Coerce(
                            RuntimeServices.GetSlice(loader.GetComponent(typeof(Streamer)), "movieTexture",
                                new object[] {crystalID}), typeof(Texture));
                    RuntimeServices.SetProperty(
                        RuntimeServices.GetSlice(loader.GetComponent(typeof(Streamer)), "movieTexture",
                            new object[] {crystalID}), "loop", true);
                    UnityRuntimeServices.Invoke(
                        RuntimeServices.GetSlice(loader.GetComponent(typeof(Streamer)), "movieTexture",
                            new object[] {crystalID}), "Play", new object[0], typeof(MonoBehaviour));
                    GameObject.Find(RuntimeServices.op_Addition("hologram_", crystalID + 1))
                        .renderer.material.mainTexture =
                        (Texture)
                        RuntimeServices.Coerce(
                            RuntimeServices.GetSlice(loader.GetComponent(typeof(Streamer)), "movieTexture",
                                new object[] {crystalID}), typeof(Texture));
                }
                else
                {
                    ekrani.renderer.materials[crystalID].mainTexture =
                        (Texture)
                        RuntimeServices.Coerce(
                            UnityRuntimeServices.GetProperty(ekrani.GetComponent(typeof(TransmissionError)),
                                "errorTexture"), typeof(Texture));
                    RuntimeServices.SetProperty(
                        GameObject.Find(RuntimeServices.op_Addition("holoCollider_", crystalID + 1))
                            .GetComponent(typeof(ScreenScript)), "isError", true);
                }
            }
            else
            {
                // With no ekrani there is nothing to texture, yet the holoCollider below is still
                // marked active.
                if (ekrani != null)
                {
                    ekrani.renderer.materials[crystalID].mainTexture =
                        (Texture)
                        RuntimeServices.Coerce(
                            UnityRuntimeServices.GetProperty(ekrani.GetComponent(typeof(TransmissionError)),
                                "errorTexture"), typeof(Texture));
                    RuntimeServices.SetProperty(
                        GameObject.Find(RuntimeServices.op_Addition("holoCollider_", crystalID + 1))
                            .GetComponent(typeof(ScreenScript)), "isError", true);
                }
            }
            // Set whichever branch ran; HyperClick requires isActive and not isError before it
            // toggles a hologram.
            RuntimeServices.SetProperty(
                GameObject.Find(RuntimeServices.op_Addition("holoCollider_", crystalID + 1))
                    .GetComponent(typeof(ScreenScript)), "isActive", true);
            if (zvucnik_noise != null)
            {
                float loudness = 0.25f;
                // The more crystals are in place, the quieter the noise, reaching 0 at five; any
                // other count keeps 0.25.
                switch (SetupScript.crystalsInPlace)
                {
                    case 1:
                        loudness = 0.22f;
                        break;
                    case 2:
                        loudness = 0.2f;
                        break;
                    case 3:
                        loudness = 0.18f;
                        break;
                    case 4:
                        loudness = 0.15f;
                        break;
                    case 5:
                        loudness = 0f;
                        break;
                }
                RuntimeServices.SetProperty(zvucnik_noise.GetComponent("VolumeAdapt"), "maxVol", loudness);
            }
            if (SetupScript.crystalsInPlace == 5)
            {
                if (zvucnik_stablo != null)
                {
                    zvucnik_stablo.audio.Play();
                }
                // As in AndroidaScript's loop, the renderer is switched in the step clause, after
                // the body enables that beam's BeamScript.
                GameObject[] beamObjects = GameObject.FindGameObjectsWithTag("beam");
                for (int i = 0; i < beamObjects.Length; beamObjects[i].renderer.enabled = true, i++)
                {
                    RuntimeServices.SetProperty(beamObjects[i].GetComponent(typeof(BeamScript)), "enabled", true);
                }
                GameObject.Find("zvucnik_beam").audio.Play();
                UnityRuntimeServices.Invoke(
                    GameObject.Find("Main Camera").GetComponent("Shockwave"), "EmitShockwave", new object[0],
                    typeof(MonoBehaviour));
            }
            // Cleared only after every step, so the guard covers the whole rise and the screen
            // setup.
            isMoving = false;
        }
    }

    public virtual void InitCrystal(int index)
    {
        crystalID = index;
    }
}
