/*
 * Adapts the Unity Ads SDK to AdNetworkInterface. The constructor initializes the SDK when the
 * platform supports it. ShowFull and ShowRewarded check readiness, store the caller's callbacks in
 * three shared fields and start a coroutine on AdManager that shows the placement. The SDK result
 * then runs the stored delegate that matches Finished, Skipped or Failed and clears all three
 * fields. ShowBanner always returns false, so banners fall through to other networks.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using CyneVik;
using CyneVik.Ads;
using CyneVik.Utils;

namespace CyneVik
{
	namespace Ads
	{
		public class UnityAdsNetwork : AdNetworkInterface
		{
			/// <summary>
			/// Both show methods write these three fields, so UnityAdCallback runs the callbacks
			/// from the latest request.
			/// </summary>
			AdManager.MyCallbackDeligate rewardedVideoFinishedCallback;
			AdManager.MyCallbackDeligate rewardedVideoFailedCallback;
			AdManager.MyCallbackDeligate rewardedVideoSkippedCallback;

			public UnityAdsNetwork (string gameId)
			{
				if (Advertisement.isSupported) { // If the platform is supported, initialize Unity Ads.
					Advertisement.Initialize (gameId);
				} else {
					Debug.Log ("Unity ad is not Initialized");
				}
			}

			public bool ShowRewarded (AdManager.MyCallbackDeligate _rewardedFinishedCallback, AdManager.MyCallbackDeligate _rewardedCanceledCallback)
			{
				// For a god-mode player the video is skipped and the finished callback runs at
				// once, as if the ad had been watched.
				if (Godmode.AmIGod ()) {
					this.rewardedVideoFinishedCallback = _rewardedFinishedCallback;
					UnityAdCallback (ShowResult.Finished);
					return true;
				}

				if (this.HasUnityRewardedVideo ()) {

					this.rewardedVideoFinishedCallback = _rewardedFinishedCallback;
					this.rewardedVideoFailedCallback = _rewardedCanceledCallback;
					// Skipped and Failed both map to the caller's canceled callback.
					this.rewardedVideoSkippedCallback = _rewardedCanceledCallback;

					AdManager.Instance.StartChildCoroutine (ShowUnityAdCoroutine ("rewardedVideo"));
					return true;
				}

				return false;
			}

			public bool ShowFull (AdManager.MyCallbackDeligate _rewardedFinishedCallback, AdManager.MyCallbackDeligate _rewardedCanceledCallback)
			{
				if (this.HasUnityVideo ()) {


					this.rewardedVideoFinishedCallback = _rewardedFinishedCallback;
					this.rewardedVideoFailedCallback = _rewardedCanceledCallback;
					this.rewardedVideoSkippedCallback = _rewardedCanceledCallback;

					AdManager.Instance.StartChildCoroutine (ShowUnityAdCoroutine ("video"));
					return true;
				}
				return false;
			}

			public bool ShowBanner ()
			{
				return false;
			}

			public void HideBanner ()
			{
			}

			public string GetName ()
			{
				return "UnityAds";
			}

			public bool IsReadyNetwork ()
			{
				return this.HasUnityVideo () || this.HasUnityRewardedVideo ();
			}

			private bool HasUnityVideo ()
			{
				return Advertisement.isInitialized && Advertisement.IsReady ();
			}

			public bool HasUnityRewardedVideo ()
			{
				return Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo");
			}

			private IEnumerator ShowUnityAdCoroutine (string adTypeId)
			{
				
				// Checks readiness again and waits in half-second steps while the placement is not
				// ready; the coroutine ends only after Show is called.
				while (!(Advertisement.isInitialized && Advertisement.IsReady (adTypeId))) {
					yield return new WaitForSeconds (0.5f);
				}

				var options = new ShowOptions { resultCallback = UnityAdCallback };
				Advertisement.Show (adTypeId, options);
			}

			private void UnityAdCallback (ShowResult result)
			{
				switch (result) {
				case ShowResult.Finished:
					if (rewardedVideoFinishedCallback != null) {
						this.rewardedVideoFinishedCallback ();
					}
					break;
				case ShowResult.Skipped:
					if (rewardedVideoSkippedCallback != null) {
						this.rewardedVideoSkippedCallback ();
					}
					break;
				case ShowResult.Failed:
					if (rewardedVideoFailedCallback != null) {
						this.rewardedVideoFailedCallback ();
					}
					break;
				}
				// Clearing after every result keeps a later result from firing the previous
				// caller's delegates.
				this.ClearUnityCallbacks ();
			}

			public void ClearUnityCallbacks ()
			{
				this.rewardedVideoFinishedCallback = (AdManager.MyCallbackDeligate)null;
				this.rewardedVideoFailedCallback = (AdManager.MyCallbackDeligate)null;
				this.rewardedVideoSkippedCallback = (AdManager.MyCallbackDeligate)null;
			}


		}
	}
}
