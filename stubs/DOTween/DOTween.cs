// Stand-in for DOTween (DG.Tweening): real tweens and sequences, advanced once per frame by the
// engine stand-in in game time. Eases other than the quad and sine ones run linear.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins
{
	/// <summary>
	/// DOTween's plug-in namespace, imported by the game; it uses none of its members.
	/// </summary>
	public static class PluginsNamespace
	{
	}
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>
	/// DOTween's plug-in options namespace, imported by the game; it uses none of its members.
	/// </summary>
	public struct VectorOptions
	{
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InOutSine, InQuad, OutQuad, OutBounce, InOutBounce }

	public enum LoopType { Restart, Yoyo }

	public enum PathType { CatmullRom }

	public enum PathMode { Ignore }

	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = DOTween.defaultEaseType;
		internal TweenCallback onComplete;
		internal bool playing = true;
		internal bool killed;
		internal bool completed;
		internal bool startedUp;
		internal bool nested;
		internal float elapsed;
		internal int currentLoop;
		internal readonly int createdFrame = Engine.Frame;

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1); } }

		internal virtual void Startup() { }

		/// <summary>
		/// Applies the tween at a position inside one loop, from 0 to duration.
		/// </summary>
		internal abstract void Evaluate(float position);

		internal virtual void LoopChanged(int fromLoop, int toLoop) { }

		/// <summary>
		/// Goes to time t, counted from the tween's start after its delay, across its loops.
		/// </summary>
		internal void Goto(float t)
		{
			if (!startedUp)
			{
				startedUp = true;
				Startup();
			}
			bool done = loops >= 0 && t >= FullDuration;
			int loop;
			float position;
			if (done)
			{
				loop = Math.Max(loops, 1) - 1;
				position = duration;
			}
			else if (duration <= 0)
			{
				loop = 0;
				position = 0;
			}
			else
			{
				loop = (int)(t / duration);
				position = t - loop * duration;
			}
			if (loop != currentLoop)
			{
				LoopChanged(currentLoop, loop);
				currentLoop = loop;
			}
			Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - position : position);
			if (done && !completed)
			{
				completed = true;
				DOTween.Call(onComplete);
			}
			else if (!done)
				completed = false;
		}

		internal float Eased(float fraction)
		{
			switch (ease)
			{
				case Ease.InQuad: return fraction * fraction;
				case Ease.OutQuad: return fraction * (2 - fraction);
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * fraction) - 1) / 2;
				default: return fraction;
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action startup;
		readonly Action<float> apply;

		internal Tweener(Action startup, Action<float> apply)
		{
			this.startup = startup;
			this.apply = apply;
		}

		internal override void Startup() { startup(); }

		internal override void Evaluate(float position) { apply(duration > 0 ? Eased(position / duration) : 1f); }
	}

	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float position;
			public Tween tween;
			public TweenCallback callback;
			public float applied = float.NaN;
		}

		readonly List<Item> items = new List<Item>();
		float lastInsert;
		float lastPosition = -1;

		internal Sequence() { }

		public Sequence Append(Tween t) { return Insert(duration, t); }

		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			lastInsert = atPosition;
			if (t == null)
				return this;
			DOTween.Nest(t);
			var item = new Item { position = atPosition + t.delay, tween = t };
			items.Add(item);
			float length = t.loops < 0 ? t.duration : t.FullDuration;
			duration = Math.Max(duration, item.position + length);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			items.Add(new Item { position = atPosition, callback = callback });
			duration = Math.Max(duration, atPosition);
			return this;
		}

		internal override void LoopChanged(int fromLoop, int toLoop)
		{
			bool fromReversed = loopType == LoopType.Yoyo && fromLoop % 2 == 1;
			Evaluate(fromReversed ? 0 : duration);
			bool toReversed = loopType == LoopType.Yoyo && toLoop % 2 == 1;
			lastPosition = toReversed ? duration + 1 : -1;
		}

		// Callbacks fire when the position passes them going forward; a nested tween follows the position
		// while its own time changes, so one that has ended leaves its target to other tweens.
		internal override void Evaluate(float position)
		{
			bool forward = position >= lastPosition;
			foreach (Item item in items.ToArray())
			{
				if (item.callback != null)
				{
					if (forward && lastPosition < item.position && item.position <= position)
						DOTween.Call(item.callback);
				}
				else if (!item.tween.killed && (position >= item.position || item.tween.startedUp))
				{
					float local = Math.Max(0, Math.Min(position - item.position, item.tween.FullDuration));
					if (local != item.applied)
						item.tween.Goto(local);
					item.applied = local;
				}
			}
			lastPosition = position;
		}
	}

	/// <summary>
	/// Waits until its tween completes or is killed.
	/// </summary>
	public sealed class WaitForTween : CustomYieldInstruction
	{
		readonly Tween tween;

		internal WaitForTween(Tween tween) { this.tween = tween; }

		public override bool keepWaiting { get { return !(tween.killed || tween.completed); } }
	}

	public static class DOTween
	{
		public static Ease defaultEaseType = Ease.OutQuad;
		static readonly List<Tween> tweens = new List<Tween>();

		internal static void Reset()
		{
			tweens.Clear();
			defaultEaseType = Ease.OutQuad;
		}

		/// <summary>
		/// Advances every playing tween; a tween starts on the first update after the frame it was made
		/// in, and one whose target was destroyed is killed, as in DOTween's safe mode.
		/// </summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween t in tweens.ToArray())
			{
				var target = t.target as UnityEngine.Object;
				if (!(target is null) && target == null)
					t.killed = true;
				if (t.killed || t.nested)
				{
					tweens.Remove(t);
					continue;
				}
				if (!t.playing || t.createdFrame == Engine.Frame)
					continue;
				t.elapsed += deltaTime;
				if (t.elapsed < t.delay)
					continue;
				t.Goto(t.elapsed - t.delay);
				if (t.completed)
				{
					t.killed = true;
					tweens.Remove(t);
				}
			}
		}

		internal static T Add<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		internal static void Nest(Tween t)
		{
			t.nested = true;
			tweens.Remove(t);
		}

		internal static void Call(TweenCallback callback)
		{
			if (callback == null)
				return;
			try { callback(); }
			catch (Exception e) { UnityEngine.Debug.LogException(e); }
		}

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static int Kill(object targetOrId, bool complete = false)
		{
			int killed = 0;
			foreach (Tween t in tweens.ToArray())
				if (ReferenceEquals(t.target, targetOrId) && !t.killed)
				{
					t.Kill(complete);
					killed++;
				}
			return killed;
		}

		internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, Func<T, float, T> valueAt, float duration)
		{
			T start = default(T);
			var tweener = new Tweener(() => start = getter(), f => setter(valueAt(start, f)));
			tweener.target = target;
			tweener.duration = duration;
			return Add(tweener);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return ShortcutExtensions.Float(null, getter, setter, endValue, duration);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return ShortcutExtensions.ColorTo(null, getter, setter, endValue, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			t.playing = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			t.playing = false;
			return t;
		}

		/// <summary>
		/// With complete, the tween first goes to its end and calls its OnComplete.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t.killed)
				return;
			if (complete && !t.completed)
			{
				if (t.loops < 0 && t.startedUp)
					t.Evaluate(t.duration);
				else if (t.loops < 0)
					t.completed = false;
				else
					t.Goto(t.FullDuration);
			}
			t.killed = true;
		}

		public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitForTween(t); }
	}
}
