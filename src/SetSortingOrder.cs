using UnityEngine;

public class SetSortingOrder : MonoBehaviour
{
	public int sortingOrder = 0;
	// Update is called once per frame
	void Update ()
	{
		// Reapplied every frame, so any other change to this order lasts at most a frame.
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
