// Stand-in for DOTween's shortcut methods on engine objects (transforms, UI graphics, canvas groups,
// sprites, cameras). Punch, shake and jump end where they began; a path ends on its last point.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
		{
			return DOTween.Make(target, getter, setter, (s, f) => s + (end - s) * f, duration);
		}

		static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
		{
			return DOTween.Make(target, getter, setter, (s, f) => Vector3.Lerp(s, end, f), duration);
		}

		internal static Tweener ColorTo(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
		{
			return DOTween.Make(target, getter, setter, (s, f) => Color.Lerp(s, end, f), duration);
		}

		static Tweener Fade(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration)
		{
			return DOTween.Make(target, getter, setter, (s, f) => new Color(s.r, s.g, s.b, s.a + (endAlpha - s.a) * f), duration);
		}

		// Rotations go the short way from the current angles to the end angles.
		static Tweener Rotate(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
		{
			return DOTween.Make(target, getter, setter, (s, f) => Vector3.Lerp(Near(s, end), end, f), duration);
		}

		static Vector3 Near(Vector3 angles, Vector3 to) { return new Vector3(Near(angles.x, to.x), Near(angles.y, to.y), Near(angles.z, to.z)); }

		static float Near(float angle, float to)
		{
			while (angle - to > 180) angle -= 360;
			while (to - angle > 180) angle += 360;
			return angle;
		}

		// A vibration that fades out over the tween and ends at zero.
		static float Wave(float f, int vibrato) { return (float)Math.Sin(f * Math.PI * Math.Max(vibrato, 1)) * (1 - f); }

		/// <summary>
		/// Every shortcut in this stub ignores snapping, whereas DOTween with snapping on rounds
		/// the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
		}

		public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v,
				(s, f) => Vector3.Lerp(s, endValue, f) + new Vector3(0, jumpPower * Math.Abs((float)Math.Sin(f * Math.PI * numJumps)), 0), duration);
		}

		/// <summary>
		/// This stub ignores randomness and moves only the z angle, as a fixed fading wave; DOTween
		/// shakes the rotation in random directions on all three axes.
		/// </summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness)
		{
			return DOTween.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v,
				(s, f) => s + new Vector3(0, 0, strength * Wave(f, vibrato)), duration);
		}

		/// <summary>
		/// This stub ignores elasticity, whereas in DOTween it sets how far the punch swings back
		/// past the start value; the same holds for DOPunchPosition.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, (s, f) => s + punch * Wave(f, vibrato), duration);
		}

		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping = false)
		{
			return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, (s, f) => s + punch * Wave(f, vibrato), duration);
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato)
		{
			return DOTween.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, (s, f) => s + punch * Wave(f, vibrato), duration);
		}

		/// <summary>
		/// Straight segments from the current position through each point, at an even speed.
		/// </summary>
		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
		{
			return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, (s, f) =>
			{
				float total = 0;
				Vector3 from = s;
				foreach (Vector3 point in path)
				{
					total += (point - from).magnitude;
					from = point;
				}
				float left = f * total;
				from = s;
				foreach (Vector3 point in path)
				{
					float length = (point - from).magnitude;
					if (left <= length && length > 0)
						return Vector3.Lerp(from, point, left / length);
					left -= length;
					from = point;
				}
				return path.Length > 0 ? path[path.Length - 1] : s;
			}, duration);
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Fade(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Fade(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
		{
			return Float(target, () => target.orthographicSize, s => target.orthographicSize = s, endValue, duration);
		}
	}
}
