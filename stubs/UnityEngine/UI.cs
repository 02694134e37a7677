// Stand-in for UnityEngine (Unity 5): UnityEngine.Events and UnityEngine.UI (Text, Image, Button, ScrollRect) as plain data.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class UIBehaviour : MonoBehaviour { }

	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : UIBehaviour
	{
		Image _image;
		public bool interactable = true;
		/// <summary>
		/// With no image set, this falls back to an Image on the same object, unlike Unity, which
		/// returns the target graphic as an Image.
		/// </summary>
		public Image image { get { return _image ?? GetComponent<Image>(); } set { _image = value; } }
	}
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool inertia = true, horizontal = true;
		public float elasticity = 0.1f;
	}
}
