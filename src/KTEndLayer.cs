/*
 * Drives the end-of-round screen. IEShowStartAnimation fills in the score and best score, then
 * slides the buttons and banners into view in a timed sequence. The helper methods shift or tween
 * a RectTransform's anchoredPosition by an offset. The coroutine first pushes elements away by a
 * fixed offset and later tweens them back by the same amount, so each lands where the layout
 * placed it. It updates the saved best score as a side effect.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class KTEndLayer : MonoBehaviour
{
	public Transform coinsBg  ;
	public Transform homeButton ;
	public Transform replayButton;
	public Transform shareButton ;
	public Transform rankButton ;
    public Transform freeCoinBanner;
    public Transform getNewCatsBanner;
    public Transform nextGiftBanner, nextGiftBannerDone;
    public Transform scoreBanner;
    public static int showFreeTimes = 0;

	// Use this for initialization
	void  Start()
    {
	    
	}
	
	// Update is called once per frame
	void  Update()
    {
	    
	}
    /// <summary>
    /// Uses DOTween's From(), so the element jumps to its current position plus rel and eases back.
    /// For example, coinsBg with (0, 200) starts 200 units above its spot and drops into place over
    /// dur.
    /// </summary>
    public void AnimateRectTransformAnchorPosFromRelativePosition(Transform tf, Vector2 rel, float dur, Ease easeType= Ease.OutBack)
    {  
		tf.GetComponent<RectTransform>().DOAnchorPos(new Vector2(tf.GetComponent<RectTransform>().anchoredPosition.x+rel.x,tf.GetComponent<RectTransform>().anchoredPosition.y+rel.y), dur, false).From().SetEase(easeType);
    }
    /// <summary>
    /// Eases from the current position to current plus rel. The target is read when called, so a
    /// prior offset must already be applied for the element to return home.
    /// </summary>
    public void AnimateRectTransformAnchorPosToRelativePosition(Transform tf, Vector2 rel, float dur, Ease easeType = Ease.OutBack)
    {
        tf.GetComponent<RectTransform>().DOAnchorPos(new Vector2(tf.GetComponent<RectTransform>().anchoredPosition.x + rel.x, tf.GetComponent<RectTransform>().anchoredPosition.y + rel.y), dur).SetEase(easeType);
    }

    /// <summary>
    /// Does nothing when the object has no RectTransform, as do the next two helpers.
    /// </summary>
    public void MoveToAnchorPosition(Transform tf, Vector2 pos)
    {
        if(tf.GetComponent<RectTransform>())
            tf.GetComponent<RectTransform>().anchoredPosition=(pos);
    }
    public void MoveByAnchorPosition (Transform tf, Vector2 pos)
    {
        if (tf.GetComponent<RectTransform>())
        {
            Vector2 tt = tf.GetComponent<RectTransform>().anchoredPosition;
            tt.x += pos.x;
            tt.y += pos.y;
            tf.GetComponent<RectTransform>().anchoredPosition = tt;
        }
    }
    /// <summary>
    /// Computes the shifted position without applying it, and returns Vector2.zero when there is no
    /// RectTransform.
    /// </summary>
    public Vector2 GetMoveByAnchorPosition(Transform tf, Vector2 pos)
    {
        if (tf.GetComponent<RectTransform>())
        {

            Vector2 tt = tf.GetComponent<RectTransform>().anchoredPosition;
            tt.x += pos.x;
            tt.y += pos.y;
            return tt;
        }
        return Vector2.zero;
    }
    public void NewCharacterButtonTapped()
    {
        RKUIManager.GetInstance().ShopButtonTapped();
        // Slides the banner 1400 units left relative to its local position, moving it out of view
        // once the shop opens.
        getNewCatsBanner.DOLocalMoveX(-1400f, 0.4f, false).SetRelative(); 
    }
    /// <summary>
    /// A coroutine that must be started with StartCoroutine. After a 0.3 s pause, the score, gift
    /// and new-cats banners slide in 0.3 s apart, and then the buttons rise together.
    /// </summary>
    public IEnumerator IEShowStartAnimation()
    {
        float dur = 0.5f;
		
		shareButton.gameObject.SetActive(false);
		replayButton.gameObject.SetActive(false);
		rankButton.gameObject.SetActive(false);
		
		// Pushed 300 down so the +300 tweens at the end bring them back. Only replayButton is
		// reactivated later; share and rank return to place but keep the inactive state set above.
		MoveByAnchorPosition(shareButton,new Vector2(0,-300f));
		MoveByAnchorPosition(replayButton,new Vector2(0,-300f));
		MoveByAnchorPosition(rankButton,new Vector2(0,-300f));
        AnimateRectTransformAnchorPosFromRelativePosition(coinsBg, new Vector2(0f, 200f), dur);
        AnimateRectTransformAnchorPosFromRelativePosition(homeButton, new Vector2(0f, 200f), dur);


        int best = PlayerPrefs.GetInt(RKLogicManager.USER_BEST,0);
        int score = KTGameController.Instance.gameScore;
        tk2dTextMesh scoreText= scoreBanner.FindChild("score").GetComponent<tk2dTextMesh>();
        scoreText.text = score + "";
        tk2dSprite newBest = scoreBanner.FindChild("newBest").GetComponent<tk2dSprite>();
        // Only a strictly higher score replaces the saved best. The "newBest" sprite then fades in
        // and out with an endless yoyo loop of 0.3 s per half-cycle.
        if (best<KTGameController.Instance.gameScore)
        {
            PlayerPrefs.SetInt(RKLogicManager.USER_BEST,score);
            best = score;
            newBest.gameObject.SetActive(true);
            newBest.DOFade(0f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        }
        tk2dTextMesh bestText = scoreBanner.FindChild("best").GetComponent<tk2dTextMesh>();
        bestText.text = best + "";

        bool hasNew = false;
        int coin = PersistentSingleton<RKLogicManager>.Instance.GetUserCoins();
        for (int idx = 0; idx < PersistentSingleton<RKLogicManager>.Instance.charInfos.Count; idx++)
        {
            ROCharacterInfo ch = PersistentSingleton<RKLogicManager>.Instance.charInfos[idx];
			// Flags any character other than index 0 that has a positive cost, is not unlocked,
			// and costs strictly less than the coins held. For example, 500 coins against a cost
			// of 500 does not count.
			if(ch._cost>0 && coin>ch._cost && PlayerPrefs.GetInt(RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX+idx,0)!=1 && idx!=0)
			{
			hasNew =true;
			}
        }

        // The banners are shifted 1335 units left off screen, and the later +1335 tweens slide
        // them back.
        MoveByAnchorPosition(scoreBanner,new Vector2(-1335f,0f));
        MoveByAnchorPosition(nextGiftBanner, new Vector2(-1335f, 0f));
        MoveByAnchorPosition(getNewCatsBanner, new Vector2(-1335f, 0f));
        MoveByAnchorPosition(freeCoinBanner, new Vector2(-1335f, 0f));
        if (hasNew == false)
        {
            // With nothing new, the free-coin banner takes the new-cats banner's slot. It stays
            // inactive for the rest of this coroutine either way.
            freeCoinBanner.GetComponent<RectTransform>().anchoredPosition = getNewCatsBanner.GetComponent<RectTransform>().anchoredPosition;
            getNewCatsBanner.gameObject.SetActive(false);
        }

        scoreBanner.gameObject.SetActive(false);
        nextGiftBanner.gameObject.SetActive(false);
        getNewCatsBanner.gameObject.SetActive(false);
        freeCoinBanner.gameObject.SetActive(false);
        dur = 0.3f;
        yield return new WaitForSeconds(dur);
       
        scoreBanner.gameObject.SetActive(true);
        // The gift banner is shown only when isHaveAllCats(0) returns true. It is still tweened
        // below when hidden, so its position stays consistent.
        if (KTStore.Instance.isHaveAllCats(0))
        {
            nextGiftBanner.gameObject.SetActive(true);
        }
        if (hasNew)
        {
            getNewCatsBanner.gameObject.SetActive(true);
        }

        // Each slide lasts dur (0.3 s) and the wait after it matches, so banners arrive one after
        // another rather than together.
        AnimateRectTransformAnchorPosToRelativePosition(scoreBanner, new Vector2(1335, 0), dur,Ease.OutQuad);
        yield return new WaitForSeconds(dur);
        AnimateRectTransformAnchorPosToRelativePosition(nextGiftBanner, new Vector2(1335f, 0f), dur, Ease.OutQuad);
        yield return new WaitForSeconds(dur);
        AnimateRectTransformAnchorPosToRelativePosition(getNewCatsBanner, new Vector2(1335, 0), dur, Ease.OutQuad);

        yield return new WaitForSeconds(dur);
        replayButton.gameObject.SetActive(true);
        AnimateRectTransformAnchorPosToRelativePosition(shareButton, new Vector2(0, 300f), dur, Ease.OutBack);
        AnimateRectTransformAnchorPosToRelativePosition(replayButton, new Vector2(0, 300f), dur, Ease.OutBack);
        AnimateRectTransformAnchorPosToRelativePosition(rankButton, new Vector2(0, 300f), dur, Ease.OutBack);

    }
}
