/*
 * Fetches a remote switch configuration when GetConfig is called. The URL template is filled from
 * the game, channel, version and carrier values held by ZSwitch, and a coroutine downloads and
 * parses the JSON reply. The reply is acted on only when its "code" is "0", and then it can turn
 * on the interstitial and banner ad flags in ZSwitch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace TorsaVo
{
     public class ZNetwork : PersistentSingleton<ZNetwork>
     {
        /// <summary>
        /// GetConfig fills placeholders {0} to {3}, in that order, with GameID, ChannelID,
        /// GameVersion and GameMNO.
        /// </summary>
        public string _serverUrl_dev = "http://203.0.113.10:18406/switcher?gameid={0}&channel={1}&version={2}&mno={3}";
         // Use this for initialization
         void Start()
         {
         }
         
         // Update is called once per frame
         void Update()
         {
             
         }

         public void GetConfig()
         {
            // ZSwitch is read at call time, so whatever those four fields hold now goes into the
            // query, even if the SDK getters have not filled them yet.
            string url = string.Format(_serverUrl_dev, TorsaVo.ZSwitch.Instance.GameID, TorsaVo.ZSwitch.Instance.ChannelID, TorsaVo.ZSwitch.Instance.GameVersion, TorsaVo.ZSwitch.Instance.GameMNO);
            Debug.LogError(url);
            StartCoroutine(GetGameConfig(url));
         }
         
         public IEnumerator GetGameConfig(string url)
         {
             RKUIManager.GetInstance().testMsg.text = url;
             WWW www = new WWW(url);
             yield return www;
             
             Debug.Log("rev game config");
             
             if (!string.IsNullOrEmpty(www.error))
             {
                 Debug.Log(www.error);
             }
             else
             {
                 string res = www.text;
                 if (res != null && res.Length > 0)
                 {
                     // A body that is not a JSON object makes requests null and leaves retCode
                     // empty.
                     Dictionary<string,object> requests = Json.Deserialize(res) as Dictionary<string,object>;
                     string retCode = string.Empty;
                     if(requests != null && requests.ContainsKey("code"))
                         retCode = requests["code"].ToString();
                     // Any code other than "0", including the empty default, ends the coroutine
                     // before the ad keys are read, and a null requests always ends here.
                     if(retCode != "0")
                         yield break;
                     // These flags are only ever set to true here and never cleared. A boolean
                     // true stringifies as "True", and a string value "True" matches as well.
                     if(requests.ContainsKey("adv-inject") && requests["adv-inject"].ToString() == "True")
                         TorsaVo.ZSwitch.Instance.ShowAd_Interstitial = true;
                     if(requests.ContainsKey("adv-banner") && requests["adv-banner"].ToString() == "True")
                         TorsaVo.ZSwitch.Instance.ShowAd_Banner = true;
                 }
             }
         }
     }

}
