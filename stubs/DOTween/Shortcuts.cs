// Stand-in for DOTween's shortcut extensions (DOTween, DOTween43 SpriteRenderer, DOTween46 uGUI):
// each starts a tween on its target's value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener V(Component c, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
		{
			return new ValueTweener<Vector3>(c, () => get(), v => set(v), end, d, Lerp.Vector);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return V(target, () => target.position, v => target.position = v, endValue, duration);
		}
		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp.Float);
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return V(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, Lerp.Float);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return V(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Turns by the given angles about the object's own axes.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			// The mode is ignored: this always turns by endValue about the local axes, starting
			// from the current local rotation. DOTween's DORotate in RotateMode.Fast turns to
			// endValue as absolute world Euler angles.
			Quaternion start = Quaternion.identity;
			return new FuncTweener(target, duration, () => start = target.localRotation,
				t => target.localRotation = start * Quaternion.Euler(endValue * t));
		}
		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			Quaternion start = Quaternion.identity;
			return new FuncTweener(target, duration, () => start = target.rotation,
				t => target.rotation = Quaternion.Slerp(start, endValue, t));
		}

		// Rotations that add up with the others running on the same object.
		public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode)
		{
			float done = 0;
			return new FuncTweener(target, duration, null, t =>
			{
				target.localRotation = target.localRotation * Quaternion.Euler(byValue * (t - done));
				done = t;
			});
		}

		static float Punch(float t, int vibrato, float elasticity)
		{
			return (float)(Math.Sin(t * Math.PI * Math.Max(1, vibrato)) * Math.Pow(1 - t, 1 + elasticity));
		}
		// Shakes away from the start and comes back to it.
		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
		{
			Vector3 start = Vector3.zero;
			// snapping is ignored here, so positions are never rounded; in DOTween, true rounds
			// each value to a whole number.
			return new FuncTweener(target, duration, () => start = target.localPosition,
				t => target.localPosition = start + punch * Punch(t, vibrato, elasticity));
		}
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			Vector3 start = Vector3.zero;
			return new FuncTweener(target, duration, () => start = target.localScale,
				t => target.localScale = start + punch * Punch(t, vibrato, elasticity));
		}

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
		{
			return Path(target, () => target.position, v => target.position = v, path, duration);
		}
		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
		{
			return Path(target, () => target.localPosition, v => target.localPosition = v, path, duration);
		}

		// A Catmull-Rom curve from where the target is through every point, at an even speed along
		// the straight legs between them.
		static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration)
		{
			// Both callers drop pathType, pathMode and resolution, so even PathType.Linear follows
			// a Catmull-Rom curve here; in DOTween, Linear moves along straight legs.
			var pts = new List<Vector3>();
			var ends = new List<float>();
			return new FuncTweener(target, duration, () =>
			{
				pts.Add(get());
				pts.AddRange(path);
				float total = 0;
				ends.Add(0);
				for (int i = 1; i < pts.Count; i++) ends.Add(total += (pts[i] - pts[i - 1]).magnitude);
			}, t =>
			{
				float total = ends[ends.Count - 1], at = t * total;
				int seg = 1;
				while (seg < pts.Count - 1 && ends[seg] < at) seg++;
				float len = ends[seg] - ends[seg - 1];
				float u = len <= 0 ? 1 : (at - ends[seg - 1]) / len;
				Vector3 p0 = pts[Math.Max(0, seg - 2)], p1 = pts[seg - 1], p2 = pts[seg], p3 = pts[Math.Min(pts.Count - 1, seg + 1)];
				set(((p1 * 2) + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f);
			});
		}

		/// <summary>
		/// complete is ignored: tweens stop where they are and OnComplete never fires. In DOTween,
		/// true first sends them to their end values and runs OnComplete.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp.Float);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp.Float);
		}
		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerp.Color);
		}
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp.Float);
		}
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, Lerp.Float);
		}
		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping)
		{
			// snapping is ignored here; in DOTween, true rounds the anchored Y to a whole number.
			return new ValueTweener<float>(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, Lerp.Float);
		}
		public static Tweener DOPivotY(this RectTransform target, float endValue, float duration)
		{
			return new ValueTweener<float>(target, () => target.pivot.y, y => target.pivot = new Vector2(target.pivot.x, y), endValue, duration, Lerp.Float);
		}
	}
}
