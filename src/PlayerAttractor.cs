/*
 * Handles artifacts that touch the player's attractor. An enemy flashes the camera and switches
 * the GUI to game over. Energy recharges the splitter and is removed through GameLogic.Kill, so
 * the lists stay in step.
 */
using UnityEngine;

public class PlayerAttractor : MonoBehaviour
{
	public Player player;

	private void Start ()
	{
	
	}

	private void OnCollisionEnter(Collision collision)
	{
		Artifact artifact = collision.gameObject.GetComponent<Artifact>();
		if (artifact) {

			if (artifact.type == ArtifactType.Enemy)
			{
				Game.cameraController.Flash();
				Game.gui.fsm.SetState<GameOverState>();

			}

			if (artifact.type == ArtifactType.Energy)
			{
				//recharge
				player.splitter.SetReady();
				Game.logic.Kill(artifact);
			}
		}
	}
}
