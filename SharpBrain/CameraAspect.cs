/*
 * Every frame, forces landscape-left screen orientation and a fixed 1.33 camera aspect ratio.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraAspect : MonoBehaviour
{
	public void Update()
	{
		if (Screen.orientation != ScreenOrientation.LandscapeLeft) Screen.orientation = ScreenOrientation.LandscapeLeft;
		GetComponent<Camera>().aspect = 1.33f;
	}
}
