using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

// Useful extension methods for Unity's classes and other base Unity classes
public static class UnityExtensions {
	#region GameObjects and Layers
	
	// Get the LayerMask of layers that collide with the passed layer
	public static LayerMask DefaultLayerMask(int layer) {
		int defaultMask = 0x00;
		// Builds a mask with bit i set for each of the 32 layers the physics settings let collide
		// with the given layer.
		for (int i = 0; i < 32; i++) {
			if (!Physics.GetIgnoreLayerCollision(layer, i))
				defaultMask = defaultMask | (1 << i);
		}
		
		return defaultMask;
	}
	
	// Get a GameObject's Default LayerMask
	public static LayerMask DefaultLayerMask(this GameObject go) {
		return DefaultLayerMask(go.layer);
	}
	
	// Set the layer of a GameObject and all its children
	public static void SetLayerRecursively(this GameObject go, int layer, int fromLayer = -1) {
		// A negative fromLayer changes every object; otherwise only objects on fromLayer change,
		// but children are still visited.
		if(fromLayer < 0 || go.layer == fromLayer)
			go.layer = layer;
		
		foreach(Transform t in go.transform)
			t.gameObject.SetLayerRecursively(layer, fromLayer);
	}
	
	// Get the first child of a transform
	public static Transform FirstChild(this Transform tf) {
		// Returns the first child in sibling order, or null when there are none.
		foreach(Transform child in tf) return child;
		return null;
	}
	#endregion
	
	#region AudioClips
	
	// Temp-play a random clip from a list in world coordinates
	public static AudioSource PlayRandomClipInWorld(this GameObject parent, List<AudioClip> clips, float volume = 1f, Vector3? position = null, float pitch = 1, bool loop = false, bool persistent = false) {
		// An empty list makes Range return 0 and the index throws; Range's int upper bound is
		// exclusive, so every clip can be picked.
		return PlayClip(parent, clips[UnityEngine.Random.Range(0, clips.Count)], volume, position, pitch, loop, false, persistent);
	}	
	
	// Temp-play a clip in world coordinates
	public static AudioSource PlayClipInWorld(this GameObject parent, AudioClip clip, float volume = 1f, Vector3? position = null, float pitch = 1, bool loop = false, bool persistent = false) {
		return PlayClip(parent, clip, volume, position, pitch, loop, false, persistent);
	}
	
	// Temp-play a clip in world coordinates (safe)
	public static AudioSource PlayClipInWorldSafe(this GameObject parent, AudioClip clip, float volume = 1f, Vector3? position = null, float pitch = 1, bool loop = false, bool persistent = false) {
		return clip != null ? PlayClip(parent, clip, volume, position, pitch, loop, false, persistent) : null;
	}
	
	// Temp-play a random clip from a list
	public static AudioSource PlayRandomClip(this GameObject parent, List<AudioClip> clips, float volume = 1f, Vector3? position = null, float pitch = 1, bool loop = false, bool asChild = true, bool persistent = false) {
		return PlayClip(parent, clips[UnityEngine.Random.Range(0, clips.Count)], volume, position, pitch, loop, asChild, persistent);
	}
	
	// Temp-play a clip (safe)
	public static AudioSource PlayClipSafe(this GameObject parent, AudioClip clip, float volume = 1f, Vector3? position = null, float pitch = 1, bool loop = false, bool asChild = true, bool persistent = false) {
		return clip != null ? PlayClip(parent, clip, volume, position, pitch, loop, asChild, persistent) : null;
	}
	
	// Temp-play a clip
	public static AudioSource PlayClip(this GameObject parent, AudioClip clip, float volume = 1f, Vector3? position = null, float pitch = 1, bool loop = false, bool asChild = true, bool persistent = false, bool resetPlay = false) {
		// A null or destroyed clip fails fast here; the Safe variants check for null first and
		// return null instead.
		if(!clip) throw new UnityException("Clip is null");
		
		// With resetPlay, the same clip already playing under the parent restarts instead of another one.
		if(resetPlay)
			foreach(AudioSource playing in parent.transform.GetComponentsInChildren<AudioSource>())
				if(playing.clip == clip) { playing.Play(); return playing; }
		
		Vector3 pos = position ?? parent.transform.position;
		// Editor-only marker at the sound position; the horizontal arm scales with volume, so a
		// volume of 0.5 draws a one-unit-wide cross.
		Debug.DrawLine(pos+Vector3.up, pos+Vector3.down, Color.blue, 0.7f);
		Debug.DrawLine(pos+Vector3.left*volume, pos+Vector3.right*volume, Color.blue, 0.7f);
		
		var go = new GameObject(string.Format("Temp Audio ({0})", clip.name));
		go.transform.position = pos;
		// As a child the sound follows the parent and is destroyed with it; the InWorld variants
		// pass false so the sound outlives a destroyed parent.
		if(asChild)
			go.transform.parent = parent.transform;
		go.AddComponent<AudioSource>();
		
		go.GetComponent<AudioSource>().clip = clip;
		// Mostly 2D blend, so distance to the listener barely changes loudness.
		go.GetComponent<AudioSource>().spatialBlend = 0.1f;
		go.GetComponent<AudioSource>().dopplerLevel = 0f;
		go.GetComponent<AudioSource>().pitch = pitch;
		go.GetComponent<AudioSource>().volume = volume;
		go.GetComponent<AudioSource>().loop = loop;
		go.GetComponent<AudioSource>().Play();
		
		// Looping sounds get no auto-destroy, so the caller owns the returned source and must
		// destroy its object.
		if(!loop)
			go.AddComponent<AudioAutoDestroy>();
		
		if(persistent)
			UnityEngine.Object.DontDestroyOnLoad(go);
		
		return go.GetComponent<AudioSource>();
	}
	#endregion
	
