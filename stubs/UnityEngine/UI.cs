// Stand-in for Unity's UI package (UnityEngine.UI and UnityEngine.Events): Text, Image, Slider, Toggle and their change events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		[System.NonSerialized] float fromAlpha = 1f, toAlpha = 1f, fadeStart, fadeDuration;

		public CanvasRenderer canvasRenderer => new CanvasRenderer(this);

		/// <summary>The alpha moves to its target over the duration, and holds it once the duration has passed.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fromAlpha = Alpha;
			toAlpha = alpha;
			// ignoreTimeScale is not used: the fade always follows Time.time, whereas Unity can
			// fade on unscaled time.
			fadeStart = Time.time;
			fadeDuration = duration;
		}

		internal float Alpha => fadeDuration <= 0f ? toAlpha : Mathf.Lerp(fromAlpha, toAlpha, (Time.time - fadeStart) / fadeDuration);
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Slider : Behaviour
	{
		public class SliderEvent : Events.UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float min, max = 1f, current;

		public float minValue { get => min; set { min = value; Set(current); } }
		public float maxValue { get => max; set { max = value; Set(current); } }
		/// <summary>Clamped into minValue..maxValue; a change calls onValueChanged.</summary>
		public float value { get => current; set => Set(value); }

		void Set(float v)
		{
			v = Mathf.Clamp(v, min, max);
			if (v == current) return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Toggle : Behaviour
	{
		public class ToggleEvent : Events.UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;

		public bool isOn
		{
			get => on;
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}
}
