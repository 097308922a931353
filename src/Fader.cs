/*
 * Fades the screen to a colour and ends the game. Fade builds a temporary full-screen GUITexture
 * that carries a Fader and starts its DoFade. DoFade fades in, darkens to black, shows the outro
 * screen and waits for a click. Restart then reloads the level with the crystal counters reset.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Fader : MonoBehaviour
{
    public static void Fade(Color color, float fadeInLength, float fadeOutLength)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, color);
        texture.Apply();
        GameObject FadeObj = new GameObject("TempFade");
        FadeObj.AddComponent(typeof(Fader));
        FadeObj.AddComponent(typeof(GUITexture));
        // Viewport centre at (0.5, 0.5); the z of 10 orders it against other GUI elements.
        FadeObj.transform.position = new Vector3(0.5f, 0.5f, 10f);
        FadeObj.guiTexture.texture = texture;
        UnityRuntimeServices.Invoke(FadeObj.GetComponent(typeof(Fader)), "DoFade",
            new object[2] {fadeInLength, fadeOutLength}, typeof(MonoBehaviour));
    }

    public virtual IEnumerator DoFade(float fadeInLength, float fadeOutLength)
    {
        Color color = guiTexture.color;
        color.a = 0f;
        guiTexture.color = color;
        float time = 0f;
        while (time < fadeInLength)
        {
            time += Time.deltaTime;
            color = guiTexture.color;
            // Alpha climbs only to half: with fadeInLength 2 it is 0.25 at 1 second and 0.5 at the
            // end, then it is set to 1.
            color.a = time / fadeInLength / 2f;
            guiTexture.color = color;
            yield return null;
        }
        color = guiTexture.color;
        color.a = 1f;
        guiTexture.color = color;
        yield return null;
        Color fadeColor = guiTexture.color;
        time = 0f;
        while (time < fadeOutLength)
        {
            time += Time.deltaTime;
            guiTexture.color = Vector4.Lerp(fadeColor, Color.black, time / fadeOutLength);
            yield return null;
        }
        guiTexture.color = Color.black;
        yield return null;
        GameObject.Find("First Person Controller").active = false;
        RuntimeServices.SetProperty(GameObject.Find("outroScreen").GetComponent(typeof(GUITexture)), "enabled", true);
        yield return new WaitForSeconds(2f);
        // Holding the left mouse button is enough; it need not be a fresh press.
        while (!Input.GetKey(KeyCode.Mouse0))
        {
            yield return null;
        }
        Restart();
    }

    public static void Restart()
    {
        // Static counters outlive a level load, so they are zeroed before reloading.
        SetupScript.crystalsActivated = 0;
        SetupScript.crystalsInPlace = 0;
        Application.LoadLevel(Application.loadedLevel);
        Input.ResetInputAxes();
    }
}
