// Stand-in for Unity's UI and event system (not Unity): the widgets the game's scripts use, and a
// raycast that hits when the host marks the pointer as over the UI.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Selectable : MonoBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		public Transition transition = Transition.ColorTint;
		public bool interactable = true;

		public Image image
		{
			get { return GetComponent<Image>(); }
		}
	}

	public class Button : Selectable
	{
	}

	public class Slider : Selectable
	{
		public Action<float> onValueChanged;
		private float current;

		// Setting a different value fires onValueChanged, as Unity's slider does.
		public float value
		{
			get { return current; }
			set
			{
				if (value != current)
				{
					current = value;
					onValueChanged?.Invoke(value);
				}
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current
		{
			get { return FindObjectOfType<EventSystem>(); }
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			if (Engine.pointerOverUI)
			{
				raycastResults.Add(new RaycastResult());
			}
		}
	}

	public class PointerEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem)
		{
		}
	}

	public struct RaycastResult
	{
	}
}
