/*
 * Holds sound clip references; collision and split return a random clip from their lists each time
 * they are read.
 */
using UnityEngine;

/// <summary>
/// Sound assets. Contains references to sound assets.
/// </summary>
public class SoundAssets : MonoBehaviour
{
	public AudioClip[] collisionList;
	public AudioClip[] splitList;

	public AudioClip collision { get { return RandomItem(collisionList); } }
	public AudioClip split { get { return RandomItem(splitList); } }

	public AudioClip startGame;
	public AudioClip explosion;
	public AudioClip power;
	public AudioClip gameOver;
	public AudioClip startScreen;
	public AudioClip join;

	public AudioClip highscore;

	T RandomItem<T>(T[] items)
	{
		// The integer Random.Range excludes its maximum, so any index can be picked; an empty
		// array throws.
		return items[Random.Range(0, items.Length)];
	}
}
