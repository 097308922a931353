/*
 * Points a beam at the fixed point (0, 5, 0) and stretches its local z scale to the distance: from
 * (3, 1, 0) that distance is 5. It scrolls the texture at a random speed that is picked again each
 * time the component is enabled, so when Elevate re-enables a beam it gets a new speed.
 */
using System;
using UnityEngine;

[Serializable]
public class BeamScript : MonoBehaviour
{
    public float scrollSpeed = 0.5f;

    private Vector3 raysTarget;

    public virtual void OnEnable()
    {
        raysTarget = new Vector3(0f, 5f, 0f);
        scrollSpeed = UnityEngine.Random.Range(0.2f, 1f);
        transform.LookAt(raysTarget);
        float distance = Vector3.Distance(raysTarget, transform.position);
        Vector3 localScale = transform.localScale;
        localScale.z = distance;
        transform.localScale = localScale;
    }

    public virtual void Update()
    {
        float offset = Time.time * scrollSpeed;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, offset));
    }
}
