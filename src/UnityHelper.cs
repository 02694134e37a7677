/*
 * Bridges the game and the native SDK layer through SDKFactory. Each static Unity_ request passes
 * an SDKFactory.SDKTYPE and an optional string to GetFunction, and the matching instance CallBack
 * method takes the native reply as a string. Replies are handled in one of three ways: stored in
 * the static Current_ fields and strVersion, which ZSDK copies into ZSwitch; raised through the
 * static events; or translated and passed to ZSDKAndroidReceiver for billing and exit. Awake
 * registers the instance and asks for the platform type at once, and Current_PlatformType holds
 * "null" until that reply arrives.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Collections.Generic;

public class UnityHelper : MonoBehaviour
{
	/// <summary>
	/// Awake sets this unconditionally, so the most recent UnityHelper to wake overwrites any
	/// earlier one.
	/// </summary>
	public static UnityHelper Instance;

	/// <summary>
	/// Gates Unity_PhoneStateCallBack; while this is false, phone-state replies are ignored.
	/// </summary>
	public static bool Switch;

	public UnityHelper()
	{

	}

	/// <summary>
	/// These hold the literal text "null", not a null reference, until their callbacks run, so a
	/// null check will not detect a missing value.
	/// </summary>
	public static string Current_PlatformType = "null";
	public static string Current_SIMCardType = "null";
	public static string Current_GameID = "null";
	public static string Current_ChannelID = "null";
	public static string Current_IdfaID = "null";

	public static string strVersion = "null";

	public static string _Monitor = "Null";

	/// <summary>
	/// Static, so the automatic notice fires at most once per process, not once per instance.
	/// </summary>
	private static bool bFirstNotice = true;

	public static string m_PhoneStatic = string.Empty;




	public delegate void ConvertCode(string strParam);
	/// <summary>
	/// Static events, so handlers stay attached across scene loads until they are removed.
	/// </summary>
	public static event System.Action TimeOutEvent;
	public static event System.Action Success;
	public static event System.Action Failure;
	public static event System.Action ShowMash;
	public static event ConvertCode ConvertCodeEvent;

	public delegate void CacheVideo(string strParam);
	public static event CacheVideo CacheVideoEvent;

	public delegate void ISNoticesButton(string strParam);
	public static event ISNoticesButton ISNoticeButtonEvent;

	public delegate void ISConvertButton(string strParam);
	public static event ISConvertButton ISConvertButtonEvent;

	public delegate void AlvaRaLoad ();
	public static event AlvaRaLoad AlvaRaLoadData;

	#region 初始化
	void Awake ()
	{
		// The platform-type request goes out at wake, and its reply lands in Current_PlatformType
		// through Unity_GetPlatformTypeCallBack.
		Instance = this;
		Unity_GetPlatformType();
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	#endregion
	
	#region 通用方法
	/// <summary>
	/// Fire-and-forget: the result arrives later through Unity_GetPlatformTypeCallBack, not as a
	/// return value.
	/// </summary>
	public static void Unity_GetPlatformType ()
	{
		Logger.LogError ("------------Unity_GetPlatformType():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.PLATFORMTYPE, null);
	}
	public void Unity_GetPlatformTypeCallBack (string strParam)
	{
		
		Logger.LogError ("------------Unity_GetPlatformTypeCallBack():" + strParam);
		// ZSDK.GetSDKType switches on this value, so only an exact match to one of its codes sets
		// a carrier.
		Current_PlatformType = strParam;
		
	}

	//获得GameID
	public void Unity_GetGameIDCallBack (string strParam)
	{
		Logger.LogError ("------------Unity_GetGameIDCallBack():" + strParam);
	}
	public void Unity_GetChannelIDCallBack (string strParam)
	{
		Logger.LogError ("------------Unity_GetChannelIDCallBack():" + strParam);
		Current_GameID = strParam;
		Current_ChannelID = strParam;
		
	}
	
	public void Unity_Current_IDFACallBack(string strParam)
	{
		Current_IdfaID = strParam;
	}
	public void Unity_GetSIMTypeCallBack (string strParam)
	{
		Logger.LogError ("------------Unity_GetSIMTypeCallBack():" + strParam);
		Current_SIMCardType = strParam;
	}
	
	public void Unity_GetVersionCallBack (string strParam)
	{
		Logger.LogError ("------------Unity_GetVersionCallBack():" + strParam);
		strVersion = strParam;
	}
	#endregion
	
	#region 计费
	/// <summary>
	/// The pay point id goes to SDKFactory, and the outcome comes back through
	/// Unity_BillingCallBack and then ZSDKAndroidReceiver.OnPayCallBack.
	/// </summary>
	public static void Unity_Billing (string strID)
	{
		Logger.LogError ("------------Unity_Billing():" + strID);
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.BILLING, strID);
	}

	/// <summary>
	/// Same round trip as Unity_Billing, but under the OTHERBILLING type.
	/// </summary>
	public static void Unity_OtherBilling (string strID)
	{
		Logger.LogError ("------------Unity_OtherBilling():" + strID);
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.OTHERBILLING, strID);
	}
	
	/// <summary>
	/// Expects "status|paypoint" and rewrites the status into the receiver's code: 2 becomes 1,
	/// both 1 and 3 become 0, and 0 becomes 2. Any other status forwards nothing. For example,
	/// "2|gold" is passed on as "1|gold". A string without '|' makes arr[1] throw.
	/// </summary>
	public void Unity_BillingCallBack (string payinfo)
	{
		Logger.LogError ("-------------Unity_BillingCallBack():" + payinfo);
		string[] arr = payinfo.Split ('|');
		string success = arr [0];
		string paypoint = arr [1];
		if(success=="2"){
			ZSDKAndroidReceiver.Instance.BillingCallBack("1"+"|"+paypoint);
		}else if(success=="1"){
			ZSDKAndroidReceiver.Instance.BillingCallBack("0"+"|"+paypoint);
		}else if(success=="0"){
			ZSDKAndroidReceiver.Instance.BillingCallBack("2"+"|"+paypoint);
		}else if(success=="3"){
			ZSDKAndroidReceiver.Instance.BillingCallBack("0"+"|"+paypoint);
		}
	}
	#endregion
	
	#region 信用卡计费
	public static void Unity_Restore ()
	{
		Logger.LogError ("------------Unity_Restore():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.RESTORE, null);
	}
	
	/// <summary>
	/// Parses the same "status|paypoint" form as billing but takes no action for any status.
	/// </summary>
	public void Unity_RestoreCallBack (string strParam)
	{
		Logger.LogError ("-------------Unity_BillingCallBack():" + strParam);
		string[] arr = strParam.Split ('|');
		string success = arr [0];
		string paypoint = arr [1];
		switch (success) {
		case "2":
			
			break;
		case "1":
			
			break;
		case "0":
			
			break;
		}
		
	}
	
	public static void Unity_RestoreCancel ()
	{
		
	}
	
	#endregion
	
	#region 通用计费
	
	#endregion
	
	#region 通知
	public void Update ()
	{
		// Key 1 triggers exit on any build where this Update runs; key 2 injects the channel
		// "zy003" in development builds only.
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			Unity_ExitApp ();

		}
		
		if (UnityEngine.Debug.isDebugBuild && Input.GetKeyDown (KeyCode.Alpha2)) {
			Unity_GetChannelIDCallBack ("zy003");
		}
	}
	
	public static void Unity_Notice ()
	{
		Logger.LogError ("------------Unity_Notice():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.NOTICE, null);
	}
	
	public void Unity_NoticeCallBack (string strParam)
	{
		Logger.LogError ("------------Unity_NoticeCallBack():" + strParam);
	}
	#endregion
	
	#region IsNotice
	public static void Unity_NoticeState ()
	{
		Logger.LogError ("------------Unity_NoticeState():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.NOTICESTATE, null);
	}
	
	/// <summary>
	/// A reply of "2" triggers one Unity_Notice request the first time it arrives. Replies "0" and
	/// "1", and any later "2", only log.
	/// </summary>
	public void Unity_NoticeStateCallBack (string strParam)
	{
		
		Logger.LogError ("------------Unity_NoticeCallBack():" + strParam);
		switch (strParam) {
		case "0":
			
			break;
		case "1":
			
			break;
		case "2":
			if (bFirstNotice) {
				Unity_Notice();
				bFirstNotice = false;
			}
			break;
		}
	}
	#endregion
	
	#region 礼包码

	
	public static void Unity_ConvertCode (string strParam)
	{
		Logger.LogError ("----------Unity_ConvertCode():" + strParam);
		
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.CONVERT, strParam);
	}
	
	public void Unity_ConvertCodeCallBack (string strParam)
	{
		Logger.LogError ("----------Unity_ConvertCodeCallBack():" + strParam);
		ConvertCodeEvent(strParam);
		
	}
	#endregion
	
	#region 插屏广告
	/// <summary>
	/// ZSDK.ShowAd_Interstitial calls this after its ad checks; this method applies no checks of
	/// its own.
	/// </summary>
	public static void Unity_PopAD ()
	{
		Logger.LogError ("----------Unity_PopAD():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.POPAD, null);
	}
	
	public static void Unity_PopADCallBack ()
	{
		Logger.LogError ("----------Unity_PopADCallBack():");
	}
	#endregion
	
	#region 广告条
	
	
	/// <summary>
	/// ZSDK.ShowAd_Banner's flag keeps calls here paired with Unity_CloseBannerAD; calling these
	/// methods directly bypasses that flag.
	/// </summary>
	public static void Unity_BannerAD ()
	{
		Logger.LogError ("----------Unity_BannerAD():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.BANNERAD, null);
		
	}
	
	public static void Unity_CloseBannerAD ()
	{
		Logger.LogError ("----------Unity_CloseBannerAD():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.CLOSEBANNERAD, null);
	}
	
	#endregion
	
	#region 视频广告
	public static void Unity_GetVideoAD ()
	{
		Logger.LogError ("----------Unity_GetVideoAD():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.GETVIDEOAD, null);
	}
	
	/// <summary>
	/// CacheVideoEvent subscribers receive the raw reply; with no subscribers, the reply is only
	/// logged.
	/// </summary>
	public void Unity_GetVideoADCallBack (string strParam)
	{
		Logger.LogError ("----------Unity_GetVideoADCallBack():" + strParam);
		if(CacheVideoEvent != null)
		{
			CacheVideoEvent(strParam);
		}
	}
	
	public static void Unity_PlayVideoAD ()
	{
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.PLAYVIDEOAD, null);
	}
	
	/// <summary>
	/// Replies "1" and "2" are recognised, but no branch acts on them, so the end of a video has no
	/// effect here.
	/// </summary>
	public void Unity_PlayVideoADEndCallBack (string strParam)
	{
		Logger.LogError ("--------------Unity_PlayVideoADEndCallBack():" + strParam);
		switch (strParam) {
		case "2":
			break;
		case "1":
			break;
		}
		
	}
	#endregion
	
	#region 游戏内静音
	
	public static void Unity_GetMute ()
	{
		Logger.LogError ("----------Unity_GetMute():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.MUTE, null);
	}
	
	public void Unity_GetMuteCallBack (string strParam)
	{
		Logger.LogError ("----------Unity_GetMuteCallBack():" + strParam);
		switch (strParam) {
		case "0":
			
			break;
		
		}
	}
	#endregion
	
	#region 统计事件
	/// <summary>
	/// ZSDK.Statistics reaches this when oldway is false, and the event name passes through
	/// unchanged.
	/// </summary>
	public static void Unity_EventStatistics (string strParam)
	{
		Logger.LogError ("----------Unity_EventStatistics():" + strParam);
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.EVENT, strParam);
	}

	public static void Unity_EventStatisticsCallBack (string strParam)
	{
		Logger.LogError ("----------Unity_EventStatisticsCallBack():" + strParam);
	}
	#endregion

	#region 退出游戏
	/// <summary>
	/// Key 1 in Update also triggers this, and the native reply arrives through
	/// Unity_ExitAppCallBack.
	/// </summary>
	public static void Unity_ExitApp ()
	{
		Logger.LogError ("----------Unity_ExitApp():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.EXITAPP, null);
	}
	
	/// <summary>
	/// Maps the native reply to ZSDKAndroidReceiver's exit handling: "0" resumes time through
	/// "hide_cancel", "1" opens the in-game confirm dialog, and "2" quits at once. Any other value
	/// only logs.
	/// </summary>
	public void Unity_ExitAppCallBack (string strParam)
	{
		Logger.LogError ("---------Unity_ExitAppCallBack()" + strParam);
		switch (strParam) {
		case "0":
			ZSDKAndroidReceiver.Instance.Unity_ExitAppCallBack("hide_cancel");
			break;
		case "1":
			ZSDKAndroidReceiver.Instance.Unity_ExitAppCallBack("show");
			break;
		case "2":
			Application.Quit();
			break;
		}
	}
	#endregion
	#region ShowRecommend
	public static void Unity_ShowRecommend ()
	{
		Logger.LogError ("----------Unity_ShowRecommend():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.SHOWRECOMMEND, null);
	}

	#endregion

	#region 是否弹出通知按钮
	public static void Unity_ISNoticeButton ()
	{
		Logger.LogError ("------------Unity_ISNoticeButton():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.ISNOTICEBTN, null);
	}
	
	public void Unity_ISNoticeButtonCallBack (string strParam)
	{
		Logger.LogError ("--------------Unity_ISNoticeButtonCallBack():" + strParam);

		// Subscribers see every reply before the switch, and the switch itself takes no action.
		if(ISNoticeButtonEvent != null)
		{
			ISNoticeButtonEvent(strParam);
		}

		switch (strParam) {
		case "0":

			break;
		case "1":
			break;
		case "2":
			break;
		}
	}
	#endregion
	#region 是否弹出兑换码按钮
	/// <summary>
	/// Unlike the notice button request, this one passes a string parameter to the factory.
	/// </summary>
	public static void Unity_ISConvertButton (string strParam)
	{
		Logger.LogError ("----------Unity_ISConvertButton():" + strParam);
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.ISCONVERTBTN, strParam);
	}

	public  void Unity_ISConvertButtonCallback (string strParam)
	{
		Logger.LogError ("------------Unity_ISConvertButtonCallback():" + strParam);
		if(ISConvertButtonEvent != null)
		{
			ISConvertButtonEvent(strParam);
		}

		switch (strParam) {
		case "0":
			break;
		case "1":
			break;
		}
	}
	#endregion
	#region 参数方法
	
	//延迟
	public static IEnumerator WaitForTime (float fSleep)
	{
		// This waits only when it runs under StartCoroutine or is yielded from another coroutine;
		// calling it directly just creates the enumerator.
		Logger.LogError ("------------WaitForTime():" + fSleep);
		yield return new WaitForSeconds(fSleep);
	}
	#endregion
	#region 网络
	//判断联网
	public static bool Unity_IsNetWork ()
	{
		// Treats carrier data as offline, so this returns true only for Wi-Fi or LAN reachability
		// as the device reports it; it does not test a real connection.
		if (Application.internetReachability == NetworkReachability.NotReachable || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			
			Logger.LogError ("---------Unity_IsNetWork():false");
			
			return false;
		} else {
			Logger.LogError ("---------Unity_IsNetWork():true");
			return true;
		}
	}
	
	#endregion
	#region AlvaRaLoadGame

	/// <summary>
	/// Raises AlvaRaLoadData when the native load event arrives; without subscribers, the event is
	/// only logged.
	/// </summary>
	public void Unity_LoadEvent()
	{
		Logger.LogError("----------Unity_LoadEvent():");
		if(AlvaRaLoadData!=null)
		{
			AlvaRaLoadData();
		}

	}
	#endregion

	#region //综合
	
	public static void NewRole (string paypoint)
	{
		// The pay point string itself is used as the PlayerPrefs key and set to 1; NewSkin does
		// the same.
		PlayerPrefs.SetInt (paypoint, 1);
	}
	
	public static void NewSkin (string paypoint)
	{
		PlayerPrefs.SetInt (paypoint, 1);
	}

	public static void TryNewRoleGift ()
	{
	}

	public static bool IsNetWork ()
	{
		// Same reachability rule as Unity_IsNetWork, but only the false case is logged.
		if (Application.internetReachability == NetworkReachability.NotReachable || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			UnityEngine.Debug.LogError ("---------AlvaRaHelper.AlvaRaIsNetWork():false");
			return false;
		}
		return true;
	}

	public void Unity_PhoneStateCallBack (string strParam)
	{
		if (Switch) {
			// Only the five listed states are stored; any other string leaves m_PhoneStatic as it
			// was.
			switch (strParam) {
			case "CALL":
				m_PhoneStatic = "CALL";
				break;
			case "SMS":
				m_PhoneStatic = "SMS";
				break;
			case "STDBY":
				m_PhoneStatic = "STDBY";
				break;
			case "OFFS":
				m_PhoneStatic = "OFFS";
				break;
			case "Pause":
				m_PhoneStatic = "Pause";
				break;
			}
		}
	}

	public void Unity_SetDebugCallBack (string strParam)
	{
		// Only the exact strings "true" and "false" change the logger; anything else is ignored.
		switch (strParam) {
		case "true":
			Logger.SetDebug (true);
			break;
		case "false":
			Logger.SetDebug (false);
			break;
		}
	}
	
	//=============================================
	//玩家登录
	//=============================================
	public static void Unity_Login ()
	{
		Logger.LogError ("----------Unity_Login():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.LOGIN, null);
	}
	//回调
	public  void Unity_LoginCallBack (string strParam)
	{
		Logger.LogError ("----------Unity_LoginCallBack():" + strParam);
		// Expects "status|uid". A reply without '|' makes strArray[1] throw, and no branch acts on
		// the status.
		string[] strArray = strParam.Split('|');
		string success = strArray[0];
		string uid = strArray[1];
		switch (success) {
		case "2":
			//第二次登陆
			break;
		case "1":
			//第一次登陆
			break;
		case "0":
			//初始化失败
			break;
		}
	}
	//=============================================
	//登出
	//=============================================
	public static void Unity_LoginOut ()
	{
		Logger.LogError ("----------Unity_LoginOut():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.LOGINOUT, null);
	}
	//回调
	public static void Unity_LoginOutCallBack ()
	{
		Logger.LogError ("----------Unity_LoginOutCallBack():");
	}
	
	//=============================================
	//分享到朋友圈
	//=============================================
	public static void Unity_ShareCircle (string strParam)
	{
		Logger.LogError ("----------Unity_ShareCircle():" + strParam);
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.SHARECIRCLE, strParam);
	}
	//回调
	public void Unity_ShareCircleCallBack (string strParam)
	{
		Logger.LogError ("----------Unity_ShareCircleCallBack():" + strParam);
		// Expects "type|url". Without '|' the index throws, and neither branch takes any action.
		string[] strArray = strParam.Split('|');
		string shareType = strArray[0];
		string url = strArray[1];
		switch (shareType) {
		case "Game":
			break;
		case "Gate":
			break;
		}
	}
	
	//=============================================
	//获取好友
	//=============================================
	public static void Unity_GetFriends ()
	{
		Logger.LogError ("-----------Unity_GetFriends():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.GETFRIEND, null);
	}
	//回调
	public void Unity_GetFriendsCallBack (string strParam)
	{
		Logger.LogError ("-------------Unity_GetFriendsCallBack():" + strParam);
	}
	
	//=============================================
	//添加好友
	//=============================================
	public static void Unity_AddFriends ()
	{
		Logger.LogError ("-----------Unity_AddFriends():");
		SDKFactory.Instance ().GetFunction (SDKFactory.SDKTYPE.ADDFRIEND, null);
	}
	//回调
	public void Unity_AddFriendsCallBack (string strParam)
	{
		Logger.LogError ("-------------Unity_AddFriendsCallBack():" + strParam);
	}
	
	//=============================================
	//百度计费
	//=============================================
	public static void Unity_InitBaiduBilling (string strParam)
	{
		Logger.LogError("-------------Unity_InitBaiduBilling():" + strParam);
		// Skips SDKFactory.GetFunction and calls the factory's dedicated billing initializer
		// directly.
		SDKFactory.InitBaiduBilling (strParam);
	}


	#endregion


}
