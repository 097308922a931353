/*
 * Pauses the game while the cursor is unlocked and resumes it while locked. Update compares
 * Screen.lockCursor with wasLocked and calls SetPause only when that state changes. SetPause
 * freezes or restores Time.timeScale and swaps the blur, sepia, aim and splash overlays.
 */
using System;
using UnityEngine;

[Serializable]
public class LockCursor : MonoBehaviour
{
	public MouseLook componentLR;
	public MouseLook componentUD;
	public BlurEffect blur;
	public SepiaToneEffect dark;
	public GUITexture aim;
	public GUITexture splash;
	private bool wasLocked;
	public virtual void Start()
	{
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
			SetPause(true);
		else
		{
			SetPause(false);
			Screen.lockCursor = true;
		}
	}
	public virtual void OnApplicationQuit()
	{
		Time.timeScale = 1;
	}
	public virtual void SetPause(bool pause)
	{
		// These flip the look scripts instead of setting them, so they stay in step only while
		// pause and resume calls alternate.
		componentLR.enabled = !componentLR.enabled;
		componentUD.enabled = !componentUD.enabled;
		if (pause)
		{
			Time.timeScale = 0;
			blur.enabled = true;
			dark.enabled = true;
			aim.enabled = false;
			splash.enabled = true;
		}
		else
		{
			blur.enabled = false;
			dark.enabled = false;
			aim.enabled = true;
			splash.enabled = false;
			Time.timeScale = 1;
		}
	}
	public virtual void OnMouseDown()
	{
		Screen.lockCursor = true;
	}
	public virtual void Update()
	{
		if (Input.GetMouseButton(0))
			Screen.lockCursor = true;
		if (!Screen.lockCursor && wasLocked)
		{
			wasLocked = false;
			SetPause(true);
		}
		else if (Screen.lockCursor && !wasLocked)
		{
			wasLocked = true;
			SetPause(false);
		}
	}
}
