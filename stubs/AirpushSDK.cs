// Stand-in for the Airpush VR ad SDK: not its code. It plays no video; a cached ad starts, runs for adLength
// seconds and closes, and its listener hears of each step a frame after the request, as an SDK answers.
using System;
using UnityEngine;

namespace AirpushSDK
{
	public class AdListenerManager : MonoBehaviour
	{
		public Action OnAdStarted;
		public Action OnAdDestroyed;
		public Action OnErrorOccurred;
	}

	/// <summary>Shows the cached VR ad; reports to the AdListenerManager on its object.</summary>
	public class CallAdManager : MonoBehaviour
	{
		public bool adCached;
		public float adLength = 15f;

		public void call_ShowCachedAd ()
		{
			Invoke (adCached ? "AdStarted" : "AdError", 0f);
			adCached = false;
		}
		AdListenerManager Listener => GetComponent<AdListenerManager> ();
		void AdStarted ()
		{
			Listener.OnAdStarted?.Invoke ();
			Invoke ("AdClosed", adLength);
		}
		void AdClosed () { Listener.OnAdDestroyed?.Invoke (); }
		void AdError () { Listener.OnErrorOccurred?.Invoke (); }
	}

	public class SwitchAds : MonoBehaviour
	{
		/// <summary>How many times rendering was switched to GVR ads.</summary>
		public int switchesToGVR;
		public void VSToGVRAds () { switchesToGVR++; }
	}
}
