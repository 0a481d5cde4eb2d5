/*
 * Shows the current score in a DynamicText and updates it every frame; Start also regenerates the
 * mesh once through Game.FixText.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour
{
	private DynamicText t;

	private void Start()
	{
		t = GetComponent<DynamicText>();
		t.SetText(Game.logic.currentScore.ToString());
		Game.FixText(t);
	}

	private void Update()
	{
		t.SetText(Game.logic.currentScore.ToString());
	}
}
