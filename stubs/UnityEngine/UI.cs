// Stand-in for Unity's UI (not Unity's code): no drawing; each graphic keeps what it would show.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (var l in listeners.ToArray()) Engine.Invoke(() => l()); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		/// <summary>The alpha the last CrossFadeAlpha fades to.</summary>
		public float alpha { get; private set; } = 1;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Texture mainTexture => sprite?.texture;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Component
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}
}
