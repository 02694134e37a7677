/*
 * Static entry points that the game calls for statistics, billing, ads, exit, recommendations and
 * device info, each routed one of two ways by ZSDKAndroidEvent.oldway. When oldway is true, the
 * call goes straight to a static Java method on ANDROID_RECEIVER_CLASS through
 * ZSDKAndroid.ExecuteStatic, and any value comes back later through ZSDKAndroidReceiver's A2U_
 * methods. Otherwise the call goes through UnityHelper, and the getters copy UnityHelper's stored
 * static strings into ZSwitch at once. Ad calls are gated on both the showAD flag and ZSwitch's
 * own checks, and a private flag keeps banner show and hide paired.
 */
using UnityEngine;
//--------------------------------Statistics--------------------------
#region 综合
namespace TorsaVo
{
    public class ZSDK
    {
        /// <summary>
        /// Short Java class name; ZSDKAndroid prefixes it with its package constant to form the
        /// full class name.
        /// </summary>
        public static string ANDROID_RECEIVER_CLASS = "AlvaRaSDKReceiver";



        #region 免费广告


        /// <summary>
        /// True between a ShowAd_Banner that got past its checks and the next HideAd_Banner, so
        /// repeated shows or repeated hides do nothing.
        /// </summary>
        private static bool showBanner;
        #endregion
        #region 综合功能
        #endregion
        #region 事件统计
        public static void Statistics(string eventName)
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_TDEvent", eventName);
            }
            else
            {
                UnityHelper.Unity_EventStatistics(eventName);
            }
        }
        #endregion
        #region 计费
        public static void Pay(string payPoint)
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_OnPay", payPoint);
            }
            else
            {
                UnityHelper.Unity_Billing(payPoint);
            }
        }
        #endregion
        #region 显示插屏广告
        public static void ShowAd_Interstitial()
        {
            // Both the global showAD flag and ZSwitch's interstitial check must pass; if either is
            // off, this call is a no-op.
            if (!ZSDKAndroidEvent.Instance.showAD || !PersistentSingleton<ZSwitch>.Instance.showAd_Interstitial())
                return;
            if (ZSDKAndroidEvent.Instance.oldway)
            {

                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_ShowInterstitial");
            }
            else
            {
                UnityHelper.Unity_PopAD();
            }

        }
        #endregion
        #region 显示广告条
        public static void ShowAd_Banner()
        {
            if (!ZSDKAndroidEvent.Instance.showAD || !PersistentSingleton<ZSwitch>.Instance.showAd_Banner())
                return;
            if (showBanner)
            {
                return ;
            }
            showBanner = true;
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_ShowBanner");
            }
            else
            {
                UnityHelper.Unity_BannerAD();
            }
        }
        public static void HideAd_Banner()
        {
            // Nothing is hidden unless this class itself showed a banner, so
            // ZSwitch.endShow_Banner runs once per shown banner.
            if(!ZSDKAndroidEvent.Instance.showAD || !showBanner)
                return;
            PersistentSingleton<ZSwitch>.Instance.endShow_Banner();
            showBanner = false;
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_DismissBanner");
            }
            else
            {
                UnityHelper.Unity_CloseBannerAD();
            }
		
        }
        #endregion



        #region 游戏退出
        public static void Exit()
        {
			// The game is paused before either path runs. In the code here, only
			// ZSDKAndroidReceiver's cancel handling sets timeScale back to 1.
			Time.timeScale=0;
            // When showExit is set, the in-game confirm dialog opens directly and no native call
            // is made, whatever oldway says.
            if (ZSDKAndroidEvent.Instance.showExit)
            {
                ZSDKAndroidReceiver.Instance.Unity_ExitAppCallBack("show");
            }
            else
            {

                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_Exit");
            }
        }
        #endregion
        #region 推荐按钮
        public static void ShowRecommend()
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_ShowRecommend");
            }
            else
            {
                UnityHelper.Unity_ShowRecommend();
            }
        }

        #endregion
        #region 更多游戏
        /// <summary>
        /// Only the oldway path does anything; otherwise this is a no-op.
        /// </summary>
        public static void ShowMoreGame()
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_MoreGame");
            }
        }

        #endregion
        #region 获取GameID
        public static void GetGameID()
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_GetGameID");
            }
            else
            {
                // Copies whatever UnityHelper last stored, which is the text "null" until its
                // callback has run.
                TorsaVo.ZSwitch.Instance.GameID = UnityHelper.Current_GameID;
            }
        }
        #endregion
        #region 获取ChannelID
        public static void GetChannelID()
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_GetChannelID");
            }
            else
            {
                TorsaVo.ZSwitch.Instance.ChannelID = UnityHelper.Current_ChannelID;
            }
        }
        #endregion
        #region 获取游戏版本号
        public static void GetVersionName()
        {

            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_GetVersionName");
            }
            else
            {
                TorsaVo.ZSwitch.Instance.GameVersion = UnityHelper.strVersion;
            }
        }
        #endregion
        #region 获取sim
        //获取sim卡
        public static void GetSIMType()
        {

            // Without oldway nothing is set, and A2U_SIMType stores nothing either.
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_GetSIMType");
            }
            else
            {
            }
        }
        #endregion
        #region 获取SDK基础类型
        public static void GetSDKType()
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "U2A_GetSDKType");
            }
            else
            {
                // Maps the platform code stored by UnityHelper's platform callback to a carrier
                // name for GameMNO. Any other code, including the default "null", leaves GameMNO
                // unchanged.
                switch (UnityHelper.Current_PlatformType)
                {
                    case "JD":
                        TorsaVo.ZSwitch.Instance.GameMNO = "ChinaMobile";
                        break;
                    case "WO":
                        TorsaVo.ZSwitch.Instance.GameMNO = "ChinaUnicom";
                        break;
                    case "IG":
                        TorsaVo.ZSwitch.Instance.GameMNO = "ChinaTelecom";
                        break;

                }
            }


        }
        #endregion
        #region 释放图片
        /// <summary>
        /// Only the oldway path makes a call; the other branch is empty.
        /// </summary>
        public static void Release()
        {
            if (ZSDKAndroidEvent.Instance.oldway)
            {
                ZSDKAndroid.ExecuteStatic(ANDROID_RECEIVER_CLASS, "Release");
            }
            else
            {

            }
        }
        #endregion
    }

}
#endregion
