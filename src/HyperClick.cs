/*
 * Drives the aiming reticle and clicks each frame by casting a ray forward from this transform. A
 * hit within reach on layerMask handles crystals and the androida: a crystal gets GetUp, and the
 * androida gets ActivateAndroida once SetupScript.crystalsInPlace is 5. Only if that ray hits
 * nothing is a longer ray cast on screenMask, where an active, error-free ScreenScript toggles the
 * renderer of the hologram tagged with its screenID. The click flag makes each held press act
 * once, and the reticle's texture and colour show what a click would do.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HyperClick : MonoBehaviour
{
    public GameObject touched;

    public GUITexture aim;

    public Texture2D aimTexture;

    public Texture2D[] memoryTexture;

    public Texture2D playTexture;

    public Texture2D stopTexture;

    /// <summary>
    /// A value of -1 sets every bit, so by default every layer is hit.
    /// </summary>
    public LayerMask layerMask = -1;

    public LayerMask screenMask = -1;

    /// <summary>
    /// True from the frame a press acts until the button is released; each action requires it to be
    /// false, so holding the button fires only once.
    /// </summary>
    private bool click;

    private float reach = 3f;

    private float screenReach = 10f;

    public virtual void Update()
    {
        RaycastHit hit = default(RaycastHit);
        Vector3 direction = transform.TransformDirection(Vector3.forward);
        if (Time.timeScale != 0f)
        {
            aim.enabled = true;
        }
        if (!Input.GetKey(KeyCode.Mouse0))
        {
            click = false;
        }
        // A collider on layerMask that is neither "kristal" nor "androida" leaves the reticle as
        // it was last set.
        if (Physics.Raycast(transform.position, direction, out hit, reach, layerMask.value))
        {
            // touched keeps the last object hit, even after the ray moves off it.
            touched = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                typeof(GameObject));
            if (touched.tag == "kristal")
            {
                // memoryTexture needs at least six entries for this index, and one for each value
                // crystalsActivated takes below.
                aim.texture = memoryTexture[5];
                aim.color = new Color(0f, 1f, 0f, 0.15f);
                if (!click && Input.GetKey(KeyCode.Mouse0))
                {
                    // SendMessageUpwards reaches this object and its ancestors, so Elevate may sit
                    // on a parent of the collider.
                    touched.SendMessageUpwards("GetUp");
                    click = true;
                    aim.texture = aimTexture;
                    aim.color = new Color(1f, 1f, 1f, 0.15f);
                }
            }
            if (touched.tag == "androida")
            {
                // Shows progress in red with one texture per activated crystal: after two
                // activations memoryTexture[2] is used.
                aim.texture = memoryTexture[SetupScript.crystalsActivated];
                aim.color = new Color(1f, 0f, 0f, 0.15f);
                // Until five crystals are in place, clicks on the androida do nothing.
                if (SetupScript.crystalsInPlace == 5)
                {
                    if (!click && Input.GetKey(KeyCode.Mouse0))
                    {
                        // ActivateAndroida clears the androida tag, so this fires only once.
                        touched.SendMessage("ActivateAndroida");
                        click = true;
                        aim.texture = aimTexture;
                        aim.color = new Color(1f, 1f, 1f, 0.15f);
                    }
                    else
                    {
                        // Without a new press, the reticle offers play in green.
                        aim.texture = playTexture;
                        aim.color = new Color(0f, 1f, 0f, 0.15f);
                    }
                }
            }
        }
        else
        {
            // screenReach 10 lets screens be used from farther than the 3 units allowed for
            // crystals, but only when the short ray found nothing.
            if (Physics.Raycast(transform.position, direction, out hit, screenReach, screenMask.value))
            {
                // Both flags come from Elevate: isActive is set after the crystal rises, and
                // isError when no movie was available.
                if (RuntimeServices.ToBool(
                        UnityRuntimeServices.GetProperty(
                            RuntimeServices.Invoke(
                                UnityRuntimeServices.GetProperty(hit.collider, "gameObject"), "GetComponent",
                                new object[1] {typeof(ScreenScript)}), "isActive")) &&
                    !RuntimeServices.ToBool(
                        UnityRuntimeServices.GetProperty(
                            RuntimeServices.Invoke(
                                UnityRuntimeServices.GetProperty(hit.collider, "gameObject"), "GetComponent",
                                new object[1] {typeof(ScreenScript)}), "isError")))
                {
                    if (!click && Input.GetKey(KeyCode.Mouse0))
                    {
                        // The tag is "hologram" plus screenID, so screenID 2 gives "hologram2". A
                        // visible hologram is hidden and the reticle then offers play; a hidden
                        // one is shown below and the reticle offers stop.
                        if (
                            GameObject.FindWithTag(
                                (string)
                                RuntimeServices.Coerce(
                                    RuntimeServices.InvokeBinaryOperator("op_Addition", "hologram",
                                        UnityRuntimeServices.GetProperty(
                                            RuntimeServices.Invoke(
                                                UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                                                "GetComponent", new object[1] {typeof(ScreenScript)}), "screenID")),
                                    typeof(string))).renderer.enabled)
                        {
                            GameObject.FindWithTag(
                                (string)
                                RuntimeServices.Coerce(
                                    RuntimeServices.InvokeBinaryOperator("op_Addition", "hologram",
                                        UnityRuntimeServices.GetProperty(
                                            RuntimeServices.Invoke(
                                                UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                                                "GetComponent", new object[1] {typeof(ScreenScript)}), "screenID")),
                                    typeof(string))).renderer.enabled =
                                !GameObject.FindWithTag(
                                        (string)
                                        RuntimeServices.Coerce(
                                            RuntimeServices.InvokeBinaryOperator("op_Addition", "hologram",
                                                UnityRuntimeServices.GetProperty(
                                                    RuntimeServices.Invoke(
                                                        UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                                                        "GetComponent", new object[1] {typeof(ScreenScript)}),
                                                    "screenID")), typeof(string))).renderer.enabled;
                            click = true;
                            aim.texture = playTexture;
                            aim.color = new Color(0f, 1f, 0f, 0.15f);
                        }
                        else
                        {
                            // Here the renderer was disabled, so negating it shows the hologram.
                            GameObject.FindWithTag(
                                (string)
                                RuntimeServices.Coerce(
                                    RuntimeServices.InvokeBinaryOperator("op_Addition", "hologram",
                                        UnityRuntimeServices.GetProperty(
                                            RuntimeServices.Invoke(
                                                UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                                                "GetComponent", new object[1] {typeof(ScreenScript)}), "screenID")),
                                    typeof(string))).renderer.enabled =
                                !GameObject.FindWithTag(
                                        (string)
                                        RuntimeServices.Coerce(
                                            RuntimeServices.InvokeBinaryOperator("op_Addition", "hologram",
                                                UnityRuntimeServices.GetProperty(
                                                    RuntimeServices.Invoke(
                                                        UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                                                        "GetComponent", new object[1] {typeof(ScreenScript)}),
                                                    "screenID")), typeof(string))).renderer.enabled;
                            click = true;
                            aim.texture = stopTexture;
                            aim.color = new Color(1f, 0f, 0f, 0.15f);
                        }
                    }
                    else
                    {
                        // Hovering without a new click shows what a click would do: stop when the
                        // hologram is visible, play when it is hidden.
                        if (
                            GameObject.FindWithTag(
                                (string)
                                RuntimeServices.Coerce(
                                    RuntimeServices.InvokeBinaryOperator("op_Addition", "hologram",
                                        UnityRuntimeServices.GetProperty(
                                            RuntimeServices.Invoke(
                                                UnityRuntimeServices.GetProperty(hit.collider, "gameObject"),
                                                "GetComponent", new object[1] {typeof(ScreenScript)}), "screenID")),
                                    typeof(string))).renderer.enabled)
                        {
                            aim.texture = stopTexture;
                            aim.color = new Color(1f, 0f, 0f, 0.15f);
                        }
                        else
                        {
                            aim.texture = playTexture;
                            aim.color = new Color(0f, 1f, 0f, 0.15f);
                        }
                    }
                }
                else
                {
                    // A screen that is inactive or in error shows the plain reticle.
                    aim.texture = aimTexture;
                    aim.color = new Color(1f, 1f, 1f, 0.15f);
                }
            }
            else
            {
                aim.texture = aimTexture;
                aim.color = new Color(1f, 1f, 1f, 0.15f);
                // Holding the button while aiming at nothing sets click, so sweeping a held press
                // onto a crystal or screen does not trigger it.
                if (Input.GetKey(KeyCode.Mouse0))
                {
                    click = true;
                }
            }
        }
    }
}
