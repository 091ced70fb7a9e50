// Stand-in for the ad service: an interstitial is logged and counted, never shown.
using UnityEngine;

namespace AMEvents
{
	public class Ad
	{
		public class Interstitial
		{
			public static int shown;

			public static void Show()
			{
				shown++;
				Debug.Log("Interstitial ad " + shown);
			}
		}
	}
}
