/*
 * Holds a screen's ID, which defaults to -1, with active and error flags.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenScript : MonoBehaviour
{
	public int screenID;
	public bool isActive;
	public bool isError;
	public ScreenScript()
	{
		screenID = -1;
	}
}
