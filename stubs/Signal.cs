// Stand-in for the Asset Store Signal: the scene sets a target object and a method name, and Invoke
// sends that message to the target. SignalAttribute marks the handlers.
using UnityEngine;

public class Signal
{
	public GameObject target;
	public string method;

	public Signal (System.Type senderType)
	{
	}

	public void Invoke (object value)
	{
		if (target)
			target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}

public class SignalAttribute : System.Attribute
{
}
