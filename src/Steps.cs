/*
 * Plays footstep sounds while the character controller moves on the ground, choosing and pacing
 * clips by the tag of the surface below. Update raycasts down each frame to set walkTag, the step
 * interval and the walker's walk speed, and the coroutine started in Awake reads those values.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class Steps : MonoBehaviour
{
	public AudioClip[] walkSounds;
	
	public float audioStepLength;
	
	public CharacterController controller;
	
	public FPSWalker walker;
	
	public string walkTag;
	
	public GameObject forceField;
	
	private float runStep;
	
	public LayerMask stepMask;
	
	private RaycastHit hitStep;
	
	private Vector3 coord;

	public Steps()
	{
		audioStepLength = 0.5f;
		walkTag = "zemlja";
		runStep = 1f;
		stepMask = -1;
	}

    public virtual void Awake()
	{
		// This ratio is fixed once here: walkSpeed 4 and runSpeed 8 give 0.5, so running steps on
		// "zemlja" come every 0.25 seconds.
		runStep = walker.walkSpeed / walker.runSpeed;
		StartCoroutine(PlayStepSounds());
	}

    public virtual IEnumerator PlayStepSounds()
	{
		while (true)
		{
			// At a speed of 0.3 or less, the loop only waits a frame.
			if (controller.isGrounded && !(controller.velocity.magnitude <= 0.3f))
			{
				if (walkTag == "zemlja")
				{
					// Integer Random.Range excludes the upper bound, so this picks indices 0 to 3
					// and the branch below picks 5 to 8.
					audio.clip = walkSounds[UnityEngine.Random.Range(0, 4)];
					audio.Play();
				}
				else if (walkTag == "voda")
				{
					audio.clip = walkSounds[UnityEngine.Random.Range(5, 9)];
					audio.Play();
				}
				yield return new WaitForSeconds(audioStepLength);
			}
			else
			{
				yield return null;
			}
		}
	}

    public virtual void Update()
	{
		coord = transform.position;
		// The ray starts at world height 42, whatever the character's own height.
		coord.y = 42;
		if (Physics.Raycast(coord, -Vector3.up, out hitStep, float.PositiveInfinity, stepMask.value))
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(hitStep.collider, "gameObject"), "tag"), "zemlja"))
			{
				walkTag = "zemlja";
				audioStepLength = !walker.isRunning ? 0.5f : 0.5f * runStep;
				walker.walkSpeed = 4f;
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(hitStep.collider, "gameObject"), "tag"), "voda"))
			{
				walkTag = "voda";
				audioStepLength = !walker.isRunning ? 0.67f : 0.67f * runStep;
				walker.walkSpeed = 2f;
			}
		}
	}

    public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.gameObject.tag == "forceField")
			forceField.SendMessage("forceFieldSound");
	}
}
