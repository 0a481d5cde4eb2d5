using UnityEngine;

/// <summary>
/// Stores global references to asset collections.
/// </summary>
/// 
[AddComponentMenu("Assets/Base")]
public class Assets : MonoBehaviour {

	#region Singleton
	//--- SINGLETONS ---
	static SoundAssets _sound;
	
	/// <summary>
	/// Found by searching the scene on first access and cached until that object is destroyed.
	/// </summary>
	public static SoundAssets sound {
			get{
			if (!_sound)
				_sound = (SoundAssets)FindObjectOfType(typeof(SoundAssets));
			
			return _sound;
		}
	}
	
	#endregion
}
