// Stand-in for the Unity Ads plug-in: no video can be had here, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static string gameId;
		public static bool isSupported => true;
		public static bool isReady(string zoneId) => false;

		public static void Initialize(string appId, bool testMode)
		{
			gameId = appId;
		}

		public static void Show(string zoneId, object options)
		{
			Debug.Log("Unity Ads: video shown");
		}
	}
}
