/*
 * Downloads each named movie from site in order, keeping itself and the textures across scene
 * loads, and sets isReady once every movie can play.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Streamer : MonoBehaviour
{
	public string site;
	public string[] movieName;
	public bool isReady;
	public WWW[] www;
	public MovieTexture[] movieTexture;
	public Streamer()
	{
		site = "http://streams.example/movies/";
	}
	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
	}
	public virtual IEnumerator Start()
	{
		www = new WWW[movieName.Length];
		movieTexture = new MovieTexture[movieName.Length];
		for (var index = 0; index < movieName.Length; index++)
		{
			www[index] = new WWW(site + movieName[index]);
			movieTexture[index] = www[index].movie;
			DontDestroyOnLoad(movieTexture[index]);
			// Waits for each movie before starting the next request, so downloads run one at a
			// time.
			while (!movieTexture[index].isReadyToPlay)
				yield return null;
		}
		isReady = true;
	}
}
