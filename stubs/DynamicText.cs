// Stand-in for the Asset Store text-mesh component DynamicText: it holds its text and colour; there is
// no renderer, so making the mesh does nothing.
using UnityEngine;

public class DynamicText : MonoBehaviour
{
	public Color color = Color.white;
	string text = "";

	public void SetText (string text)
	{
		this.text = text;
	}

	public string GetText ()
	{
		return text;
	}

	public void GenerateMesh ()
	{
	}

	public void OnEnable ()
	{
	}

	public void OnDisable ()
	{
	}
}
