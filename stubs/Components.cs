// Stand-in for the rest of the engine the scripts touch: orthographic cameras, audio that plays nothing
// (there is no device), renderers that only hold their values, attributes and exceptions.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class UnityException : System.Exception
	{
		public UnityException () { }
		public UnityException (string message) : base(message) { }
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public RequireComponent (System.Type requiredComponent) { }
	}

	public sealed class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu (string menuName) { }
	}

	public sealed class ExecuteInEditMode : System.Attribute
	{
	}

	/// <summary>
	/// Orthographic, looking along z, with the screen's aspect; `main` is the one the scene marks.
	/// </summary>
	public class Camera : Behaviour
	{
		public static Camera main { get; set; }
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 offset = new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (position.y / Screen.height * 2f - 1f) * orthographicSize, 0f);
			return new Ray(transform.position + offset, Vector3.forward);
		}

		// Viewport y runs up from the bottom.
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x / (2f * orthographicSize * aspect) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float spatialBlend;
		public float dopplerLevel = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying { get { return false; } }

		public void Play ()
		{
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1f)
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Mesh : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public int sortingOrder;
		Material _material = new Material();
		Renderer materialOwner;

		// The first read gives this renderer its own copy, so a clone's tint stays its own.
		public Material material
		{
			get
			{
				if (materialOwner != this)
				{
					_material = new Material { color = _material.color };
					materialOwner = this;
				}
				return _material;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public void SetWidth (float start, float end) { }
		public void SetColors (Color start, Color end) { }
		public void SetPosition (int index, Vector3 position) { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
