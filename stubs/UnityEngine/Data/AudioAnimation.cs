// Stand-in for Unity 4's audio, animation and particle types (no sound or particles here): an animation advances its clip's events and float curves, other values are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AnimationClip : Object
	{
		public float length;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		// What the clip animates: a float field or property of a component at a path below the animated object ("" for the object itself).
		public readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves.Add((relativePath, type, propertyName, curve));
	}

	// A clip's event: at its time the named method is called on the animated object (as Unity's SendMessage).
	[Serializable]
	public class AnimationEvent { public float time; public string functionName; }

	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		public bool enabled;
		public float length => clip != null ? clip.length : 0;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationState> states = new List<AnimationState>();
		// A missing state is made on first use (with no clip, length 0), as art may be absent here.
		public AnimationState this[string name]
		{
			get
			{
				var s = states.Find(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public void AddClip(AnimationClip c, string name) => this[name].clip = c;
		public bool isPlaying => states.Exists(s => s.enabled);
		public bool IsPlaying(string name) => states.Exists(s => s.name == name && s.enabled);
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string name)
		{
			var s = this[name];
			foreach (var o in states) if (o != s) Stop(o);
			if (!s.enabled) { s.enabled = true; s.time = 0; }
			return true;
		}
		public void Stop() { foreach (var s in states) Stop(s); }
		// Advances the playing states; clip events fire as their time passes and a clip that ends stops.
		internal void Advance(float dt)
		{
			foreach (var s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				if (s.clip == null) continue;
				foreach (var e in s.clip.events) if (e.time > from && e.time <= s.time || from == 0 && e.time == 0) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				if (s.time >= s.length) { s.enabled = false; s.time = s.length; }
				foreach (var c in s.clip.curves)
				{
					var target = (c.path.Length == 0 ? transform : transform.Find(c.path))?.GetComponent(c.type);
					if (target == null) continue;
					var property = c.type.GetProperty(c.property);
					if (property != null) property.SetValue(target, c.curve.Evaluate(s.time));
					else c.type.GetField(c.property)?.SetValue(target, c.curve.Evaluate(s.time));
				}
			}
		}
		public void Stop(string name) => Stop(this[name]);
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0; }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Evaluates linearly between keys (Unity uses tangents); clamps before the first and after the last key.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length => keys.Length;
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) { Keyframe a = keys[i - 1], b = keys[i]; return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value; }
			return keys[keys.Length - 1].value;
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public Color startColor = Color.white;
		public bool isPlaying;
		public void Play(bool withChildren = true) => isPlaying = true;
		public void Stop(bool withChildren = true) => isPlaying = false;
		public void Clear(bool withChildren = true) { }
	}
}
