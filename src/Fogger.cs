/*
 * Clears the fog mask. FakeFog, called from AndroidaScript, waits 5 seconds and then lowers the
 * material's alpha from 1 to 0 over 15 seconds, reaching 0.5 at 7.5 seconds; the last step sets
 * exactly 0.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Fogger : MonoBehaviour
{
    public virtual IEnumerator FakeFog()
    {
        yield return new WaitForSeconds(5f);
        float defogTime = 15f;
        float time = 0f;
        float progress = 0f;
        while (time < defogTime)
        {
            time += Time.deltaTime;
            progress = time / defogTime;
            float alpha = 1f - progress;
            Color color = renderer.material.color;
            color.a = alpha;
            renderer.material.color = color;
            yield return null;
        }
        Color finalColor = renderer.material.color;
        finalColor.a = 0f;
        renderer.material.color = finalColor;
    }
}
