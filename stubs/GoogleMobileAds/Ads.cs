// Stand-in for the Google Mobile Ads SDK (AdMob): banner, interstitial and rewarded video ads that print
// what they show. Loads and callbacks come on a later frame from the engine's frame loop, never inside the call.
// Not the SDK's code; only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
	// Work for the SDK to do at the start of a later frame.
	static class AdQueue {
		static readonly List<Action> pending = new List<Action>();

		static AdQueue () { EngineHost.Cleared += () => pending.Clear(); }

		public static void Later (Action action) {
			pending.Add(action);
			// Subscribed again each time, since the host's Clear removes frame subscribers.
			EngineHost.OnFrame -= Run;
			EngineHost.OnFrame += Run;
		}

		// Runs what was queued before this frame; what that queues runs a frame later.
		static void Run () {
			Action[] now = pending.ToArray();
			pending.Clear();
			foreach (Action action in now)
				action();
		}

		// Loads of an empty unit id fail; the result is passed on a later frame.
		public static void Load (string unitId, Action loaded, Action<string> failed) {
			Later(() => {
				if (string.IsNullOrEmpty(unitId))
					failed("Invalid ad unit id");
				else
					loaded();
			});
		}
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest(); }
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class Reward : EventArgs {
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class BannerView {
		readonly string unitId;
		bool loaded, wanted;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { unitId = adUnitId; }

		// Once loaded, a banner asked for by Show appears.
		public void LoadAd (AdRequest request) {
			AdQueue.Load(unitId, () => {
				loaded = true;
				if (wanted)
					Console.WriteLine("[ad] banner shown");
			}, message => { });
		}

		public void Show () {
			wanted = true;
			if (loaded)
				Console.WriteLine("[ad] banner shown");
		}

		public void Hide () {
			wanted = false;
			if (loaded)
				Console.WriteLine("[ad] banner hidden");
		}
	}

	public class InterstitialAd {
		readonly string unitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd (string adUnitId) { unitId = adUnitId; }

		public void LoadAd (AdRequest request) {
			AdQueue.Load(unitId, () => loaded = !destroyed, message => { });
		}

		public bool IsLoaded () { return loaded; }

		// Shown once; closed by the player on a later frame.
		public void Show () {
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("[ad] interstitial shown");
			AdQueue.Later(() => {
				if (OnAdClosed != null)
					OnAdClosed(this, EventArgs.Empty);
			});
		}

		public void Destroy () {
			destroyed = true;
			loaded = false;
		}
	}

	public class RewardBasedVideoAd {
		static RewardBasedVideoAd instance;

		static RewardBasedVideoAd () { EngineHost.Cleared += () => instance = null; }

		public static RewardBasedVideoAd Instance {
			get {
				if (instance == null)
					instance = new RewardBasedVideoAd();
				return instance;
			}
		}

		bool loaded;

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		RewardBasedVideoAd () { }

		public void LoadAd (AdRequest request, string adUnitId) {
			AdQueue.Load(adUnitId, () => loaded = true, message => {
				Console.WriteLine("[ad] rewarded video failed to load: " + message);
				if (OnAdFailedToLoad != null)
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message });
			});
		}

		public bool IsLoaded () { return loaded; }

		// Watched to its end: the reward on the next frame, the close on the one after. Must be loaded again.
		public void Show () {
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("[ad] rewarded video shown");
			AdQueue.Later(() => {
				if (OnAdRewarded != null)
					OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
				AdQueue.Later(() => {
					if (OnAdClosed != null)
						OnAdClosed(this, EventArgs.Empty);
				});
			});
		}
	}
}
