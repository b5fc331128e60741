using UnityEngine;

/// <summary>
/// One picture of a Fading round. While enabled it recedes, shrinking and fading on its sprite, at a
/// pace drawn when it is enabled; the player must pick the picture that went farthest.
/// </summary>
[System.Serializable]
public class Fading1_Dock : MonoBehaviour {

	/// <summary>
	/// The range the pace is drawn from, in distance units per second.
	/// </summary>
	public float minSpeed = 0.1f;
	public float maxSpeed = 0.6f;

	private float speed;
	private float distance;
	private Vector3 startScale;
	private SpriteRenderer sprite;

	public void Awake () {
		sprite = (SpriteRenderer)GetComponent (typeof(SpriteRenderer));
		startScale = transform.localScale;
	}

	// Each round starts from full size with a new pace.
	public void OnEnable () {
		speed = Random.Range (minSpeed, maxSpeed);
		distance = 0;
		Draw ();
	}

	public void Update () {
		distance += speed * Time.deltaTime;
		Draw ();
	}

	private void Draw () {
		float size = 1 / (1 + distance);
		transform.localScale = startScale * size;
		Color color = sprite.color;
		color.a = size;
		sprite.color = color;
	}

	/// <summary>
	/// True for the dock whose picture is now the farthest of its round.
	/// </summary>
	public bool isFarthest () {
		foreach (Fading1_Dock other in Round ())
			if (other != this && (other.distance > distance || (other.distance == distance && other.speed >= speed))) return false;
		return true;
	}

	/// <summary>
	/// True for the dock that will be the farthest: the one with the fastest pace.
	/// </summary>
	public bool isFarthest_ () {
		foreach (Fading1_Dock other in Round ())
			if (other != this && other.speed >= speed) return false;
		return true;
	}

	// The docks of the same round: Dock_<r>_<i>/Sprites/Dock under the same layout.
	private System.Collections.Generic.IEnumerable<Fading1_Dock> Round () {
		foreach (Transform d in transform.parent.parent.parent) {
			Transform t = d.Find ("Sprites/Dock");
			if (t) yield return (Fading1_Dock)t.GetComponent (typeof(Fading1_Dock));
		}
	}
}
