/*
 * Contract each ad network meets for AdManager: a Show method returns true only when the network
 * took the request, and that result stops AdManager from trying the next network.
 */
using UnityEngine;


namespace CyneVik
{
	namespace Ads
	{
		public interface AdNetworkInterface
		{

			bool ShowFull (AdManager.MyCallbackDeligate _rewardedFinishedCallback, AdManager.MyCallbackDeligate _rewardedCanceledCallback);

			bool ShowRewarded (AdManager.MyCallbackDeligate _rewardedFinishedCallback, AdManager.MyCallbackDeligate _rewardedCanceledCallback);

			bool ShowBanner ();

			void HideBanner ();

			string GetName ();

			bool IsReadyNetwork ();
		}
	}
}
