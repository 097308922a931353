using System;
using UnityEngine;

[Serializable]
public class MouseLook : MonoBehaviour
{
    public enum RotationAxes { MouseX, MouseY }

    /// <summary>
    /// MouseX turns the body about up; MouseY tilts the camera, within 60 degrees up or down.
    /// </summary>
    public RotationAxes axes = RotationAxes.MouseX;

    public float sensitivity = 15f;

    private float rotationY;

    public virtual void Update()
    {
        if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(Vector3.up, Input.GetAxis("Mouse X") * sensitivity, Space.World);
        }
        else
        {
            rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivity, -60f, 60f);
            transform.localRotation = Quaternion.AngleAxis(-rotationY, Vector3.right);
        }
    }
}