	#region Transforms
	
	// Find child in children with regex or exact match
	public static Transform FindInChildren(this Transform tf, string name) {
		return FindInChildren(tf, name, null);
	}
	
	public static Transform[] FindAllInChildren(this Transform tf, string name) {
		List<Transform> result = new List<Transform>();
		FindInChildren(tf, name, result);
		return result.ToArray();
	}
	
	public static Transform FindInChildren(this Transform tf, Regex regex) {
		return FindInChildren(tf, regex, null);
	}
	
	public static Transform[] FindAllInChildren(this Transform tf, Regex regex) {
		List<Transform> result = new List<Transform>();
		FindInChildren(tf, regex, result);
		return result.ToArray();
	}
	
	// NOTE: cannot use same parameter for both regex and name as it'd clash with two functions above
	private static Transform FindInChildren(Transform tf, object pattern, List<Transform> result) {
		// Depth-first: a child is tested before its own children, then the next sibling.
		foreach(Transform tc in tf) {
			bool match = (pattern is string && tc.name == (string)pattern) || 
				(pattern is Regex && (pattern as Regex).IsMatch(tc.name));
			if(match) {
				if(result != null) {
					result.Add(tc);
					// and continue deeper down children
				}
				else
					return tc;
			}
			// A match found deeper in this branch ends the search before later siblings are
			// checked; in collect mode the recursion always yields null, so every branch is
			// walked.
			var ftc = FindInChildren(tc, pattern, result);
			if(ftc != null) return ftc;
		}
		return null;
	}
	
	// Get full path to a Transform as it'd appear in Hierarchy
	public static string Path(this Transform tf) {
		List<string> parents = new List<string>();
		Transform t = tf;
		do {
			// The name of tf itself is included, so a root object yields just its own name.
			parents.Add(t.name);
			t = t.parent;
		}
		while(t != null);
		
		parents.Reverse();
		return string.Join("/", parents.ToArray());
	}
	
	// Get list of children
	public static Transform[] Children(this Transform tf) {
		Transform[] result = new Transform[tf.childCount];
		int index = 0;
		foreach(Transform tc in tf)
			result[index++] = tc;
		return result;
	}
	
	#endregion
	
	#region Components
	
	// Get list of Components that implement passed type
	public static Component[] GetComponentsImplementing(this GameObject go, Type type) {
		// Obvious optimization
		if(!type.IsInterface) return go.GetComponents(type);
		
		Component[] comps = go.GetComponents<Component>();
		List<Component> result = new List<Component>();
		foreach(Component c in comps)
			if(type.IsAssignableFrom(c.GetType()))
				result.Add(c);
		// Order follows GetComponents, so the result is empty, never null, when nothing matches.
		return result.ToArray();
	}
	
	// Get list of Components that implement passed type
	public static T[] GetComponentsImplementing<T>(this GameObject go) where T : class {
		// Obvious optimization
		if(!typeof(T).IsInterface) return Array.ConvertAll(go.GetComponents(typeof(T)), c => c as T);
		
		Component[] comps = go.GetComponents<Component>();
		List<T> result = new List<T>();
		foreach(Component c in comps)
			if(c is T) result.Add(c as T);
		return result.ToArray();
	}
	
	// Get all child components recursively that implement passed type
	public static T[] GetComponentsInChildrenImplementing<T>(this GameObject go) where T : class {
		// Obvious optimization
		if(!typeof(T).IsInterface) return Array.ConvertAll(go.GetComponentsInChildren(typeof(T)), c => c as T);
		
		List<T> comps = new List<T>();
		go.transform.GetComponentsInChildrenImplementing(comps);
		return comps.ToArray();
	}
	
