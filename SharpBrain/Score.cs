/*
 * Recomputes the score every frame as the player's absolute height plus bonus, and shows it in the
 * attached GUIText.
 */
using UnityEngine;

[System.Serializable]
public class Score : MonoBehaviour {

	public int score;
	public int bonus;
	public int life=6;

private Transform player;

public void Awake () {
	player = GameObject.Find("Player").transform;
}



public void Update () {
	score = (int)(Mathf.Abs(player.position.y) + bonus);
	GetComponent<GUIText>().text = "Score : " + score.ToString("D1");

}
}
