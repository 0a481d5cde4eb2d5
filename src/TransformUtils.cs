using UnityEngine;

/*
 * The world is scaled so that one unit vertically in world space is 2 unity units in gui space, correspoding to going from the bottom of the screen to the top.
 * Horizontal units are scaled according to the aspect ratio so that the background is scaled correctly according to the sreen width.
 *    
 *                     |    1f    |    
 *                     |          |    
 *                     |          |    1f
 * --------------------|----------|
 * |    Screen W       |          |   
 * |                   |          |
 * |      1.5f         |   game   |    1f
 * |                   |          |
 * |                   |          |
 * --------------------|-----------    
 *         Screen H
 * 
  */
 
public class TransformUtils : MonoBehaviour
{
	public static float guiOrthographicSize = 1;
	
	public static float layoutHeight = 640;
	
	public static float screenAspect { get { return (float)Screen.width/Screen.height; } }
	public static float layoutAspect { get {
		return TransformUtils.layoutWidth/TransformUtils.layoutHeight; } }
	
	public static float layoutWidth = 960;
	
	public static Vector3 WorldPointToGUI (Vector3 pos)
	{	
		Vector3 p = Camera.main.WorldToViewportPoint(pos);
		// Viewport y is flipped to count down from the top before conversion; the world z is kept.
		p.y = 1f - p.y;
		p.z = pos.z;
		
		p = ViewportPointToGUI(p);
		
		return p;
	}

	public static Vector3 GUIToViewportPoint (Vector3 pos) 
	{		
		pos.x = (screenAspect + pos.x) / screenAspect / (2f) / guiOrthographicSize;
		pos.y = ((1 - pos.y) / (guiOrthographicSize * 2));
		
		return pos;
	}
	
	
	public static Vector3 ViewportPointToGUI (Vector3 pos)
	{
		// With aspect 1.5 and size 1, viewport x 0..1 maps to -1.5..1.5 and y 0..1 to 1..-1.
		pos.x = ((pos.x * 2) - 1) * screenAspect * guiOrthographicSize;
		pos.y = (1 - (pos.y * 2)) * guiOrthographicSize;
		return pos;
	}	
	
	public static Vector3 GUIToViewportVector (Vector3 pos) 
	{		
		pos.x = pos.x / 2f / screenAspect / guiOrthographicSize;
		pos.y = pos.y / guiOrthographicSize / 2f;
		return pos;
	}
	
	public static Vector3 ViewportVectorToGUI (Vector3 pos)
	{
		pos.x = pos.x * 2f * screenAspect * guiOrthographicSize;
		pos.y = pos.y * 2f * guiOrthographicSize;
		return pos;
	}
	
	public static Vector3 PixelPointToGUI(Vector3 pos)
	{
		// Layout pixels start at the top left of a 960x640 layout: (0,0) gives (-1.5, 1) and
		// (960,640) gives (1.5, -1).
		pos.x = ((pos.x / layoutHeight) *2f)  - layoutAspect;
		pos.y = -((pos.y / layoutHeight) * 2f) + 1;
		return pos;
	}

	public static Vector3 GUIToPixelPoint (Vector3 pos) 
	{
		pos.x = (pos.x + layoutAspect) * layoutHeight / 2f ;
		pos.y = (-pos.y + 1) * layoutHeight / 2f;
		return pos;
	}
	
	public static float PixelsToGUI(float pixels)
	{
		// 320 layout pixels give 1 GUI unit, half the screen height.
		return pixels/layoutHeight * 2f;
	}
	
	public static float GUIToPixels(float guiPos)
	{
		return guiPos*layoutHeight /2f;
	}
	
	public static Vector3 PixelVectorToGUI(Vector3 pos)
	{
		pos.x = ((pos.x / layoutHeight) * 2f);
		pos.y = -((pos.y / layoutHeight) * 2f);
		return pos;
	}

	public static Vector3 GUIToPixelVector (Vector3 pos) 
	{
		pos.x = pos.x * layoutHeight / 2f;
		pos.y = -pos.y * layoutHeight / 2f;
		return pos;
	}

}
