using UnityEngine;

public class AudioAutoDestroy : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Destroys the object on the first frame its source is not playing.
		if (!GetComponent<AudioSource>().isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
