// Stand-in for the NotificationCenter script: sends a message by name to every live observer of it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Notification { }

public class NotificationCenter
{
	static NotificationCenter defaultCenter;
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get { if (defaultCenter == null) defaultCenter = new NotificationCenter(); return defaultCenter; }
	}

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) observers[name] = list = new List<Component>();
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void PostNotification(Component aSender, string aName) { PostNotification(aSender, aName, null); }

	public void PostNotification(Component aSender, string aName, Hashtable aData)
	{
		List<Component> list;
		if (!observers.TryGetValue(aName, out list)) return;
		list.RemoveAll(o => o == null); // destroyed observers are dropped
		// The script this imitates sends a notification that carries its sender, name and data;
		// here it carries none of them, and aData is dropped.
		var n = new Notification();
		foreach (var o in list.ToArray())
			if (o != null) o.SendMessage(aName, n, SendMessageOptions.DontRequireReceiver);
	}
}
