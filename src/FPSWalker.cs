using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{
    public float walkSpeed = 4f;

    public float runSpeed = 8f;

    public float gravity = 20f;

    public bool isRunning;

    public bool isBeaming;

    private Vector3 moveDirection = Vector3.zero;

    private bool grounded;

    public virtual void Update()
    {
        isRunning = Input.GetKey(KeyCode.LeftShift);
        // The walker steers only on the ground and not while the tractor beam holds it.
        if (grounded && !isBeaming)
        {
            moveDirection = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")));
            moveDirection = moveDirection * (isRunning ? runSpeed : walkSpeed);
        }
        // A negative gravity makes the walker rise.
        moveDirection.y -= gravity * Time.deltaTime;
        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        grounded = (controller.Move(moveDirection * Time.deltaTime) & CollisionFlags.CollidedBelow) != 0;
    }
}
