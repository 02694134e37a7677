/*
 * Drives the game's Unity UI. It builds the character shop strip, switches between the start,
 * pause, settings, end and gift layers through ROWindowsHelper, runs the countdown that hands
 * control to KTGameController, and routes purchases, rewards and missions to RKLogicManager and
 * KTStore. Most lasting state lives in PlayerPrefs under keys from RKLogicManager: coins, unlocked
 * and selected characters, and the no-ads and tutorial flags. Shop tint, button state and
 * purchases stay in step because each of them rereads those keys. Start builds the shop children
 * once, in index order, and later methods address them by child index. Scene changes fade to scene
 * 1, and directStart decides whether Start skips the title and begins play at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean;
using UnityEngine.UI;
using Prime31.TransitionKit;

public class RKUIManager : MonoBehaviour {
	public ROWindowsHelper windowsHelper;
	public Camera uiCamera;
	public Transform coinDollarIconTransform;
	public Sprite logoCN;
	public Transform getCoinsButton;
	public Transform weiboButton;
	public Transform aboutUsCloseButton;
	public Transform shopSingleCarContainer;
	public Sprite[] shopCarSprites;
	public Sprite shopCarUnknownSprite;
	public Transform noadsTransform;
	public Transform restoreTransform;
	public Transform noadsDoneTransform;

	public Text coin1Text;
	public Text coin2Text;
	public Text noadsText;
	public Text coin1PriceText;
	public Text coin2PriceText;
	public Text noadsPriceText;

	public Transform gameUIs;
	public Transform pauseLayer;
	public Transform startUIs;
	public Transform gameScorePage;
	public Transform shopLayer;
	public Transform aboutUsLayer;
	public Transform settingsHomeLayer;

	/// <summary>
	/// Set in Awake to the most recently awoken instance; GetInstance returns null before any Awake
	/// has run.
	/// </summary>
	static RKUIManager _instance;
	public Texture2D maskTransition;
	public Transform endPage;
	public Text hintWord;
	public Transform shopScrollContent;
	public Text shopCharTitle;
	public Button shopItemButton;
	public Button shopNextButton;
	public Button shopPreviousButton;
    public Transform shopSinglePrefab;
    public Transform fireworkPrefab;
    public Transform giftLayerPrefab;
    public Transform giftLayer;
	public Transform tapToStartText;
	public Transform homeMissionDesBar;
	public Transform shopMissionDesBar;
    public Font chineseFont;
	public GameObject androidShop;
	public Transform popItemInfo;
	public Text popItemInfo_Title;
	public Text popItemInfo_Info;
	public Text popItemInfo_Error;
	public Text popItemInfo_pricd_s;
	public Text popItemInfo_pricd_b;
	public Text specialCatInfo;
	public Transform aboutButton;
	public Transform moregameButton;
	public Text testMsg;

	Transform loading;
	bool isRestoring = false;
	/// <summary>
	/// Coin amount paid by RewardCoins after a completed video; the gift coroutines use their own
	/// local amounts instead.
	/// </summary>
	int coinsToReward = 10;
	static Action<bool> fh;
	static Action<bool> fi;


	public static RKUIManager GetInstance () {
		return _instance;
	}

	/// <summary>
	/// Static, so it outlives scene reloads: the recommend popup is shown only on the first Start
	/// of a run, then the flag is cleared.
	/// </summary>
	private static bool bShowRecommend = true;

	void Awake () {
		_instance = this;
	}

	/// <summary>
	/// Creates one shop child per charInfos entry, in index order, so child i is character i for
	/// every later GetChild lookup; a second call would append another full set after the first.
	/// </summary>
	public void InitializeCharacterInfos () {
		int charCount = RKLogicManager.GetInstance ().charInfos.Count;
		Vector2 pos = new Vector2 (700f, -37f);
		for (int i = 0; i < charCount; i++) {
			Transform ts = Instantiate (shopSinglePrefab);
			ts.SetParent (shopScrollContent);
			ts.localScale = Vector2.one;
			// Sprite names are zero-padded to two digits: i = 0 gives kitty_cat01, i = 8 gives
			// kitty_cat09, and i = 9 switches to kitty_cat10.
			if (i <= 8) {
				ts.GetComponent<tk2dSprite> ().SetSprite ("kitty_cat0" + (i + 1));
			} else {
				ts.GetComponent<tk2dSprite> ().SetSprite ("kitty_cat" + (i + 1));
			}
			// Children sit 333 units apart starting at x = 700; with three characters they land at
			// 700, 1033 and 1366.
			ts.GetComponent<RectTransform> ().anchoredPosition = pos;
			// Forces world z to -1 after anchoring, since the anchored position only sets x and y.
			ts.position = new Vector3 (ts.position.x, ts.position.y, -1);
			pos.x += 333;
		}
		// Content width is the next free x plus 1000, so three characters give 700 + 3 × 333 +
		// 1000 = 2699.
		shopScrollContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (pos.x + 1000, 594);
	}

	public void SwitchToChristmasVersion () {
		// Flips the Christmas flag, forces the selected character to index 14, refreshes music for
		// the new mode, then reloads through HomeButtonTapped so the scene is rebuilt under the
		// new flag.
		RKLogicManager.GetInstance ().SetChristmas (!RKLogicManager.GetInstance ().isChristmas);
		PlayerPrefs.SetInt (RKLogicManager.USER_SELECTED_CHARACTER_INDEX, 14);
		KTGameController.Instance.UpdateBGM ();
		HomeButtonTapped ();
	}

	public void UpdateAllShopCharacterInfos () {
		int charCount = shopScrollContent.childCount;
		for (int i = 0; i < charCount; i++) {
			Transform ck = shopScrollContent.GetChild (i);
			// Child index i is paired with unlock key suffix i, which holds only while children
			// keep the order InitializeCharacterInfos gave them; a missing key reads as 0 and
			// tints the child black.
			int unlocked = PlayerPrefs.GetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + i, 0);
			bool isUnlocked = false;
			if (unlocked == 1) {
				isUnlocked = true;
			}
			if (!isUnlocked) {
				ck.GetComponent<tk2dSprite> ().color = Color.black;
			} else {
				ck.GetComponent<tk2dSprite> ().color = Color.white;
			}
		}
	}

	//
	// SHOP & HOW TO PLAY
	//
	public void ShopButtonTapped () {
		// Shows the shop and re-tints characters from the saved unlock flags; the promotional pack
		// may pop over it, and a banner ad is shown that ShopCloseButtonTapped hides again.
		windowsHelper.ShowMenuAndLayBlackLayerNoAnimation (shopLayer, 45);
		UpdateAllShopCharacterInfos ();
		// androidShop is hidden here when the flag is off, and nothing in this class shows it
		// again.
		if (!ZSDKAndroidEvent.Instance.showAlvaraItem) {
			androidShop.SetActive (false);
		}
		ShowPacket_InShop();
		// Banner
		TorsaVo.ZSDK.ShowAd_Banner ();
	}

	public void HowToPlayTapped () {
		// Both tutorial flags are reset to 0; the popup body is the translation of the key
		// HOWTOPLAY rather than literal text.
		PlayerPrefs.SetInt (RKLogicManager.USER_SHOWN_TUT, 0);
		PlayerPrefs.SetInt ("TUT_SHOWN", 0);
		string text = "HOWTOPLAY";
		ROWindowsHelper.getInstance ().PopConfirmWindow (LeanLocalization.GetTranslationText ("HOW TO PLAY"), LeanLocalization.GetTranslationText (text), false, null, 50);
	}

	public void ShopCloseButtonTapped () {
		windowsHelper.DismissMenuAndLayBlackLayerNoAnimation (shopLayer, false);
		//         Banner
		TorsaVo.ZSDK.HideAd_Banner ();
	}

	//
	// SETTINGS
	//
	public void SettingButtonTapped () {
		// 在settting界面中显示 moregame 和 about
		if (PersistentSingleton<TorsaVo.ZSwitch>.Instance.GameMNO == "ChinaTelecom") {
			// The about and more-game buttons are turned on only for one carrier value, and
			// nothing here turns them off again.
			aboutButton.gameObject.SetActive (true);
			moregameButton.gameObject.SetActive (true);
		}
		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (settingsHomeLayer, 30, false, 0.7f);
	}

	public void SettingButtonCloseTapped () {
		windowsHelper.DismissMenuAndLayBlackLayerWithAnimation (settingsHomeLayer, false, false);
	}

	public void AboutUsButtonTapped () {
		// weiboButton visibility is recomputed on each open, so a language change shows up the
		// next time the panel opens.
		if (LeanLocalization.GetInstance ().CurrentLanguage == "Chinese") {
			weiboButton.gameObject.SetActive (true);
		} else {
			weiboButton.gameObject.SetActive (false);
		}
		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (aboutUsLayer, 30, false, 0.7f);
	}

	//
	// GAME PROCESS
	//
	public void ShowEndPage () {
		// Game UI is hidden by alpha only and stays active while the end layer animates in and its
		// start animation coroutine runs on this component.
		gameUIs.GetComponent<CanvasGroup> ().alpha = 0;
		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (endPage, 30, true, 0.3f);
		StartCoroutine (endPage.GetComponent<KTEndLayer> ().IEShowStartAnimation ());
	}

	public void AboutUsButtonCloseTapped () {
		windowsHelper.DismissMenuAndLayBlackLayerWithAnimation (aboutUsLayer, false, false);
	}

	public void PauseButtonTapped () {
		// timeScale 0 stops scaled time, so WaitForSeconds coroutines and scaled tweens stall
		// until PauseButtonCloseTapped restores 1.
		Time.timeScale = 0;
		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (pauseLayer, 30, true, 0.7f);
	}

	public void PauseButtonCloseTapped () {
		Time.timeScale = 1;
		windowsHelper.DismissMenuAndLayBlackLayerWithAnimation (pauseLayer, false, true);
	}

	public void GameCenterButtonButtonTapped () {
	}

	public void StartButtonTapped () {

        // Runs the intro countdown and shows a banner ad; Start also calls this directly when
        // directStart is set.
        StartCoroutine(IEStartAnimation());
        if (PlayerPrefs.GetInt(RKLogicManager.USER_NOADS_UNLOCKED, 0) != 1)
        {

        }
        TorsaVo.ZSDK.ShowAd_Banner ();
	}


	public IEnumerator IEStartAnimation () {
		KTGameController.Instance.GameStartSendHeroFaceFront ();

		CanvasGroup cvStart = startUIs.GetComponent<CanvasGroup> ();
		CanvasGroup cvGame = gameUIs.GetComponent<CanvasGroup> ();

		// The hero is held in its jumping state for the whole countdown and is released only after
		// IEStartGame has been started.
		KTGameController.Instance.hero.isJumping = true;

		tk2dSprite tx = tapToStartText.GetComponent<tk2dSprite> ();

		// Start sets kitty_ready when directStart is on; the text is then made transparent at
		// double scale so it can fade and shrink in for the ready step.
		if (tapToStartText.GetComponent<tk2dSprite> ().CurrentSprite.name == "kitty_ready") {
			tx.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			tx.transform.localScale = new Vector3 (2, 2, 1);
		}

		cvStart.interactable = false;
		cvStart.DOFade (0, 0.3f);
		// Start UI and logo fade out together over 0.3 s, and the next wait matches that before
		// the start UI is deactivated.
		transform.FindChild ("StartUIs/logoAnchor/logo").GetComponent<tk2dSprite> ().DOFade (0, 0.3f);

		yield return new WaitForSeconds (0.3f);

		cvGame.gameObject.SetActive (true);
		cvGame.alpha = 0;

		cvStart.gameObject.SetActive (false);

		yield return cvGame.DOFade (1, 0.3f).WaitForCompletion ();

		Vector3 tapToStartOriginalPos = tapToStartText.GetComponent<RectTransform> ().anchoredPosition;
		// tapLeftPos and toRightPos both copy the original anchored position, so every DOAnchorPos
		// below targets the spot the text already holds and acts as a 0.2 s timed wait while the
		// fade and scale run.
		Vector3 tapLeftPos = tapToStartOriginalPos;

		Vector3 toRightPos = tapToStartOriginalPos;
		// While the text still shows the tap-to-start sprite, it plays its own fade-out before
		// switching to kitty_ready; otherwise a 0.4 s wait stands in for that 0.2 s tween plus 0.2
		// s pause.
		if (tapToStartText.GetComponent<tk2dSprite> ().CurrentSprite.name != "kitty_ready") {

			tx.color = Color.white;
			tx.transform.localScale = Vector3.one;
			tx.DOFade (0, 0.2f);
			tx.transform.DOScale (2, 0.2f);
			yield return tapToStartText.GetComponent<RectTransform> ().DOAnchorPos (toRightPos, 0.2f).SetEase (Ease.InSine).WaitForCompletion ();
			yield return new WaitForSeconds (0.2f);

			tapToStartText.GetComponent<tk2dSprite> ().color = Color.white;
			tapToStartText.GetComponent<tk2dSprite> ().SetSprite ("kitty_ready");
			tapToStartText.GetComponent<RectTransform> ().anchoredPosition = tapLeftPos;

		} else {
			yield return new WaitForSeconds (0.4f);
		}
		tx.DOFade (1, 0.2f);
		tx.transform.DOScale (1, 0.2f);


		yield return tapToStartText.GetComponent<RectTransform> ().DOAnchorPos (tapToStartOriginalPos, 0.2f).SetEase (Ease.InSine).WaitForCompletion ();
		// The ready clip plays once the ready sprite has faded in; the go step below repeats the
		// same pattern with kitty_go and a second clip.
		KTGameController.Instance.PlayClip (KTGameController.Instance.clip_ready);

		yield return new WaitForSeconds (0.2f);
		tx.DOFade (0, 0.2f);
		tx.transform.DOScale (2, 0.2f);
		yield return tapToStartText.GetComponent<RectTransform> ().DOAnchorPos (toRightPos, 0.2f).SetEase (Ease.InSine).WaitForCompletion ();

		yield return new WaitForSeconds (0.2f);
		tx.DOFade (1, 0.2f);
		tx.transform.DOScale (1, 0.2f);

		tapToStartText.GetComponent<tk2dSprite> ().SetSprite ("kitty_go");
		tapToStartText.GetComponent<RectTransform> ().anchoredPosition = tapLeftPos;
		yield return tapToStartText.GetComponent<RectTransform> ().DOAnchorPos (tapToStartOriginalPos, 0.2f).SetEase (Ease.InSine).WaitForCompletion ();
		KTGameController.Instance.PlayClip (KTGameController.Instance.clip_ready1);

		yield return new WaitForSeconds (0.1f);

		tx.DOFade (0, 0.2f);
		tx.transform.DOScale (2, 0.2f);
		yield return tapToStartText.GetComponent<RectTransform> ().DOAnchorPos (toRightPos, 0.2f).SetEase (Ease.InSine).WaitForCompletion ();

		yield return new WaitForSeconds (0.3f);
		tapToStartText.gameObject.SetActive (false);
		// IEStartGame runs on this component, so it stops if this object is disabled or destroyed.
		StartCoroutine (KTGameController.Instance.IEStartGame ());
		KTGameController.Instance.hero.isJumping = false;
		// isInGame is set only after the whole intro, which takes 2.6 s of waits and tweens in
		// either branch.
		KTGameController.Instance.isInGame = true;
		yield return new WaitForSeconds (2);
		// hintWord fades out 2 s after play begins.
		hintWord.DOFade (0, 0.3f);
	}

	//
	// AlvaRaSDKAPI
	//
	public void ShareButtonTapped () {
		// Counts one toward mission -5 and checks it for unlock; unlike FacebookButtonTapped,
		// nothing is opened.
		PersistentSingleton<RKLogicManager>.Instance.AddMissionCount(-5, 1);
		PersistentSingleton<RKLogicManager>.Instance.CheckMissionTypeAndUnlock(-5);
	}

	public void FacebookButtonTapped () {
		Application.OpenURL("https://social.example/game-studio/");
		PersistentSingleton<RKLogicManager>.Instance.AddMissionCount(-5, 1);
		PersistentSingleton<RKLogicManager>.Instance.CheckMissionTypeAndUnlock(-5);
	}

	public void TwitterButtonTapped () {
		Application.OpenURL("https://social.example/game-studio/");
	}

	public void WeiboButtonTapped () {
		Application.OpenURL("https://social.example/game-studio/");
	}

	public void CallBackVideoCompleted () {
		// Pays the fixed coinsToReward, then counts one toward mission -6.
		RewardCoins ();
		PersistentSingleton<RKLogicManager>.Instance.AddMissionCount(-6, 1);
		PersistentSingleton<RKLogicManager>.Instance.CheckMissionTypeAndUnlock(-6);
	}

	public void CallBackVideoFailed () {
		// Shows only a localized notice; an incomplete video gives no coins and no mission
		// progress.
		ROWindowsHelper.getInstance ().PopConfirmWindow (string.Empty, LeanLocalization.GetTranslationText ("Video not viewed complete."), false, null, 50);
	}

	public void GetCoinsButtonTapped () {
		// SetRelative moves the banner 1400 units left of wherever it is, so each tap shifts it
		// further.
		endPage.GetComponent<KTEndLayer> ().freeCoinBanner.DOLocalMoveX (-1400, 0.4f).SetRelative ();
	}

	public void RewardCoins () {
		RKLogicManager.GetInstance ().ChangeUserCoins (coinsToReward);
		// Concat with an empty string turns the amount into text, e.g. 10 becomes "10", which
		// fills {0} in the translated message.
		string text = string.Concat (coinsToReward, string.Empty);
		ROWindowsHelper.getInstance ().PopConfirmWindow (LeanLocalization.GetTranslationText ("CONGRATS!"), string.Format (LeanLocalization.GetTranslationText ("WOW! You get {0} coins!"), text), false, null, 50);
	}

	public void RateButtonTapped () {
		UniRate.Instance.OpenRatePage();
	}

	public void HomeButtonTapped () {
		// directStart false makes the reloaded scene's Start show the title UI; timeScale is reset
		// because it is global and would stay 0 when leaving from pause.
		RKLogicManager.GetInstance ().directStart = false;
		Time.timeScale = 1.0f;
		FadeTransition fadeTransition = new FadeTransition () {
			duration = 0.3f,
				nextScene = 1
		};
		TransitionKit.instance.transitionWithDelegate (fadeTransition);
		//         Banner
		TorsaVo.ZSDK.HideAd_Banner ();
	}

	public void ReplayButtonTapped () {
		Time.timeScale = 1.0f;
		// Same 0.3 s fade to scene 1 as HomeButtonTapped, but directStart is set so Start goes
		// straight into the countdown.
		RKLogicManager.GetInstance ().directStart = true;
		FadeTransition fadeTransition = new FadeTransition () {
			duration = 0.3f,
				nextScene = 1
		};
		TransitionKit.instance.transitionWithDelegate (fadeTransition);
	}

	public void UpdateBuyOthersPrices () {
	}

	public void BuyNoadsTapped () {
		isRestoring = false;
		// Clears isRestoring, which RestoreButtonTapped sets, and keeps the popped loading window
		// in the loading field.
		loading = ROWindowsHelper.getInstance ().PopLoadingWindow (string.Empty);
	}

	public void RestoreButtonTapped () {
		isRestoring = true;
	}

	public void UpdateNoadsState () {
		// Skipped when noadsDoneTransform is unassigned; otherwise the saved no-ads flag shows
		// either the done marker or the buy and restore pair, never both.
		if (noadsDoneTransform) {
			if (PlayerPrefs.GetInt (RKLogicManager.USER_NOADS_UNLOCKED, 0) == 1) {
				noadsDoneTransform.gameObject.SetActive (true);
				noadsTransform.gameObject.SetActive (false);
				restoreTransform.gameObject.SetActive (false);
			} else {
				noadsDoneTransform.gameObject.SetActive (false);
				noadsTransform.gameObject.SetActive (true);
				restoreTransform.gameObject.SetActive (true);
			}
		}
	}

	void Start () {
		if (RKLogicManager.language == "Chinese") {
			tapToStartText.GetComponent<tk2dSprite> ().SetSprite ("kitty_taptoplay_cn");
			transform.FindChild ("StartUIs/logoAnchor/logo").GetComponent<tk2dSprite> ().SetSprite ("kitty_logo_cn");
		}
		// Shop children must exist before the unlock tint is applied to them.
		InitializeCharacterInfos ();
		UpdateAllShopCharacterInfos ();
		StartCoroutine (LayoutUIs ());

		UpdateNoadsState ();
		// directStart comes from ReplayButtonTapped; the title UI is hidden and the ready sprite
		// set, so IEStartAnimation skips its tap-to-start exit step.
		if (PersistentSingleton<RKLogicManager>.Instance.directStart) {
			startUIs.GetComponent<CanvasGroup> ().alpha = 0;
			tapToStartText.GetComponent<tk2dSprite> ().SetSprite ("kitty_ready");

			StartButtonTapped ();
		}

		// Mission text is filled one frame later, at end of frame, through IEUpdateMission.
		StartCoroutine (IEUpdateMission ());

		if (bShowRecommend == true)
        {
			TorsaVo.ZSDK.ShowRecommend();
			bShowRecommend = false;
		}
	}
    
	public IEnumerator IEUpdateMission () {
		          yield return new WaitForEndOfFrame ();

		UpdateBuyOthersPrices ();
		UpdateMission ();
	}

	public void UpdateMission () {
		// A mission is offered only when attemptShowAdTimes - 1 is a multiple of 8: 1, 9 and 17
		// qualify while 2 does not; C# % keeps the sign, so 0 gives -1 and also fails.
		if ((RKLogicManager.GetInstance().attemptShowAdTimes - 1) % 8 == 0) {
			List<int> availableMissions = new List<int>();
			// Candidate mission ids are -7, -6 and -5; finished ones are dropped and one of the
			// rest is picked with equal odds.
			for (int i = -7; i < -4; i++) {
				if (!RKLogicManager.GetInstance().IfMissionDone(i)) {
					availableMissions.Add(i);
				}
			}
			if (availableMissions.Count > 0) {
				int mission = availableMissions[UnityEngine.Random.Range(0, availableMissions.Count)];
				// The bar gets its text at once and slides away after 1.5 s in ScrollMissionOut;
				// when no mission remains, or off-cycle, it is hidden instead.
				StartCoroutine(ScrollMissionOut());
				homeMissionDesBar.GetComponentInChildren<Text>().text = LeanLocalization.GetTranslationText("Mission:") + RKLogicManager.GetInstance().GetMissionDes(mission);
			} else {
				homeMissionDesBar.gameObject.SetActive(false);
			}
		} else {
			homeMissionDesBar.gameObject.SetActive(false);
		}
	}

	public IEnumerator ScrollMissionOut () {
		yield return new WaitForSeconds (1.5f);
		// Unlike the free-coin banner, this is an absolute move to local x = -1400.
		yield return homeMissionDesBar.DOLocalMoveX (-1400, 0.4f);
	}

	public IEnumerator LayoutUIs () {
		yield return new WaitForSeconds (0.1f);
	}

	void Update () {}

	public void BuyButtonTapped () {
		// Acts on the scroll's tarIndex: it selects an unlocked character, refuses a mission-only
		// one, opens a pack for a pack-sold one, and otherwise pays in coins.
		ScrollRectSnap scrollRect = shopScrollContent.parent.GetComponent<ScrollRectSnap> ();
		bool unlocked = false;

		if (PlayerPrefs.GetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + scrollRect.tarIndex, 0) == 1)
			unlocked = true;

		int cost = RKLogicManager.GetInstance ().charInfos [scrollRect.tarIndex]._cost;
		int userCoins = PlayerPrefs.GetInt (RKLogicManager.USER_COINS, 0);

		if (unlocked) {
			PlayerPrefs.SetInt (RKLogicManager.USER_SELECTED_CHARACTER_INDEX, scrollRect.tarIndex);
			UpdateButtons ();
		}
		else {
			// A negative cost marks a mission-unlock character; this branch returns before the
			// CatSelectChanged notification at the end.
			if (cost < 0) {
				ROWindowsHelper.getInstance ().PopConfirmWindow (string.Empty, LeanLocalization.GetTranslationText ("Finish the mission to unlock it."), false, (bool s) => {}, 50);
				return;
			}
			// _toBuyWay is shifted down by one to get a store item id, so 1 opens item 0.
			if(RKLogicManager.GetInstance().charInfos[scrollRect.tarIndex]._toBuyWay != 0) {
				// show packet
				PopItemInfo(RKLogicManager.GetInstance().charInfos[scrollRect.tarIndex]._toBuyWay - 1);
			}else if(userCoins >= cost) {
				// Example: 150 coins with cost 100 leave 50. The coin, selection and unlock keys
				// are all written before coinsChanged is posted.
				PlayerPrefs.SetInt (RKLogicManager.USER_COINS, userCoins - cost);
				PlayerPrefs.SetInt (RKLogicManager.USER_SELECTED_CHARACTER_INDEX, scrollRect.tarIndex);
				PlayerPrefs.SetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + scrollRect.tarIndex, 1);
				NotificationCenter.DefaultCenter.PostNotification (this, "coinsChanged");
				// Fades this child from its locked black tint to white at once, without waiting
				// for the next UpdateAllShopCharacterInfos.
				shopScrollContent.GetChild (scrollRect.tarIndex).GetComponent<tk2dSprite> ().DOColor (new Color (1, 1, 1, 1), 0.3f);

				// play clips
				KTGameController.Instance.PlayClip (KTGameController.Instance.clip_unlockCat);

				UpdateButtons ();
				// Firework
				Transform fire = Instantiate (fireworkPrefab);
				fire.parent = transform;
				fire.localPosition = new Vector3 (11f, 279f, 0f);
				// The DOTween sequence serves as a 1 s timer that destroys the firework instance.
				Sequence f = DOTween.Sequence ();
				f.AppendInterval (1f);
				f.AppendCallback (() => {
					Destroy(fire.gameObject);
				});
			}else{
				// show not enough info with pack1
				ShowPacket_NoEnoughCoin();
			}
		}
		// Posted for every outcome except the negative-cost return, including a failed coin check.
		NotificationCenter.DefaultCenter.PostNotification (this, "CatSelectChanged");
	}

	/// <summary>
	/// The index argument is ignored; UpdateButtons rereads tarIndex from the ScrollRectSnap.
	/// </summary>
	public void REC_ScrollRectChangeToIndex (int index) {
		UpdateButtons ();
	}

	public void NextButtonTapped () {
		shopScrollContent.parent.GetComponent<ScrollRectSnap> ().MoveNext ();
		UpdateButtons ();
	}

	public void PreviousButtonTapped () {
		shopScrollContent.parent.GetComponent<ScrollRectSnap> ().MovePrevious ();
		UpdateButtons ();
	}

	public void UpdateButtons () {
		// Rebuilds the shop buy button from tarIndex in three states: the selected character, an
		// unlocked one, or a locked one that shows either a buy sprite or its coin cost.
		ScrollRectSnap scrollRect = shopScrollContent.parent.GetComponent<ScrollRectSnap> ();
		tk2dSprite buyIcon = shopItemButton.transform.GetChild (0).GetComponentInChildren<tk2dSprite> ();
		tk2dTextMesh buyCost = shopItemButton.transform.GetChild (1).GetComponentInChildren<tk2dTextMesh> ();
		var shbLock = shopItemButton.transform.FindChild ("lock").GetComponent<tk2dSprite> ();
		shbLock.SetSprite (RKLogicManager.language == "Chinese" ? "kitty_locked_cn" : "kitty_locked_en");

		shopCharTitle.text = LeanLocalization.GetTranslationText (RKLogicManager.GetInstance ().charInfos [scrollRect.tarIndex]._name);

		// Previous is hidden at index 0 and next at the last charInfos index, so with a single
		// character both are hidden.
		if (scrollRect.tarIndex == 0) {
			shopPreviousButton.gameObject.SetActive (false);
		} else
			shopPreviousButton.gameObject.SetActive (true);
		if (scrollRect.tarIndex == RKLogicManager.GetInstance ().charInfos.Count - 1) {
			shopNextButton.gameObject.SetActive (false);
		} else
			shopNextButton.gameObject.SetActive (true);

		int catids = scrollRect.tarIndex;
		// Indexes 16, 17 and 18 show specialCatInfo.
		if (catids == 18 || catids == 17 || catids == 16)
			specialCatInfo.gameObject.SetActive (true);
		else
			specialCatInfo.gameObject.SetActive (false);

		// 已解锁 或是第一只猫都未解锁
		bool unlocked = false;
		// Index 0 counts as unlocked even without a saved flag, unlike in BuyButtonTapped.
		if (PlayerPrefs.GetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + scrollRect.tarIndex, 0) == 1 || scrollRect.tarIndex == 0)
			unlocked = true;

		shbLock.gameObject.SetActive (false);
		shopItemButton.transform.FindChild ("img").gameObject.SetActive (true);

		// Selection is checked first, so the selected character shows the non-interactable
		// selected state whether or not it is flagged unlocked; a missing saved index reads as 0.
		if (scrollRect.tarIndex == PlayerPrefs.GetInt (RKLogicManager.USER_SELECTED_CHARACTER_INDEX, 0)) {
			buyCost.color = Color.clear;
			buyIcon.color = Color.white;
			buyIcon.transform.parent.GetComponent<Image> ().color = new Color (0.95686275f, 0.3529412f, 0.3529412f);
			buyIcon.transform.parent.GetComponent<Button> ().interactable = false;
			buyIcon.SetSprite (RKLogicManager.language == "Chinese" ? "kitty_selected_cn" : "kitty_selected_en");
			buyIcon.transform.parent.GetComponent<ROButtonPressTextHelper> ().MoveTextToPressed ();
			shopItemButton.transform.FindChild ("img").gameObject.SetActive (false);
			shopMissionDesBar.gameObject.SetActive (false);
		} else if (unlocked) {
			buyCost.color = Color.clear;
			buyIcon.color = Color.white;
			buyIcon.transform.parent.GetComponent<Image> ().color = Color.white;
			buyIcon.transform.parent.GetComponent<Button> ().interactable = true;
			buyIcon.transform.parent.GetComponent<ROButtonPressTextHelper> ().MoveTextToNotPressed ();
			buyIcon.SetSprite (RKLogicManager.language == "Chinese" ? "kitty_select_cn" : "kitty_select_en");
			shopItemButton.transform.FindChild ("img").gameObject.SetActive (false);
			shopMissionDesBar.gameObject.SetActive (false);
		} else {
			buyCost.color = Color.white;
			buyIcon.color = Color.clear;
			buyIcon.transform.parent.GetComponent<ROButtonPressTextHelper> ().MoveTextToNotPressed ();
			buyIcon.transform.parent.GetComponent<Image> ().color = Color.white;
			buyIcon.transform.parent.GetComponent<Button> ().interactable = true;
			// Pack-sold locked characters show the zres_buy sprite instead of a price; other
			// locked ones keep img visible and print _cost as text.
			if (RKLogicManager.GetInstance().charInfos[scrollRect.tarIndex]._toBuyWay > 0 ) {
				buyCost.color = Color.clear;
				buyIcon.color = Color.white;
				buyIcon.transform.parent.GetComponent<Image> ().color = Color.white;
				buyIcon.transform.parent.GetComponent<Button> ().interactable = true;
				buyIcon.transform.parent.GetComponent<ROButtonPressTextHelper> ().MoveTextToNotPressed ();
				buyIcon.SetSprite ("zres_buy");
				shopItemButton.transform.FindChild ("img").gameObject.SetActive (false);
				shopMissionDesBar.gameObject.SetActive (false);
			} else {
				buyCost.text = RKLogicManager.GetInstance().charInfos[scrollRect.tarIndex]._cost + string.Empty;
				shopMissionDesBar.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Replaces any existing gift layer and shows a full-screen ad through the native bridge unless
	/// no-ads is unlocked. It then instantiates a fresh layer and runs IEShowGift on it.
	/// </summary>
	public void ShowGift () {
		if (giftLayer) {
			Destroy (giftLayer.gameObject);
		}
		if (PlayerPrefs.GetInt (RKLogicManager.USER_NOADS_UNLOCKED, 0) != 1) {
			RONativeBridge.Instance.CallFromUnity ("ShowFullAd", string.Empty);
		}

		Transform g = Instantiate (giftLayerPrefab);
		g.SetParent (transform);
		g.gameObject.SetActive (true);
		// Zero anchored position and zero sizeDelta, with world z 0, place the instance on its
		// parent; giftLayer is assigned before the coroutine reads it.
		g.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0f, 0f, 0f);
		RectTransform thumbRect = g.GetComponent<RectTransform> ();
		thumbRect.sizeDelta = new Vector2 (0f, 0f);
		g.SetPositionZ (0f);
		giftLayer = g;

		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (giftLayer, 34, false, 0.7f);
		StartCoroutine (IEShowGift ());
	}

	public IEnumerator IEShowGift () {
		bool showCat = false;
		// This local amount, not the coinsToReward field, is what gets paid. Integer Random.Range
		// excludes 3, so results 0, 1 and 2 map to 5, 10 and 20 coins with equal odds.
		int coinsToReward = 20;
		int randNum = UnityEngine.Random.Range (0, 3);
		if (randNum == 0) {
			coinsToReward = 5;
		} else if (randNum == 1) {
			coinsToReward = 10;
		} else if (randNum == 2) {
			coinsToReward = 20;
		}
		Transform gift = giftLayer.FindChild ("GameObject/gift");
		Transform fireWork = giftLayer.FindChild ("GameObject/firework");

		// A relative jump to a zero offset bounces the gift in place, looping until the DOKill
		// below.
		gift.DOLocalJump (new Vector3 (0f, 0f, 0f), 1, 1, 0.3f).SetRelative ().SetLoops (-1);
		bool open = false;
		int i = 0;
		while (!open) {
			// The gift opens on a click, or by itself once i reaches 100, after 100 end-of-frame
			// waits.
			if (Input.GetMouseButtonDown (0) || i == 100) {
				open = true;
			}
			i++;
			yield return new WaitForEndOfFrame();
		}
		gift.DORestart (false);
		gift.DOKill (false);
		Transform banner = giftLayer.FindChild ("banner");
		if (!showCat) {
			// The banner text is set now, but the banner stays hidden until it slides in from x =
			// -1400 later.
			banner.FindChild ("Text").GetComponent<Text> ().text = coinsToReward + " " + LeanLocalization.GetTranslationText ("COINS");
		}
		
		Transform giftHead = giftLayer.FindChild ("GameObject/gift/head");
		giftHead.DOLocalMoveY (2f, 0.5f).SetRelative ();
		yield return new WaitForSeconds (0.3f);
		KTGameController.Instance.PlayClip (KTGameController.Instance.clip_openGift);
		Transform cat = giftLayer.FindChild ("GameObject/cat");

		if (showCat) {
			// Collects every index without an unlock flag, shuffles, and unlocks and selects the
			// first; if all are unlocked it falls back to the coin reward.
			List<int> locks = new List<int> ();
			for (int i3 = 0; i3 < RKLogicManager.GetInstance ().charInfos.Count; i3++) {
				ROCharacterInfo info = RKLogicManager.GetInstance ().charInfos [i3];
				if (PlayerPrefs.GetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + i3, 0) != 1) {
					locks.Add (i3);
				}
			}
			if (locks.Count > 0) {
				locks = locks.Shuffle ();
				int catIndex = locks [0];
				if (catIndex < 9) {
					cat.GetComponent<tk2dSprite> ().SetSprite ("kitty_cat0" + (catIndex + 1));
				} else {
					cat.GetComponent<tk2dSprite> ().SetSprite ("kitty_cat" + (catIndex + 1));
				}
				banner.FindChild ("Text").GetComponent<Text> ().text = LeanLocalization.GetTranslationText (RKLogicManager.GetInstance ().charInfos [catIndex]._name);
				PlayerPrefs.SetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + catIndex, 1);
				PlayerPrefs.SetInt (RKLogicManager.USER_SELECTED_CHARACTER_INDEX, catIndex);
				NotificationCenter.DefaultCenter.PostNotification (this, "CatSelectChanged");
			} else {
				showCat = false;
			}
		}

		if (!showCat) {
			// Coins are credited here, before the reveal animation; the cat sprite is made clear
			// and its coin child shown in its place.
			RKLogicManager.GetInstance ().ChangeUserCoins (coinsToReward);
			cat.GetComponent<tk2dSprite> ().color = Color.clear;
			giftLayer.FindChild ("GameObject/cat/coin").gameObject.SetActive (true);
		}

		cat.gameObject.SetActive (true);
		cat.localScale = new Vector3 (0, 0, 0);
		fireWork.gameObject.SetActive (true);
		cat.DOScale (1, 0.5f).SetEase (Ease.OutBack);
		yield return new WaitForSeconds (1);
		banner.gameObject.SetActive (true);
		RectTransform rb = banner.GetComponent<RectTransform> ();
		rb.anchoredPosition = new Vector2 (-1400f, rb.anchoredPosition.y);
		rb.DOAnchorPos (new Vector2 (0f, rb.anchoredPosition.y), 0.5f);

		yield return new WaitForSeconds (2);
		Transform close = giftLayer.FindChild ("close");
		close.gameObject.SetActive (true);
		close.localScale = Vector3.zero;
		close.DOScale (1f, 0.3f).SetEase (Ease.OutBack);
		// The close button appears 3 s after opening, and GiftCloseButtonTapped is added as a
		// listener on this fresh instance.
		close.GetComponent<Button> ().onClick.AddListener (GiftCloseButtonTapped);
	}

	/// <summary>
	/// Same layer setup as ShowGift but without the ad, followed by IEShowChristmasGift.
	/// </summary>
	public void ShowChristmasGift () {
		if (giftLayer) {
			Destroy (giftLayer.gameObject);
		}

		Transform g = Instantiate (giftLayerPrefab);
		g.SetParent (transform);
		g.gameObject.SetActive (true);
		g.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0f, 0f, 0f);
		RectTransform thumbRect = g.GetComponent<RectTransform> ();
		thumbRect.sizeDelta = new Vector2 (0f, 0f);
		g.SetPositionZ (0f);
		giftLayer = g;

		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (giftLayer, 34, false, 0.7f);
		StartCoroutine (IEShowChristmasGift ());
	}

	public IEnumerator IEShowChristmasGift () {
		int coinsToReward = 20;
		Transform gift = giftLayer.FindChild ("GameObject/gift");
		Transform fireWork = giftLayer.FindChild ("GameObject/firework");

		gift.DOLocalJump (new Vector3 (0f, 0f, 0f), 1, 1, 0.3f).SetRelative ().SetLoops (-1);
		bool open = false;
		int i = 0;
		while (!open) {
			if (Input.GetMouseButtonDown (0) || i == 100) {
				open = true;
			}
			i++;
			yield return new WaitForEndOfFrame();
		}
		gift.DORestart (false);
		gift.DOKill (false);
		Transform banner = giftLayer.FindChild ("banner");
		banner.FindChild ("Text").GetComponent<Text> ().text =  LeanLocalization.GetTranslationText ("Christmas Gift!");

		Transform giftHead = giftLayer.FindChild ("GameObject/gift/head");
		giftHead.DOLocalMoveY (2f, 0.5f).SetRelative ();
		yield return new WaitForSeconds (0.3f);
		KTGameController.Instance.PlayClip (KTGameController.Instance.clip_openGift);
		Transform cat = giftLayer.FindChild ("GameObject/cat");

		// Shows a fixed Christmas sprite; this coroutine grants no coins and no unlock.
		cat.GetComponent<tk2dSprite> ().SetSprite ("kitty_christmas_02");

		cat.gameObject.SetActive (true);
		cat.localScale = new Vector3 (0, 0, 0);
		fireWork.gameObject.SetActive (true);
		cat.DOScale (1, 0.5f).SetEase (Ease.OutBack);
		yield return new WaitForSeconds (1);
		banner.gameObject.SetActive (true);
		RectTransform rb = banner.GetComponent<RectTransform> ();
		rb.anchoredPosition = new Vector2 (-1400f, rb.anchoredPosition.y);
		rb.DOAnchorPos (new Vector2 (0f, rb.anchoredPosition.y), 0.5f);

		yield return new WaitForSeconds (2);
		Transform close = giftLayer.FindChild ("close");
		close.gameObject.SetActive (true);
		close.localScale = Vector3.zero;
		close.DOScale (1f, 0.3f).SetEase (Ease.OutBack);
		// Sets isChristmas directly rather than through SetChristmas, updates the music, and makes
		// close reload the home scene instead of dismissing the layer.
		RKLogicManager.GetInstance ().isChristmas = true;
		KTGameController.Instance.UpdateBGM ();
		close.GetComponent<Button> ().onClick.AddListener (HomeButtonTapped);
	}

	public void GiftCloseButtonTapped () {
		// Destruction waits 0.8 s, so the layer still exists while the animated dismiss runs.
		windowsHelper.DismissMenuAndLayBlackLayerWithAnimation (giftLayer, false, false);
		Destroy (giftLayer.gameObject, 0.8f);
	}

	public void GetFreeCoinsTapped () {
	}

	public void BuyItemButtonDown (int id) {
		// An owned pack gets a fixed Chinese notice instead of the item popup.
		if (KTStore.Instance.isHaveAllCats (id)) {
			// have
			 ROWindowsHelper.getInstance ().PopConfirmWindow ("提示", "您已拥有该礼包！", false, delegate (bool s) {}, 50);
		} else
			PopItemInfo (id);
	}

	public void ConfimBuyItemButton () {
		KTStore.Instance.BuyItem ();
	}

	public void PopItemInfo (int id) {
		// Does nothing unless showAlvaraItem is on; BuyButtonTapped and every pack prompt route
		// through this gate.
		if (!ZSDKAndroidEvent.Instance.showAlvaraItem) {
			return;
		}

		bool isChinaMobile = PersistentSingleton<TorsaVo.ZSwitch>.Instance.GameMNO.Equals ("ChinaMobile");
		// The id is stored on KTStore before the popup opens; ConfimBuyItemButton calls BuyItem
		// with no argument.
		KTStore.Instance.buyItemId = id;

		// itemList columns used here are 1 for the title, 4 for the description, and 2 and 3
		// joined for the price. The price goes to one of two labels, depending on whether the
		// carrier value matches.
		popItemInfo_Title.text = KTStore.itemList[id, 1];
		popItemInfo_Info.text = KTStore.itemList[id, 4];
		popItemInfo_pricd_s.text = KTStore.itemList[id, 2] + KTStore.itemList[id, 3];
		popItemInfo_pricd_b.text = KTStore.itemList[id, 2] + KTStore.itemList[id, 3];
		popItemInfo_pricd_s.gameObject.SetActive (!isChinaMobile);
		popItemInfo_pricd_b.gameObject.SetActive (isChinaMobile);
		popItemInfo_Error.text = KTStore.Instance.ErrorMsg ();

		windowsHelper.ShowMenuAndLayBlackLayerWithAnimation (popItemInfo, 50, false, 0.7f);
	}

	public void ClosePopItemInfo () {
		windowsHelper.DismissMenuAndLayBlackLayerWithAnimation (popItemInfo, false, false);
		// RestoreItem runs after every close of the popup.
		KTStore.Instance.RestoreItem ();
	}

	public void updateCatsState () {
		// Loops a fixed 19 children regardless of charInfos.Count and only brightens unlocked
		// ones; locked children keep their current tint.
		for (int i = 0; i < 19; i++) {
			int unlocked = PlayerPrefs.GetInt (RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + i);
			if (unlocked == 0) {
				continue;
			}
			shopScrollContent.GetChild (i).GetComponent<tk2dSprite> ().DOColor (new Color (1, 1, 1, 1), 0.3f);
		}
		UpdateButtons ();
	}

	public void ShowPacket_InGame () {
		if (!ZSDKAndroidEvent.Instance.showPop) {
			return;
		}
		string str = "z_failed_count";
		// z_failed_count persists across sessions and rises by one per call; nothing is counted
		// while showPop is off.
		int c = PlayerPrefs.GetInt (str, 0);
		c ++;
		// On the 7th counted call, with pack 4 still unowned, a pack is offered and the counter
		// resets; otherwise the count is saved and keeps rising.
		if (c >= 7 && !KTStore.Instance.isHaveAllCats(4)) {
			int[] pIds = {4, 5, 6, 7};
			int ind = UnityEngine.Random.Range (0, pIds.Length);
			// Starts from a random pack among 4 to 7 and steps forward with wrap-around to an
			// unowned one: starting at 6 with 6 and 7 owned lands on 4. Pack 4 is unowned here, so
			// the search ends on an unowned pack.
			for(int i=0; i<pIds.Length;i++){
				if(!KTStore.Instance.isHaveAllCats(pIds[ind])){
					break;
				}else{
					ind = (ind + 1) % pIds.Length;
				}
			}
			PopItemInfo(pIds[ind]);
			c = 0;
		}
		PlayerPrefs.SetInt (str, c);
	}

	public void ShowPacket_InShop () {
		if (!ZSDKAndroidEvent.Instance.showPop) {
			return;
		}
		if (KTStore.Instance.isHaveAllCats (4)) {
			return;
		}
		// Integer Range(0, 2) yields 0 or 1, so pack 4 pops on about half of shop openings while
		// it is unowned.
		int r = UnityEngine.Random.Range(0, 2);
		if(r != 0){
			PopItemInfo(4);
		}
	}

	/// <summary>
	/// Maps a character index to a pack id: 1 gives 0, 2 to 6 give 5, 7 to 13 give 6, 16 to 18 give
	/// 7, and every other index, including 0, 14, 15 and above 18, gives 4.
	/// </summary>
	private int getCatPacketID (int catId) {
		if (catId == 1)
			return 0;
		if (catId > 1 && catId < 7)
			return 5;
		if (catId > 6 && catId < 14)
			return 6;
		if (catId > 15 && catId < 19)
			return 7;
		return 4;
	}

	public void ShowPacket_NoEnoughCoin () {
		// The pack choice runs in the confirm callback: a coin flip between item 2 and the pack
		// for the character currently targeted in the shop.
		ROWindowsHelper.getInstance ().PopConfirmWindow (string.Empty, LeanLocalization.GetTranslationText ("COINS_NOT_ENOUGH"), false, (bool s) => {
			int r = UnityEngine.Random.Range(0, 2);
			if(r == 0){
				PopItemInfo(2);
			}else{
				ScrollRectSnap scrollRect = shopScrollContent.parent.GetComponent<ScrollRectSnap> ();
				PopItemInfo(getCatPacketID(scrollRect.tarIndex));
			}
		}, 50);
	}

	public void AboutButtonTapped () {
		// Fixed Chinese title and body shown through PopAboutWindow.
		string title = "关于";
		string content = "\r游戏名称：弹弹猫\r\n应用类型：益智游戏\r\n公司名称：示例游戏科技有限公司\r\n客服电话：4000000000\r\n版本号：1.0.0\r\n免责声明：\r本游戏版权归示例游戏科技有限公司所有，游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场，炫彩互动（中国电信）对此不承担任何法律责任。";

		windowsHelper.PopAboutWindow (title, content, false, null);
	}

	public void MoreGameButtonTapped () {
		TorsaVo.ZSDK.ShowMoreGame ();
	}

}
