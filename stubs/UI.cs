// Stand-in for Unity's UI components (UnityEngine.UI: Graphic, Text, Image, Button; UnityEngine.EventSystems.EventTrigger)
// and the events that a scene file wires to them (UnityEngine.Events.UnityEvent): they keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Events
{
	/// <summary>A call set in the scene file: a script's public method, with its fixed argument (null: none).</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public string argument;
	}

	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void AddPersistentListener(Object target, string methodName, string argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		/// <summary>Runs each call whose target still exists, as Unity does.</summary>
		public void Invoke()
		{
			foreach (var c in persistentCalls.Where(c => c.target != null)) {
				var m = c.target.GetType().GetMethods().First(x => x.Name == c.methodName && x.GetParameters().Length == (c.argument == null ? 0 : 1));
				m.Invoke(c.target, c.argument == null ? null : new[] { Convert.ChangeType(c.argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerUp }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public Events.UnityEvent callback = new Events.UnityEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
