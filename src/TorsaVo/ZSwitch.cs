/*
 * Keeps daily ad quotas for interstitials and banners in PlayerPrefs, keyed by a stored date so
 * the counters reset when the calendar day changes. InitData must run first: it loads the stored
 * interstitial count and the slash-separated banner seconds into times, then polls GetGameConfig
 * every two seconds until the channel, game ID, mno and version values are set.
 * showAd_Interstitial and showAd_Banner decide whether an ad may show. A banner session is timed
 * from startShowBannerTime, checked every five seconds by updateBanner, and saved by
 * endShow_Banner into the slot for the current time-of-day window.
 */
using UnityEngine;
using System.Collections;
using System;

namespace TorsaVo
{
    /// <summary>
    /// 获取游戏反活配置数据
    /// </summary>
    public class ZSwitch : PersistentSingleton<ZSwitch>
    {
        //当天插屏最大展示次数
        public int maxShowInterstitialTimes = 40;
        //当天总计常驻条展示时长
        public int maxShowBannerLong = 3600;


        //当天已经展示插屏次数
        public int curShowInterstitialTimes;
        //当天已经展示常驻条时长
        public int curShowBannerTime;
        //最后一次展示常驻条的时间
        DateTime startShowBannerTime;
        public string showBannerTime = String.Empty;
        string KEY_SHOW_AD_DATE = "kitty_show_ad_data";
        string KEY_SHOW_AD_INTERSTITIAL_TIMES = "kitty_show_interstitial_times";
        string KEY_SHOW_AD_BANNER_TIME = "kitty_show_ad_banner_time";
        
        string showAdDate = String.Empty;
        /// <summary>
        /// One accumulated seconds value per banner window, indexed 0 to 2 as returned by
        /// GetCurBannerID; filled by InitData from the stored string.
        /// </summary>
        ArrayList times = new ArrayList();
        
        /// <summary>
        /// The literal string "null" marks a value not yet set; GetGameConfig keeps polling while
        /// any of these four fields still holds it.
        /// </summary>
        string _channelID = "null";
        string _gameID = "null";
        string _mno = "null";
        string _gameversion = "null";

        public ZSwitch() { }

        //渠道
        public string ChannelID
        {
            get
            {
                return _channelID;
            }
            set
            {
                _channelID = value;
            }
        }
        
        //游戏UUID
        public string GameID
        {
            get
            {
                return _gameID;
            }
            set
            {
                _gameID = value;
            }
        }
        
        public string GameMNO
        {
            get
            {
                return _mno;
            }
            set
            {
                _mno = value;
            }
        }
        public string GameVersion
        {
            get
            {
                return _gameversion;
            }
            set
            {
                _gameversion = value;
            }
        }




        void Start()
        {
        }
        void Update()
        {

        }

        /// <summary>
        /// Both flags start false, so neither ad type is allowed until a caller sets it through the
        /// properties below.
        /// </summary>
        bool _showAd_Interstitial;
        bool _showAd_Banner;
        public bool ShowAd_Interstitial
        {
            get
            {
                return _showAd_Interstitial;
            }
            set
            {
                _showAd_Interstitial = value;
            }
        }
        public bool ShowAd_Banner
        {
            get
            {
                return _showAd_Banner;
            }
            set
            {
                _showAd_Banner = value;
            }
        }

        public void InitData()
        {

            showAdDate = PlayerPrefs.GetString(KEY_SHOW_AD_DATE, String.Empty);
            // Any mismatch, including an empty stored date on first run, resets the interstitial
            // count to 0 and the banner totals to "0/0/0".
            string curDate = DateTime.Now.ToString("yyyyMMdd");
            if (curDate != showAdDate)
            {
                //日期不同
                PlayerPrefs.SetString(KEY_SHOW_AD_DATE, curDate);
                PlayerPrefs.SetInt(KEY_SHOW_AD_INTERSTITIAL_TIMES, 0);
                PlayerPrefs.SetString(KEY_SHOW_AD_BANNER_TIME, "0/0/0");
            }
            //插屏
            curShowInterstitialTimes = PlayerPrefs.GetInt(KEY_SHOW_AD_INTERSTITIAL_TIMES, 0);
            
            //banner
            showBannerTime = PlayerPrefs.GetString(KEY_SHOW_AD_BANNER_TIME, "0/0/0");
            // int.Parse throws on a malformed stored value. The list is cleared first, since
            // InitData runs at every load of the game scene.
            string[] bannerTimes = showBannerTime.Split('/');
            times.Clear();
            for (int i = 0; i < bannerTimes.Length; i++)
            {
                times.Add(int.Parse(bannerTimes[i]));
            }
            ZSDK.GetGameID();
            ZSDK.GetChannelID();
            ZSDK.GetVersionName();
            ZSDK.GetSDKType();

            // Calls GetGameConfig at once and then every two seconds, until it cancels itself.
            InvokeRepeating("GetGameConfig", 0, 2);
        }

