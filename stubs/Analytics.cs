// Stand-in for the Unity Analytics service: CustomEvent writes the event's name and data to the
// console instead of sending them.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			List<string> data = new List<string>();
			foreach (KeyValuePair<string, object> pair in eventData)
				data.Add(pair.Key + " " + pair.Value);
			System.Console.WriteLine("event " + customEventName + " " + string.Join(" ", data));
		}
	}
}
