/*
 * Base for ObjectFSM states; the machine sets fsm, waits while isDelaying and calls these enter
 * and exit hooks.
 */
using UnityEngine;

public abstract class ObjectFSMState : MonoBehaviour
{
	internal ObjectFSM fsm;
	
	public bool isExiting {get;set;}
	public bool isDelaying {get;protected set;}
	
	public virtual void OnEnterState (ObjectFSMState previousState){}
	public virtual void OnLateEnterState (ObjectFSMState previousState){}
	public virtual void OnExitState (ObjectFSMState nextState){}
}
