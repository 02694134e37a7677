// Stand-in for the publisher's ad/billing/sign-in SDK: ads and events print; platform, exit and billing answer UnityHelper.
using UnityEngine;

public class SDKFactory
{
	public enum SDKTYPE
	{
		PLATFORMTYPE, BILLING, OTHERBILLING, RESTORE, NOTICE, NOTICESTATE, CONVERT, POPAD, BANNERAD, CLOSEBANNERAD,
		GETVIDEOAD, PLAYVIDEOAD, MUTE, EVENT, EXITAPP, SHOWRECOMMEND, ISNOTICEBTN, ISCONVERTBTN, LOGIN, LOGINOUT,
		SHARECIRCLE, GETFRIEND, ADDFRIEND
	}

	// Settings the native side would report.
	public static string PlatformType = "IG";
	public static string ChannelID = "zy001";
	public static string Version = "1.0.0";
	// Native billing status: "1" = unpaid; only a test sets "2" (paid).
	public static string BillingAnswer = "1";

	static SDKFactory instance;

	public static SDKFactory Instance()
	{
		if (instance == null) instance = new SDKFactory();
		return instance;
	}

	public void GetFunction(SDKTYPE type, string param)
	{
		UnityHelper h = UnityHelper.Instance;
		switch (type)
		{
			case SDKTYPE.PLATFORMTYPE:
				if (h == null) break;
				h.Unity_GetPlatformTypeCallBack(PlatformType);
				h.Unity_GetChannelIDCallBack(ChannelID);
				h.Unity_GetVersionCallBack(Version);
				break;
			case SDKTYPE.EXITAPP:
				if (h != null) h.Unity_ExitAppCallBack("1");
				break;
			case SDKTYPE.BILLING:
			case SDKTYPE.OTHERBILLING:
				if (h != null) h.Unity_BillingCallBack(BillingAnswer + "|" + param);
				break;
			default:
				Host.Log("SDK " + type + " " + param);
				break;
		}
	}

	public static void InitBaiduBilling(string param) { Host.Log("SDK InitBaiduBilling " + param); }
}

public static class Logger
{
	// Prints to Host.Log until SetDebug(false).
	public static bool IsDebug = true;

	public static void SetDebug(bool on) { IsDebug = on; }

	public static void LogError(string msg) { if (IsDebug) Host.Log(msg); }
}
