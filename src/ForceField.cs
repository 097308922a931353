/*
 * Scrolls the force field texture diagonally each frame. forceFieldSound plays its clip once and
 * ignores further calls until the clip's length has passed, because inPlay stays set in the
 * meantime.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ForceField : MonoBehaviour
{
    public float scrollSpeed = 0.2f;

    private bool inPlay;

    public virtual void Update()
    {
        float offset = Time.time * scrollSpeed;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, offset));
    }

    public virtual IEnumerator forceFieldSound()
    {
        if (!inPlay)
        {
            inPlay = true;
            audio.Play();
            yield return new WaitForSeconds(audio.clip.length);
            inPlay = false;
        }
    }
}
