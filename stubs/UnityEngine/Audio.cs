// Stand-in for the Unity engine: audio clips as named blank placeholders, and an audio source that keeps
// the play state in scaled time and prints each sound it starts.
// Not Unity's code; only what the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }

		// Stand-in constructor: a silent clip of that name lasting that many seconds.
		public AudioClip (string name, float length = 1f) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		// Sources with a delayed start or a clip running out, counted down each frame.
		static readonly List<AudioSource> timed = new List<AudioSource>();

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		bool playing, paused;
		float remaining;    // seconds of the clip still to play
		float delay = -1f;  // seconds before a delayed play starts; below 0 when none waits

		static AudioSource () { EngineHost.Cleared += () => timed.Clear(); }

		public bool isPlaying { get { return playing && !paused; } }

		public void Play () {
			delay = -1f;
			paused = false;
			Begin(clip);
		}

		public void PlayDelayed (float seconds) {
			if (seconds <= 0) {
				Play();
				return;
			}
			Stop();
			delay = seconds;
			Track();
		}

		// Does not change isPlaying; the sound plays over whatever this source plays.
		public void PlayOneShot (AudioClip clip, float volumeScale = 1f) {
			if (clip != null)
				Console.WriteLine("[sound] " + clip.name);
		}

		public void Stop () {
			playing = false;
			paused = false;
			delay = -1f;
		}

		public void Pause () {
			if (playing || delay >= 0)
				paused = true;
		}

		public void UnPause () { paused = false; }

		// Not named Start: the engine calls methods of that name.
		void Begin (AudioClip what) {
			playing = false;
			if (what == null)
				return;
			Console.WriteLine("[sound] " + what.name);
			playing = true;
			remaining = what.length;
			Track();
		}

		void Track () {
			if (!timed.Contains(this))
				timed.Add(this);
			// Subscribed again each time, since the host's Clear removes frame subscribers.
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		static void Tick () {
			foreach (AudioSource source in timed.ToArray()) {
				if (source == null || !source.Advance(Time.deltaTime))
					timed.Remove(source);
			}
		}

		// Counts down one frame; false once nothing is left to count.
		bool Advance (float dt) {
			if (paused)
				return true;
			if (delay >= 0) {
				delay -= dt;
				if (delay <= 0) {
					delay = -1f;
					Begin(clip);
				}
				return delay >= 0 || playing;
			}
			if (!playing)
				return false;
			remaining -= dt;
			if (remaining > 0)
				return true;
			if (loop && clip != null && clip.length > 0) {
				while (remaining <= 0)
					remaining += clip.length;
				return true;
			}
			playing = false;
			return false;
		}
	}
}
