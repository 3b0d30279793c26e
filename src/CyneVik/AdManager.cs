/*
 * Keeps one persistent ad controller that reads its delays and the exit-ad switch from
 * RemoteConfig at Start and builds the ad network list in priority order. Each banner, full,
 * rewarded or exit request walks that list and stops at the first network that returns true, then
 * logs the start to GameAnalytics with a placement tag. Full ads share the nextAdTime gate, and
 * each full ad that starts moves that gate forward. Networks that need coroutines run them through
 * this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using CyneVik.RemoteConfigUtils;
using CyneVik.Utils;

namespace CyneVik
{
	namespace Ads
	{
		public class AdManager : MonoBehaviour
		{
			public static AdManager Instance;

			public delegate void MyCallbackDeligate ();

			/// <summary>
			/// Time.time before which ShowFull refuses to show anything; it starts at launch time
			/// plus delayBeforeFirstAd, which is 60 s by default.
			/// </summary>
			private float nextAdTime;
			/// <summary>
			/// Set once an exit ad has started, so the next ShowBeforeExit call quits instead of
			/// showing another ad.
			/// </summary>
			private bool adBeforeExitShowed;

			private float delayFromLastAd;
			private float delayBeforeFirstAd;

			private String[] adNetworkPriority;

			private bool showAdOnExit;

			private List<AdNetworkInterface> adNetworks;

			void Awake ()
			{
				// A second copy brought in by a later scene destroys itself at once, so Instance
				// stays the first object along with its network list and timers.
				if (Instance != null) {
					DestroyImmediate (this.gameObject);
				} else {
					DontDestroyOnLoad (this.gameObject);
					Instance = this;
				}
			}

			// Use this for initialization
			void Start ()
			{

				InitVars ();
				InitAdNetworks ();

			}

			private void InitVars ()
			{
				this.delayBeforeFirstAd = RemoteConfig.GetInt ("ad_delay_before_first", 60);
				this.nextAdTime = Time.time + delayBeforeFirstAd;

				this.delayFromLastAd = RemoteConfig.GetInt ("ad_delay_from_last", 180);
				this.showAdOnExit = RemoteConfig.GetBool ("ad_show_on_exit", true);

				// The priority order comes from a fixed comma-separated string, and that order
				// decides which network each request tries first.
				String[] adNetworkPriorityArray = "unityads".Split (',');

				this.adNetworkPriority = adNetworkPriorityArray;

			}

			private void InitAdNetworks ()
			{
				this.adNetworks = new List<AdNetworkInterface> ();

				foreach (String adNetworkCode in this.adNetworkPriority) {

					// Any code other than unityads is skipped, so the list can end up empty, and
					// then every Show call does nothing.
					if (adNetworkCode.Equals ("unityads")) {

						this.adNetworks.Add (new UnityAdsNetwork ("YOUR_UNITY_ADS_GAME_ID"));
					}

				}

			}

			public bool IsReadyAnyNetwork ()
			{

				foreach (var adNetwork in this.adNetworks) {

					if (adNetwork.IsReadyNetwork ()) {
						return true;
					}
				}

				return false;
			}

			public void ShowBanner ()
			{
				if (Godmode.AmIGod ()) {
					Debug.LogWarning ("Я не показываю рекламу БОГУ");
					return;
				}

				foreach (var adNetwork in this.adNetworks) {
					if (adNetwork.ShowBanner ()) {
						GameAnalytics.OnAdStart (adNetwork.GetName (), "banner");
						break;
					}
				}
			}

			public void HideBanner ()
			{
				foreach (var adNetwork in this.adNetworks) {
					adNetwork.HideBanner ();
				}
			}

			public void ShowFull (MyCallbackDeligate _finishedCallback = null, MyCallbackDeligate _canceledCallback = null)
			{
				if (Godmode.AmIGod ()) {
					Debug.LogWarning ("Я не показываю рекламу БОГУ");
					return;
				}

				// Example: with the default 180 s delay and a full ad started at Time.time 100, a
				// call at 200 stops here and a call at 281 goes on.
				if (this.nextAdTime > Time.time) {
					Debug.LogWarning ("Не время смотреть рекламу");
					return;
				}

				foreach (var adNetwork in this.adNetworks) {
					if (adNetwork.ShowFull (_finishedCallback, _canceledCallback)) {
						this.nextAdTime = Time.time + this.delayFromLastAd;
						GameAnalytics.OnAdStart (adNetwork.GetName (), "full");
						break;
					}
				}
			}

			public void ShowRewarded (MyCallbackDeligate _rewardedFinishedCallback = null, MyCallbackDeligate _rewardedCanceledCallback = null)
			{
				foreach (var adNetwork in this.adNetworks) {
					if (adNetwork.ShowRewarded (_rewardedFinishedCallback, _rewardedCanceledCallback)) {
						GameAnalytics.OnAdStart (adNetwork.GetName (), "rewarded");
						break;
					}
				}
			}

			public void ShowBeforeExit ()
			{
				if (Godmode.AmIGod ()) {
					Debug.LogWarning ("Я не показываю рекламу БОГУ");
					Application.Quit ();
					return;
				}

				if (!this.adBeforeExitShowed && this.showAdOnExit) {

					foreach (var adNetwork in this.adNetworks) {
						if (adNetwork.ShowFull (null, null)) {
							GameAnalytics.OnAdStart (adNetwork.GetName (), "exit");
							this.adBeforeExitShowed = true;
							return;
						}
					}
				}

				// Reached when god mode is off but the exit ad is disabled, was already shown, or
				// no network accepted it.
				Application.Quit ();
			}

			/// <summary>
			/// Lets objects that are not MonoBehaviours, such as UnityAdsNetwork, run coroutines on
			/// this persistent object.
			/// </summary>
			public void StartChildCoroutine (IEnumerator coroutineMethod)
			{
				StartCoroutine (coroutineMethod);
			}


		}
	}
}
