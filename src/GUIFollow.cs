/*
 * Each frame, moves this object opposite to the main camera's planar position, divided by its
 * orthographic size.
 */
using UnityEngine;

public class GUIFollow : MonoBehaviour {
	
	public Transform target;

	private void Start () {	}
	
	private void Update () {
		transform.position = -new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f) / Camera.main.orthographicSize;
	}
}
