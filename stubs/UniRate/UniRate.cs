// Stand-in for UniRate: opens the store's rate page for the market type.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	static UniRate _instance;

	public UniRateMarketType marketType = UniRateMarketType.GooglePlay;
	public string appStoreID = "";

	// The scene's UniRate, else a new one on a kept object.
	public static UniRate Instance
	{
		get
		{
			if (_instance == null) _instance = (UniRate)FindObjectOfType(typeof(UniRate));
			if (_instance == null)
			{
				var go = new GameObject("UniRate");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<UniRate>();
			}
			return _instance;
		}
	}

	public string RateURL
	{
		get
		{
			return marketType == UniRateMarketType.AmazonAppstore
				? "amzn://apps/android?p=" + appStoreID
				: "market://details?id=" + appStoreID;
		}
	}

	public void OpenRatePage() { Application.OpenURL(RateURL); }
}
