// Stand-in for DOTween 1.1.x (DOTween, DOTween43, DOTween46): tweens run on Engine's frames from
// the start value to the end value over the duration, after SetDelay, through the ease; From()
// swaps the ends, OnComplete fires once at the end, DOKill stops a target's tweens. The game only
// imports the namespaces below; a namespace needs a type to exist in an assembly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}
namespace DG.Tweening.Core.Easing { public static class Namespace { } }
namespace DG.Tweening.Plugins { public static class Namespace { } }
namespace DG.Tweening.Plugins.Core { public static class Namespace { } }
namespace DG.Tweening.Plugins.Core.PathCore { public static class Namespace { } }
namespace DG.Tweening.Plugins.Options { public static class Namespace { } }

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// Only eight eases exist here; DOTween's Ease has many more and begins with Unset, so the
	/// numeric values differ.
	/// </summary>
	public enum Ease { Linear, InSine, OutSine, InExpo, OutExpo, InCirc, OutCirc, InOutBack }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D }
	public enum RotateMode { Fast, LocalAxisAdd }

	public abstract class Tween
	{
		internal object m_Target;
		internal float m_Duration, m_Delay, m_Elapsed;
		/// <summary>
		/// New tweens default to OutSine here, while DOTween's default ease is OutQuad.
		/// </summary>
		internal Ease m_Ease = Ease.OutSine;
		internal AnimationCurve m_Curve;
		internal TweenCallback m_OnComplete;
		internal bool m_Started, m_Killed;

		internal abstract void Begin();
		internal abstract void Apply(float t);

		// Advances the tween; returns false once it has ended.
		internal bool Step(float dt)
		{
			if (m_Killed) return false;
			if (m_Target is UnityEngine.Object o && o == null) return false;
			m_Elapsed += dt;
			if (m_Elapsed < m_Delay) return true;
			if (!m_Started) { m_Started = true; Begin(); }
			float p = m_Duration <= 0 ? 1 : Math.Min(1, (m_Elapsed - m_Delay) / m_Duration);
			Apply(Eased(p));
			if (p < 1) return true;
			m_Killed = true;
			try { m_OnComplete?.Invoke(); }
			catch (Exception e) { Engine.Report(e); }
			return false;
		}

		float Eased(float p)
		{
			if (m_Curve != null) return m_Curve.Evaluate(p);
			double x = p;
			switch (m_Ease)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
				case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
				case Ease.InExpo: return p == 0 ? 0 : (float)Math.Pow(2, 10 * (x - 1));
				case Ease.OutExpo: return p == 1 ? 1 : (float)(1 - Math.Pow(2, -10 * x));
				case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
				case Ease.InOutBack:
					const double c = 1.70158 * 1.525;
					return (float)(x < 0.5 ? Math.Pow(2 * x, 2) * ((c + 1) * 2 * x - c) / 2 : (Math.Pow(2 * x - 2, 2) * ((c + 1) * (x * 2 - 2) + c) + 2) / 2);
			}
			return p;
		}
	}

	public abstract class Tweener : Tween
	{
		internal abstract void MakeFrom();
	}

	// A tween of one value read and written through a getter and a setter.
	internal class ValueTweener<T> : Tweener
	{
		readonly DOGetter<T> m_Get;
		readonly DOSetter<T> m_Set;
		readonly Func<T, T, float, T> m_Lerp;
		T m_Start, m_End;
		bool m_From;

		public ValueTweener(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			m_Target = target; m_Get = get; m_Set = set; m_End = end; m_Duration = duration; m_Lerp = lerp;
			DOTween.Add(this);
		}

		internal override void MakeFrom()
		{
			m_From = true;
			m_Start = m_End;
			m_End = m_Get();
			m_Set(m_Start);
		}

		internal override void Begin() { if (!m_From) m_Start = m_Get(); }
		internal override void Apply(float t) { m_Set(m_Lerp(m_Start, m_End, t)); }
	}

	// A tween that sets its target from the progress alone (paths, punches, relative rotations).
	internal class FuncTweener : Tweener
	{
		readonly Action m_Begin;
		readonly Action<float> m_Apply;
		public FuncTweener(object target, float duration, Action begin, Action<float> apply)
		{
			m_Target = target; m_Duration = duration; m_Begin = begin; m_Apply = apply;
			DOTween.Add(this);
		}
		internal override void MakeFrom() { }
		internal override void Begin() { m_Begin?.Invoke(); }
		internal override void Apply(float t) { m_Apply(t); }
	}

	public static class DOTween
	{
		static readonly List<Tween> s_Tweens = new List<Tween>();

		static DOTween()
		{
			Engine.FrameTick += Update;
			Engine.Resetting += () => s_Tweens.Clear();
		}

		internal static void Add(Tween t) { s_Tweens.Add(t); }

		static void Update(float dt)
		{
			foreach (var t in s_Tweens.ToArray())
				if (!t.Step(dt)) s_Tweens.Remove(t);
		}

		internal static int Kill(object target)
		{
			int n = 0;
			foreach (var t in s_Tweens)
				if (ReferenceEquals(t.m_Target, target) && !t.m_Killed) { t.m_Killed = true; n++; }
			s_Tweens.RemoveAll(t => t.m_Killed);
			return n;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new ValueTweener<float>(null, getter, setter, endValue, duration, Lerp.Float);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new ValueTweener<Color>(null, getter, setter, endValue, duration, Lerp.Color);
		}
	}

	internal static class Lerp
	{
		public static float Float(float a, float b, float t) { return a + (b - a) * t; }
		public static Vector3 Vector(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static Color Color(Color a, Color b, float t) { return a + (b - a) * t; }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; t.m_Curve = null; return t; }
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.m_Curve = animCurve; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
		public static T From<T>(this T t) where T : Tweener { t.MakeFrom(); return t; }
	}
}
