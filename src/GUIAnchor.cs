/*
 * Pins the object's local position to one of nine anchor points inside a viewport rectangle. The
 * position is recomputed on reset, on enable and in every late update, also in edit mode. The
 * anchor gives fractions across the viewport, which TransformUtils converts from viewport space
 * into GUI space.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUIAnchor : MonoBehaviour 
{
	public TextAnchor anchor = TextAnchor.MiddleCenter;	
	public Rect viewport = new Rect (0f, 0f, 1f, 1f);
	
	void Reset ()
	{
		UpdatePosition();
	}
	
	void OnEnable (){
		UpdatePosition();
	}
	
	void LateUpdate () {
		UpdatePosition();
	}
	
	public void UpdatePosition () {
		transform.localPosition = TransformUtils.ViewportPointToGUI(GetAnchorPos());
	}
	
	Vector3 GetAnchorPos ()
	{
		// Lower anchors use y = 1 and upper ones y = 0, so y counts downward here;
		// ViewportPointToGUI flips it with 1 - 2y. Any other TextAnchor value throws.
		if (anchor == TextAnchor.LowerLeft) 
			return GetAnchorPos (0, 1);
		
		else if (anchor == TextAnchor.LowerCenter) 
			return GetAnchorPos (0.5f, 1);
		
		else if (anchor == TextAnchor.LowerRight) 
			return GetAnchorPos (1, 1);
		
		else if (anchor == TextAnchor.MiddleLeft) 
			return GetAnchorPos (0, 0.5f);
		
		else if (anchor == TextAnchor.MiddleCenter) 
			return GetAnchorPos (0.5f, 0.5f);
		
		else if (anchor == TextAnchor.MiddleRight) 
			return GetAnchorPos (1, 0.5f);
		
		else if (anchor == TextAnchor.UpperLeft) 
			return GetAnchorPos (0, 0);
		
		else if (anchor == TextAnchor.UpperCenter) 
			return GetAnchorPos (0.5f, 0);
		
		else if (anchor == TextAnchor.UpperRight) 
			return GetAnchorPos (1, 0);
		
		else 
			throw new UnityException ();
	}
	
	Vector3 GetAnchorPos (float x, float y) {
		// Example: with viewport (0.25, 0, 0.5, 1) and x = 0.5, the point's x is 0.25 + 0.5 * 0.5
		// = 0.5; z stays 0.
		return new Vector3 (viewport.xMin + x * viewport.width ,  viewport.yMin + y * viewport.height);
	}
	
}
