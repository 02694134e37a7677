/*
 * Shows a countdown to a fixed target moment on a button, refreshed once per second. It swaps the
 * button sprite according to the saved "openedC" flag and RKLogicManager.isChristmas. Tapping
 * either shows a waiting message, unlocks the gift once, or switches versions. GetChristmasTime
 * feeds both the display and the tap check, so both compare the same moment against DateTime.Now.
 */
using UnityEngine;
using UnityEngine.UI;

public class KTChristmasButton : MonoBehaviour
{
    public Text countingText;
    public Sprite nearChris,toUnlock, backTo, toChris;
    /// <summary>
    /// Counts down so UpdateTime runs about once per second rather than every frame; Start calls it
    /// once so the text is filled at once.
    /// </summary>
    float refreshTimer = 1f;
	// Use this for initialization
    System.DateTime GetChristmasTime()
    { 
        // The value carries no time zone kind and is compared with DateTime.Now, so the countdown
        // follows the device clock and local time.
        System.DateTime c = new System.DateTime(2015,12,24,0,0,0);
        return c;
    }
	void Start ()
    {
        UpdateTime();
	}
	
	// Update is called once per frame
	void Update ()
    {
        refreshTimer -= Time.deltaTime;
        if (refreshTimer<0)
        {
            refreshTimer = 1f;
            UpdateTime();
        }
	}
    string GetChristmasState()
    {
      System.DateTime c=  GetChristmasTime();
      System.DateTime n = System.DateTime.Now;
        System.TimeSpan s =c - n;
        // The result is "inC" once the target moment is reached or passed, and "noC" in every
        // other case.
        if (s.TotalSeconds <= 0)
        { //time to enter christmas

            return "inC";
        }
        else if (s.TotalSeconds > 0)
        {
            return "noC";
        }
        return "noC";
    }
    void UpdateTime()
    {
        Sprite showS=nearChris;
        System.DateTime c = GetChristmasTime();
        System.DateTime n = System.DateTime.Now;
        System.TimeSpan s = c - n;
        string day = "d:";
        string hour = "h:";
        string minute = "m:";
        string sec = "s";
        // The saved flag takes priority over the clock. Once the gift was opened, the button shows
        // toChris or backTo depending on isChristmas, and in those branches the countdown text is
        // left as it was.
        int openedC = PlayerPrefs.GetInt("openedC", 0);
        if (openedC == 1 && !PersistentSingleton<RKLogicManager>.Instance.isChristmas)
        {
            showS = toChris;
        }
        else if (PersistentSingleton<RKLogicManager>.Instance.isChristmas == true)
        {
            showS = backTo;

        }
        else if (s.TotalSeconds <= 0)
        { //time to enter christmas

            showS = toUnlock;
            countingText.text = Lean.LeanLocalization.GetTranslationText("Open Christmas Gift!");
        }
        else
        {
            // Each field is zero-padded to two digits and leading zero fields are dropped. For
            // example, 1 day 3 h 5 m 9 s gives "01d:03h:05m:09s", and 45 m 7 s gives "45m:07s".
            // Three-digit day counts appear unpadded.
            string str = Lean.LeanLocalization.GetTranslationText("Christmas")+": \n" ;
            if (s.Days>0)
            {
                str += (s.Days <= 9 ? "0" + s.Days : s.Days + "") + day;
                str += (s.Hours <= 9 ? "0" + s.Hours : s.Hours + "") + hour;
                str += (s.Minutes <= 9 ? "0" + s.Minutes : s.Minutes + "") + minute;
                str += (s.Seconds <= 9 ? "0" + s.Seconds : s.Seconds + "") + sec;
            }
            else if (s.Hours > 0)
            {
                str += ( s.Hours <= 9 ? "0" + s.Hours : s.Hours + "") + hour;
                str += (s.Minutes <= 9 ? "0" + s.Minutes : s.Minutes + "") + minute;
                str += (s.Seconds <= 9 ? "0" + s.Seconds : s.Seconds + "") + sec;
            }
            else
            {

                str += (s.Minutes <= 9 ? "0" + s.Minutes : s.Minutes + "") + minute;
                str += (s.Seconds <= 9 ? "0" + s.Seconds : s.Seconds + "") + sec;
            }
            countingText.text = str;
        }
        // Needs a Button on the same object; the sprite chosen above is applied on every refresh.
        GetComponent<Button>().image.sprite = showS;
    }
    public void ButtonTapped()
    {
        // Branch order matters. "noC" wins even when openedC is 1, so the last branch only runs
        // once the target moment has passed and the gift was already opened.
        string state=GetChristmasState();
        int openedC=PlayerPrefs.GetInt("openedC", 0);
     
        if (state=="noC")
        {
            ROWindowsHelper.getInstance().PopConfirmWindow("",
                 Lean.LeanLocalization.GetTranslationText("Wait until Christmas to get a present!"), false, null, 50);
        }
        else if (state=="inC" && openedC==0)
        {
            // Toggles isChristmas rather than setting it, then saves the character selection and
            // the opened flag, so this branch runs at most once per saved profile.
            PersistentSingleton<RKLogicManager>.Instance.SetChristmas(!PersistentSingleton<RKLogicManager>.Instance.isChristmas);
            PlayerPrefs.SetInt(RKLogicManager.USER_SELECTED_CHARACTER_INDEX, 14);
            PlayerPrefs.SetInt("openedC", 1);
            RKUIManager.GetInstance().ShowChristmasGift();
            // The button hides itself after opening the gift, so UpdateTime stops running until
            // the object is re-enabled.
            transform.gameObject.SetActive(false);
        }
        else if (openedC == 1)
        {
            RKUIManager.GetInstance().SwitchToChristmasVersion();
        }
    }
}
