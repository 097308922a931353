/*
 * Places numberOfCrystals crystal prefabs at random points in a ring around the origin and tells
 * each its index. Each candidate is dropped onto the terrain. It is rejected if it lies within
 * minDist of an earlier crystal, or if a vertical capsule from peek down to zero hits an obstacle,
 * and is then retried.
 */
using System;
using UnityEngine;

[Serializable]
public class SetupScript : MonoBehaviour
{
	public static int crystalsActivated;
	public static int crystalsInPlace;
	public int numberOfCrystals;
	public float minRadius;
	public float maxRadius;
	public GameObject prefab;
	public float minDist;
	public float thickness;
	public LayerMask obstaclesMask;
	public LayerMask terrainMask;
	public float fromGround;
	public float peek;
	public Texture2D outroTexture;
	public SetupScript()
	{
		numberOfCrystals = 5;
		minRadius = 50f;
		maxRadius = 120f;
		minDist = 40f;
		thickness = 0.5f;
		obstaclesMask = -1;
		terrainMask = -1;
		fromGround = 1.5f;
		peek = 42f;
	}
	public virtual void Start()
	{
		Vector3 position = default(Vector3);
		var positions = new Vector3[numberOfCrystals];
		var index = 0;
		while (index < numberOfCrystals)
		{
			var placed = false;
			// Loops with no retry cap until a spot passes, so a ring too small for the count at
			// minDist spacing keeps this loop running.
			while (!placed)
			{
				var angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
				var radius = UnityEngine.Random.Range(minRadius, maxRadius);
				var x = Mathf.Cos(angle) * radius;
				var z = Mathf.Sin(angle) * radius;
				var raycastHit = default(RaycastHit);
				var height = peek;
				position = new Vector3(x, height, z);
				// A ray cast down from height peek sets the height fromGround above the terrain
				// hit; if it misses, the crystal stays at height peek.
				if (Physics.Raycast(position, -Vector3.up, out raycastHit, float.PositiveInfinity, terrainMask.value))
					height = raycastHit.point.y + fromGround;
				position = new Vector3(x, height, z);
				placed = true;
				var other = 0;
				while (other < index)
				{
					if (Vector3.Distance(position, positions[other]) < minDist)
					{
						placed = false;
						break;
					}
					other++;
				}
				if (placed)
				{
					var top = new Vector3(x, peek, z);
					var bottom = new Vector3(x, 0, z);
					// The capsule spans the full column from peek to zero, so an obstacle at any
					// height at this x and z rejects the spot.
					if (Physics.CheckCapsule(top, bottom, thickness, obstaclesMask.value))
						placed = false;
				}
			}
			positions[index] = position;
			index++;
		}
		GameObject instance = null;
		index = 0;
		while (index < numberOfCrystals)
		{
			instance = (GameObject)UnityEngine.Object.Instantiate(prefab, positions[index], Quaternion.identity);
			// Each crystal, and each of its children, gets its index from 0 to numberOfCrystals−1
			// through InitCrystal.
			instance.BroadcastMessage("InitCrystal", index);
			index++;
		}
	}
}
