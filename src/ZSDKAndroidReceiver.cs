/*
 * Receives replies from the native layer and from UnityHelper and applies them in the game. Exit
 * requests drive a confirm dialog and the time scale, billing results go to OnPayCallBack, and
 * A2U_ messages store the game, channel, version and carrier values in ZSwitch. Only the first
 * instance to wake becomes Instance.
 */
using UnityEngine;
using System;

public class ZSDKAndroidReceiver : MonoBehaviour
{
	/// <summary>
	/// Receives billing results as "status|paypoint" after Unity_BillingCallBack has mapped the
	/// code; when no handler is set, results are dropped.
	/// </summary>
	public Action<string> OnPayCallBack;

	private static ZSDKAndroidReceiver _instance = null;
    private void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }
    }

    public static ZSDKAndroidReceiver Instance
    {
        set { _instance = value; }
        get { return _instance; }
    }
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
    /// <summary>
    /// Static guard, so a second "show" while the dialog is open neither stacks another dialog nor
    /// pauses again.
    /// </summary>
    static bool showQuitWin = false;
    public void Unity_ExitAppCallBack(string strParam)
    {
        if (strParam == "show")
        {
            if (!showQuitWin)
            {
                if (RKUIManager.GetInstance().giftLayer)
                {
                    RKUIManager.GetInstance().giftLayer.gameObject.SetActive(false);
                }
                // Time stays frozen while the dialog is open. Cancel restores timeScale 1 and the
                // gift layer, and Confirm quits.
                Time.timeScale = 0;
                showQuitWin = true;
                ROWindowsHelper.getInstance().PopConfirmWindow("提示", "退出游戏？", true, delegate(bool ret)
                {
                    if (ret)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        showQuitWin = false;
                        Time.timeScale = 1;
                        if (RKUIManager.GetInstance().giftLayer)
                        {
                            RKUIManager.GetInstance().giftLayer.gameObject.SetActive(true);
                        }
                    }
                }, 100);
            }
        }
        else if (strParam == "hide_quit")
        {
            Application.Quit();
        }
        else if (strParam == "hide_cancel")
        {
            Time.timeScale = 1;
        }
    }

	public void BillingCallBack (string payinfo)
	{
		if(OnPayCallBack != null)
		{
			OnPayCallBack(payinfo);
		}
	}
	
	
	public void A2U_GameID(string val)
	{
        TorsaVo.ZSwitch.Instance.GameID = val;
		Debug.LogError("Unity A2U_GameID "+val);
	}
	
	public void A2U_ChannelID(string val)
	{
        TorsaVo.ZSwitch.Instance.ChannelID = val;
        Debug.LogError("Unity A2U_ChannelID " + val);
	}

    public void A2U_VersionName(string val)
	{
        TorsaVo.ZSwitch.Instance.GameVersion = val;
		Debug.LogError("Unity A2U_VersionName "+val);
	}
	
	public void A2U_SIMType(string val)
	{
	}
	
	/// <summary>
	/// Stores the reply as GameMNO, the carrier value that ZNetwork sends in its config query.
	/// </summary>
	public void A2U_SDKType(string val)
	{
        TorsaVo.ZSwitch.Instance.GameMNO = val;
        Debug.LogError("Unity A2U_SIMType " + val);
	}
}