	private static void GetComponentsInChildrenImplementing<T>(this Transform tf, List<T> comps) where T : class {
		T[] tcomps = tf.gameObject.GetComponentsImplementing<T>();
		if(tcomps.Length > 0)
			comps.AddRange(tcomps);
		
		foreach(Transform tc in tf)
			tc.GetComponentsInChildrenImplementing(comps);
	}
	
	// Like GetComponentsInChildren only walks UP the hierarchy starting at passed GameObject
	// Oh, and cannot use it with T because it'd clash with CType casting version below
	public static Component GetComponentInParents(this GameObject go, Type type, bool searchSelf = true) {
		Transform t = go.transform;
		if(!searchSelf)
			t = t.parent;
		// With searchSelf false and no parent there is nothing to search.
		if(!t) return null;
		
		do {
			Component c = t.GetComponent(type);
			if(c != null)
				return c;
			t = t.parent;
		} while(t != null);
		
		return null;
	}
	
	// Generic version of the above
	public static CType GetComponentInParents<CType>(this GameObject go, bool searchSelf = true) where CType : class {
		return GetComponentInParents(go, typeof(CType), searchSelf) as CType;
	}
	
	// Get index (in terms of Unity's GetComponent calls) of passed component on its GameObject
	// Will return -1 if not found
	public static int Index(this Component comp) {
		Component[] comps = comp.GetComponents<Component>();
		int index = 0;
		foreach(Component c in comps) {
			// Compares against the GetComponents order, so the index shifts if earlier components
			// are added or removed.
			if(c == comp) return index;
			index++;
		}
		return -1;
	}
	#endregion
	
	#region Physics
	// Useful functions for contact points and collider states when using physics engine
	// Usually needed to evaluate the state of an object rather than OnCollision* call handlers
	
	// Get GameObject that a colliders and/or its rigidbody's hierarchy root
	// Use this when you want to get single object that a collider belongs to, after checking all its contacts
	public static GameObject PhysicsRoot(this Collider collider) {
		// Colliders on a rigidbody resolve to the rigidbody's object, so all parts of one body
		// report the same root.
		return collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject;
	}
	
	// Get all Colliders attached to rigidbody's hierarchy
	public static Collider[] AttachedColliders(this Rigidbody rb) {
		Collider[] all = rb.GetComponentsInChildren<Collider>();
		// Child colliders under another rigidbody are dropped, keeping only those this body moves.
		return Array.FindAll(all, delegate(Collider obj) {
			return obj.attachedRigidbody == rb;
		});
	}
	
	// Get average contact point location in Collision
	public static Vector3 AverageContactPoint(this Collision col) {
		Vector3 sum = Vector3.zero;
		foreach(ContactPoint cp in col.contacts)
			sum += cp.point;
		// With no contacts this divides zero by zero and yields NaN components.
		return sum/col.contacts.Length;
	}
	#endregion
	
	#region Cameras and View
	
	// Check if a target is visible and within camera's view frustaum, (almost, sides ignored for now)
	public static bool IsVisible(this Camera cam, Transform tf) {
		Vector3 p = cam.WorldToViewportPoint(tf.position);
		// Only the viewport x and y ranges are tested, so a point behind the camera or beyond the
		// far plane can still count as visible.
		return(p.x == Mathf.Clamp01(p.x) && p.y == Mathf.Clamp01(p.y));
	}
	#endregion
	
	#region Delay State Change
	
	// Delay a boolean state when switching to it from other non-delayed state only if delay is not 0
	public static bool DelayedState(this bool oldState, bool newState, float switchDelay, ref float switchStart) {
		if(newState != oldState) {
			// A zero delay switches at once and leaves switchStart untouched.
			if(switchDelay == 0) return newState;
			// Zero in switchStart means no switch is pending, so a switch starting at a game time
			// of exactly zero is treated as not started and restarts on the next call.
			if(switchStart == 0) {
				switchStart = Time.time;
			}
			else if(switchStart + switchDelay < Time.time) {
				switchStart = 0;
				return newState;
			}
		}
		else if(switchStart != 0) switchStart = 0;
		
		return oldState;
	}
	#endregion
	
	#region Threading
	
	// Wait for a number of seconds independent from time scale
	public static Coroutine WaitForRealSeconds(this MonoBehaviour script, float seconds) {
		return script.StartCoroutine(WaitForRealSecondsCoroutine(seconds));
	}
	
	private static IEnumerator WaitForRealSecondsCoroutine(float seconds) {
		float startTime = Time.realtimeSinceStartup;
		// Real time keeps running when timeScale is 0, so this wait still ends while the game is
		// paused.
		while(startTime + seconds > Time.realtimeSinceStartup)
			yield return null;
	}
	#endregion
	
	#region Resolution
	public static string ResolutionString(this Resolution res, string separator = "x") {
		return string.Format("{0}{1}{2}", res.width, separator, res.height);
	}
	#endregion
}
