// Stand-in for the DOTween tween library: a small working replacement for the alpha tween the game uses,
// moved frame by frame from the engine's loop in scaled time.
// Not DOTween's code; only what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate T DOGetter<T> ();
	public delegate void DOSetter<T> (T value);
	public delegate void TweenCallback ();

	public enum LoopType { Restart, Yoyo, Incremental }

	public static class DOTween {
		// Moves the colour's alpha from its value when the tween starts (the next frame) to endAlpha.
		public static Tweener ToAlpha (DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration) {
			return new Tweener(getter, setter, endAlpha, duration);
		}
	}

	public class Tween {
		static readonly List<Tween> running = new List<Tween>();

		static Tween () { EngineHost.Cleared += () => running.Clear(); }

		int loops = 1;  // below 0: for ever
		LoopType loopType;
		TweenCallback onComplete;
		float elapsed;
		int loopsDone;
		bool started;

		protected Tween () {
			running.Add(this);
			// Subscribed again each time, since the host's Clear removes frame subscribers.
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		protected float duration;

		public Tween SetLoops (int loops, LoopType loopType) {
			this.loops = loops == 0 ? 1 : loops;
			this.loopType = loopType;
			return this;
		}

		public Tween OnComplete (TweenCallback action) {
			onComplete = action;
			return this;
		}

		// Stops the tween where it is, without its OnComplete.
		public void Kill () { running.Remove(this); }

		static void Tick () {
			foreach (Tween tween in running.ToArray()) {
				if (!tween.Advance(Time.deltaTime)) {
					running.Remove(tween);
					if (tween.onComplete != null)
						tween.onComplete();
				}
			}
		}

		// One frame on; false once the last loop has ended.
		bool Advance (float dt) {
			if (!started) {
				started = true;
				Begin();
			}
			elapsed += dt;
			while (duration > 0 && elapsed >= duration && (loops < 0 || loopsDone + 1 < loops)) {
				elapsed -= duration;
				loopsDone++;
				NextLoop(loopType);
			}
			if (duration <= 0 || elapsed >= duration) {
				Apply(1f, loopType == LoopType.Yoyo && loopsDone % 2 == 1);
				return false;
			}
			Apply(elapsed / duration, loopType == LoopType.Yoyo && loopsDone % 2 == 1);
			return true;
		}

		protected virtual void Begin () { }
		protected virtual void NextLoop (LoopType type) { }
		// Sets the value at that part of a loop, run backwards for the odd loops of a yoyo.
		protected virtual void Apply (float part, bool backwards) { }
	}

	public class Tweener : Tween {
		readonly DOGetter<Color> getter;
		readonly DOSetter<Color> setter;
		float from, to;

		internal Tweener (DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration) {
			this.getter = getter;
			this.setter = setter;
			this.to = endAlpha;
			this.duration = duration;
		}

		protected override void Begin () { from = getter().a; }

		protected override void NextLoop (LoopType type) {
			if (type == LoopType.Incremental) {
				float step = to - from;
				from = to;
				to += step;
			}
		}

		protected override void Apply (float part, bool backwards) {
			Color color = getter();
			color.a = backwards ? Mathf.Lerp(to, from, part) : Mathf.Lerp(from, to, part);
			setter(color);
		}
	}
}
