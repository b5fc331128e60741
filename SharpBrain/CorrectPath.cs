using UnityEngine;

/// <summary>
/// The CorrectPath level's game. Of it, the files hold only the tutorial switch that Tutorials sets.
/// </summary>
[System.Serializable]
public class CorrectPath : MonoBehaviour
{
	[HideInInspector]
	public bool tutorialMode;
}