        /// <summary>
        /// 插屏
        /// </summary>
        /// <returns></returns>
        public bool showAd_Interstitial()
        {
            // Reads the persisted count rather than curShowInterstitialTimes. With 39 stored and a
            // cap of 40, it stores 40 and returns true, and the next call returns false.
            int curTimes = PlayerPrefs.GetInt(KEY_SHOW_AD_INTERSTITIAL_TIMES, 0);
            if (curTimes < maxShowInterstitialTimes && _showAd_Interstitial)
            {
                curTimes++;
                PlayerPrefs.SetInt(KEY_SHOW_AD_INTERSTITIAL_TIMES, curTimes);
                return true;
            }
            return false;
        }
        /// <summary>
        /// banner
        /// </summary>
        /// <returns></returns>
        public bool showAd_Banner()
        {
            // Outside the three hour windows, no banner is allowed at all.
            int curBannerID = GetCurBannerID();
            if (curBannerID == -1)
            {
                return false;
            }
            if (GetBannerTime(curBannerID) < maxShowBannerLong)
            {
                // updateBanner hides the banner once the window ends or the window's total passes
                // the cap.
                InvokeRepeating("updateBanner", 0, 5);
                //使用开始计时时间
                startShowBannerTime = System.DateTime.Now;

                return true;
            }
            return false;
        }
        public void endShow_Banner()
        {
            // Stops the periodic check first, then folds the elapsed seconds into the current
            // window's total before clearing the start time.
            CancelInvoke("updateBanner");
            int curBannerID = GetCurBannerID();
            if (curBannerID == -1)
            {
                startShowBannerTime = default(DateTime);
                return;
            }
            //计算总时长
            SaveBannerTime(curBannerID, GetBannerTime(curBannerID));
            startShowBannerTime = default(DateTime);
        }
        /// <summary>
        /// 获得当前可展示的banner id 0 1 2，-1为不是展示时间段
        /// </summary>
        /// <returns></returns>
        int GetCurBannerID()
        {
            // Hours are inclusive, so 10:59 still falls in window 0. For example, 14:30 gives 1
            // and 12:00 gives -1.
            int curHour = System.DateTime.Now.Hour;
            if (curHour >= 7 && curHour <= 10)
            {
                return 0;
            }
            else if (curHour >= 13 && curHour <= 15)
            {
                return 1;
            }
            else if (curHour >= 18 && curHour <= 21)
            {
                return 2;
            }
            return -1;
        }

        void SaveBannerTime(int id, int time)
        {
            // Needs times to hold this index, which holds when the stored string has three parts.
            // [60,1500,0] is saved as "60/1500/0".
            times[id] = time;
            
            string strTimes = String.Empty;
            for (int i = 0; i < times.Count; i++)
            {
                strTimes += times[i];
                if (i + 1 != times.Count)
                    strTimes += "/";
            }
            PlayerPrefs.SetString(KEY_SHOW_AD_BANNER_TIME, strTimes);
        }

        int GetBannerTime(int id)
        {
            if (id == -1)
            {
                return 0;
            }
            // Year 1 means startShowBannerTime is default(DateTime), so no session is being timed
            // and only the stored total counts.
            if (startShowBannerTime.Year == 1)
            {
                return (int)times[id];
            }
            TimeSpan atime = System.DateTime.Now - startShowBannerTime;
            // With times[1] = 1200 and a session started 300 seconds ago, this returns 1500.
            return (int)times[id] + (int)atime.TotalSeconds;
        }

        void updateBanner()
        {
            int curBannerID = GetCurBannerID();
            if (curBannerID == -1)
            {
                ZSDK.HideAd_Banner();                
                return;
            }
            // The comparison is strictly greater, so a total equal to the cap still lets the
            // banner stay up.
            if (GetBannerTime(curBannerID) > maxShowBannerLong)
            {
                ZSDK.HideAd_Banner();
                return;
            }
        }

        
        void GetGameConfig()
        {
            // Only one missing value is requested per tick, in the order channel, game ID, mno,
            // version.
            if (_channelID == "null")
            {
                ZSDK.GetChannelID();
                return ;
            }
            
            if (_gameID == "null")
            {
                ZSDK.GetGameID();
                return ;
            }
            
            if (_mno == "null")
            {
                ZSDK.GetSDKType();
                return ;
            }
            if (_gameversion == "null")
            {
                ZSDK.GetVersionName();
                return;
            }
            // Runs once, after all four values are set, and then stops the polling.
            PersistentSingleton<ZNetwork>.Instance.GetConfig();
            CancelInvoke("GetGameConfig");
        }
    }
}
