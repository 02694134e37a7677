using UnityEngine;

// The paid packets. A packet is delivered only on a paid answer from the billing SDK.
public class KTStore {
	static KTStore _instance;
	public static KTStore Instance {
		get {
			if (_instance == null) {
				_instance = new KTStore ();
			}
			return _instance;
		}
	}

	// Columns: 0 pay point, 1 title, 2 price, 3 price unit, 4 info.
	public static string[,] itemList = new string[8, 5] {
		{ "001", "招财猫", "2", "元", "立即解锁招财猫！" },
		{ "002", "金币小包", "2", "元", "获得200金币！" },
		{ "003", "金币大包", "6", "元", "获得800金币！" },
		{ "004", "金币超值包", "10", "元", "获得1500金币！" },
		{ "005", "全部猫咪礼包", "30", "元", "立即解锁全部19只猫咪！" },
		{ "006", "猫咪礼包", "6", "元", "立即解锁5只猫咪！" },
		{ "007", "超级猫咪礼包", "10", "元", "立即解锁7只猫咪！" },
		{ "008", "特效猫咪礼包", "15", "元", "立即解锁3只带炫酷特效的猫咪！" },
	};
	// Coins of each packet (packets 1-3).
	static int[] itemCoins = { 0, 200, 800, 1500, 0, 0, 0, 0 };

	/// <summary>
	/// Row of itemList (0-7), not the pay point; BuyItem reads it once per call.
	/// </summary>
	public int buyItemId = 0;
	string errorMsg = string.Empty;

	// Cat indexes of a packet, as RKUIManager.getCatPacketID maps them; empty for a coin packet.
	static int[] CatsOf (int id) {
		switch (id) {
		case 0: return new int[] { 1 };
		case 4: return Range (0, 18);
		case 5: return Range (2, 6);
		case 6: return Range (7, 13);
		case 7: return Range (16, 18);
		}
		return new int[0];
	}

	static int[] Range (int from, int to) {
		// Both ends count: Range(2, 6) gives 2 to 6, five cats.
		int[] r = new int[to - from + 1];
		for (int i = 0; i < r.Length; i++) {
			r [i] = from + i;
		}
		return r;
	}

	public bool isHaveAllCats (int id) {
		int[] cats = CatsOf (id);
		// A coin packet has no cats, so it never counts as owned.
		if (cats.Length == 0) {
			return false;
		}
		foreach (int c in cats) {
			if (PlayerPrefs.GetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + c, 0) != 1) {
				return false;
			}
		}
		return true;
	}

	public void BuyItem () {
		// Copied so a later change of buyItemId cannot redirect this payment.
		int id = buyItemId;
		ZSDKAndroidReceiver.Instance.OnPayCallBack = delegate (string payinfo) {
			OnPay (id, payinfo);
		};
		TorsaVo.ZSDK.Pay (itemList [id, 0]);
	}

	// payinfo is "code|paypoint": 1 paid, 2 cancelled, anything else failed.
	void OnPay (int id, string payinfo) {
		// Unhooked first, so this delegate serves one answer only.
		ZSDKAndroidReceiver.Instance.OnPayCallBack = null;
		string[] arr = payinfo.Split ('|');
		// Split gives at least one part, so arr[0] is always there; delivery needs code 1 and this
		// packet's pay point echoed back.
		if (arr [0] == "1" && arr.Length > 1 && arr [1] == itemList [id, 0]) {
			errorMsg = string.Empty;
			foreach (int c in CatsOf (id)) {
				PlayerPrefs.SetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + c, 1);
			}
			if (itemCoins [id] > 0) {
				RKLogicManager.GetInstance ().ChangeUserCoins (itemCoins [id]);
			}
			RKUIManager.GetInstance ().popItemInfo_Error.text = string.Empty;
			RKUIManager.GetInstance ().updateCatsState ();
			ROWindowsHelper.getInstance ().PopConfirmWindowBuyDone ("提示", "购买成功：" + itemList [id, 1], false, null);
		} else {
			errorMsg = arr [0] == "2" ? "支付已取消。" : "支付失败，请稍后再试。";
			RKUIManager.GetInstance ().popItemInfo_Error.text = errorMsg;
		}
	}

	public string ErrorMsg () {
		return errorMsg;
	}

	public void RestoreItem () {
		errorMsg = string.Empty;
	}
}
