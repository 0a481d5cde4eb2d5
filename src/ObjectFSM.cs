/*
 * Runs a finite state machine whose states are ObjectFSMState components, found among its children
 * or created on demand and keyed by runtime type. A change runs as a coroutine: the current state
 * is asked to exit, waited on while it delays, exited and deactivated. Then the new state is
 * activated and entered, gets the callback and is late-entered, and listeners are told. The
 * machine records the entry time and the last ten state types.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectFSM : MonoBehaviour
{
	public ObjectFSMState startState;

	/// <summary>
	/// One instance per concrete type; two child states of the same type make Awake throw on Add.
	/// </summary>
	Dictionary<System.Type, ObjectFSMState> allStates = new Dictionary<System.Type, ObjectFSMState>();
	
	public List<System.Type> stateHistory = new List<System.Type>();

	int maxStateHistoryCount = 10;
	
	public object owner;
	
	public ObjectFSMState currentState { get; private set; }

	public float enterTime { get; private set; }
	
	public float stateTime { get { return Time.realtimeSinceStartup - enterTime; } }
		
	public event System.Action<ObjectFSMState> OnStateChanged;
	
	void Awake ()
	{		
		// Inactive children are included; all of them are deactivated so only the entered state
		// runs.
		ObjectFSMState[] states = GetComponentsInChildren<ObjectFSMState>(true);
		
		for (int i = 0; i < states.Length; i++)
		{
			allStates.Add(states[i].GetType(), states[i]);
		}
		
		foreach (KeyValuePair<System.Type, ObjectFSMState> s in allStates)
		{
			s.Value.gameObject.SetActive(false);
		}
	}
	
	void Start ()
	{
		if (this.startState != null)
		{
			SetStateObject(this.startState);
		}
	}
	
	void OnDestroy ()
	{
		ClearState();
	}
	
	public T SetState<T> (System.Action<ObjectFSMState> onEnterCallback = null) where T : ObjectFSMState
	{
		// Asking for the current type does not re-enter it; only the callback runs, on the
		// existing state.
		if (currentState is T)
		{
			if (onEnterCallback != null)
			{
				onEnterCallback(currentState);
			}
			
			return currentState as T;
		}
	
		return SetState(typeof(T), onEnterCallback) as T;
	}
	
	public ObjectFSMState SetState (System.Type type, System.Action<ObjectFSMState> onEnterCallback = null)
	{
		if (allStates.ContainsKey(type))
		{
			return SetStateObject(allStates[type], onEnterCallback);
		}
		
		// A missing state is built on a new child GameObject, kept inactive until entered and
		// cached for later use.
		ObjectFSMState state = new GameObject("State: " + type).AddComponent(type) as ObjectFSMState;
		state.transform.parent = transform;
		state.gameObject.SetActive(false);
		allStates.Add(type, state);
		
		return SetStateObject(state, onEnterCallback);
	}
	
	public ObjectFSMState SetStateObject (ObjectFSMState newState = null, System.Action<ObjectFSMState> onEnterCallback = null)
	{
		// A change is refused while the current state is still delaying its exit.
		if (currentState && currentState.isDelaying)
		{
			throw new UnityException("Can't change state to '" + newState + "', waiting for '" + currentState + "' to exit");
		}

		// StartCoroutine runs up to the first yield at once, so when no state delays, the change
		// completes before this returns.
		StartCoroutine(SetState_Coroutine(newState, onEnterCallback));
		
		return newState;
	}
	
	IEnumerator SetState_Coroutine (ObjectFSMState newState = null, System.Action<ObjectFSMState> onEnterCallback = null)
	{
		if (currentState != null)
		{
			currentState.SendMessage("OnRequestExitState", SendMessageOptions.DontRequireReceiver);
			
			currentState.isExiting = true;
			
			// Waits frame by frame until the exiting state clears isDelaying.
			while (currentState.isDelaying)
			{
				yield return 0;
			}
			
			currentState.OnExitState(newState);

			currentState.gameObject.SetActive(false);
		}
		
		ObjectFSMState previousState = currentState;

		currentState = newState;
						
		if (currentState != null)
		{
			stateHistory.Add(currentState.GetType());
			// Keeps at most maxStateHistoryCount (10) entries by dropping the oldest.
			if (stateHistory.Count > maxStateHistoryCount)
				stateHistory.RemoveAt(0);

			
			enterTime = Time.realtimeSinceStartup;
			
			// fsm is set before activation, so the state's Update and OnEnterState can reach this
			// machine.
			currentState.fsm = this;

			currentState.gameObject.SetActive(true);
			
			currentState.isExiting = false;		

			currentState.OnEnterState(previousState);
		
			if (onEnterCallback != null)
			{
				onEnterCallback(currentState);
			}
			
			currentState.OnLateEnterState(previousState);
		}
		
		// Also fires when newState is null, passing null.
		if (OnStateChanged != null)
		{
			OnStateChanged(currentState);
		}
	}
	
	public T GetState<T> () where T : ObjectFSMState
	{
		// The direct cast throws if the current state is not a T.
		return (T) currentState;
	}
	
	public void ClearState ()
	{
		if (currentState)
		{
			// Unlike a normal change, no next state is passed and no exit delay is awaited.
			currentState.SendMessage("OnExitState", SendMessageOptions.DontRequireReceiver);
			currentState.gameObject.SetActive(false);
			currentState = null;
		}
	}
}
