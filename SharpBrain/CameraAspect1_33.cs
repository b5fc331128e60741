/*
 * Sets the attached camera's aspect ratio to 1.33 once, at start.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraAspect1_33 : MonoBehaviour
{
	public void Start() => GetComponent<Camera>().aspect = 1.33f;
}
