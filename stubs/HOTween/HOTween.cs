// Stand-in for the HOTween v1 plug-in: tweens a named public field or property over scaled frame time, driven by a hidden object's Update.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseOutQuad }

	public delegate void TweenCallback();
	public delegate void TweenCallbackWParms(TweenEvent p_callbackData);

	public class TweenEvent
	{
		public Tweener tween;
		public object[] parms;
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenCallback onUpdate, onComplete;
		internal TweenCallbackWParms onCompleteW;
		internal object[] onCompleteParms;

		public TweenParms Prop(string p_propName, object p_endVal) { props.Add(new KeyValuePair<string, object>(p_propName, p_endVal)); return this; }
		public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
		public TweenParms OnUpdate(TweenCallback p_function) { onUpdate = p_function; return this; }
		public TweenParms OnComplete(TweenCallback p_function) { onComplete = p_function; return this; }
		public TweenParms OnComplete(TweenCallbackWParms p_function, params object[] p_funcParms) { onCompleteW = p_function; onCompleteParms = p_funcParms; return this; }
	}

	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<(Action<object> set, object from, object to)> props = new List<(Action<object>, object, object)>();
		float elapsed;
		bool killed;

		public bool isComplete { get; private set; }

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			foreach (var p in parms.props)
			{
				FieldInfo f = target.GetType().GetField(p.Key, flags);
				PropertyInfo pi = f == null ? target.GetType().GetProperty(p.Key, flags) : null;
				Type type = f != null ? f.FieldType : pi.PropertyType;
				object from = f != null ? f.GetValue(target) : pi.GetValue(target);
				object to = type.IsPrimitive ? Convert.ChangeType(p.Value, type) : p.Value;
				props.Add((v => { if (f != null) f.SetValue(target, v); else pi.SetValue(target, v); }, from, to));
			}
		}

		public void Kill() => killed = true;

		// Advances the tween; true once it is over (finished, killed, or its target destroyed).
		internal bool Step(float dt)
		{
			if (killed || target is UnityEngine.Object o && o == null) return true;
			elapsed += dt;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			float k = Eased(parms.ease, t);
			foreach (var p in props) p.set(Lerp(p.from, p.to, k));
			if (parms.onUpdate != null) parms.onUpdate();
			if (t < 1f) return false;
			isComplete = true;
			if (parms.onComplete != null) parms.onComplete();
			if (parms.onCompleteW != null) parms.onCompleteW(new TweenEvent { tween = this, parms = parms.onCompleteParms });
			return true;
		}

		static float Eased(EaseType e, float t) => e switch
		{
			EaseType.EaseInSine => 1f - Mathf.Cos(t * Mathf.PI / 2f),
			EaseType.EaseOutSine => Mathf.Sin(t * Mathf.PI / 2f),
			EaseType.EaseInOutSine => 0.5f * (1f - Mathf.Cos(Mathf.PI * t)),
			EaseType.EaseOutQuad => t * (2f - t),
			_ => t
		};

		/// <summary>
		/// Only float, int, Vector3 and Color values are interpolated in this stub; any other type
		/// holds its start value and jumps to the end value on the last step, whereas HOTween also
		/// tweens types such as Vector2, Quaternion and Rect through its plugins.
		/// </summary>
		static object Lerp(object a, object b, float k) => a switch
		{
			float f => f + ((float)b - f) * k,
			int i => (int)Math.Round(i + ((int)b - i) * k),
			Vector3 v => v + ((Vector3)b - v) * k,
			Color c => c + ((Color)b - c) * k,
			_ => k < 1f ? a : b
		};
	}

	public class HOTween : MonoBehaviour
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTween driver;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			if (driver == null)
			{
				GameObject go = new GameObject("HOTween");
				DontDestroyOnLoad(go);
				driver = go.AddComponent<HOTween>();
			}
			var tween = new Tweener(p_target, p_duration, p_parms);
			tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tweener t in tweens.ToArray()) if (t.Step(dt)) tweens.Remove(t);
		}
	}
}

namespace Holoville.HOTween.Core { internal class CoreNamespace { } }

namespace Holoville.HOTween.Plugins { internal class PluginsNamespace { } }
