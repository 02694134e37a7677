/*
 * Sets the quality level to 3, then loads the "game" scene asynchronously with activation held
 * back, counting a percentage label up one step per frame toward the loader's progress. Once the
 * count passes 80 it shows 100%, hides the loading window, fades a splash image in and out, and
 * frees the splash texture. Only after that does it let the scene activate.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CPreloadScript : MonoBehaviour {
	public Text text;
	public Image bgImage;

	public CanvasGroup loadingWindow;

	// Use this for initialization
	void Start () {
		QualitySettings.SetQualityLevel( 3, false );
		StartCoroutine(LoadScene());
	}
	
	IEnumerator LoadScene()
	{
		int displayProgress = 0;
		int toProgress = 0;

		AsyncOperation ss = Application.LoadLevelAsync("game");
		ss.allowSceneActivation = false; // 加载完了直接跳转过去可能会看场景的加载过程
		// While activation is held back, Unity's load progress stops at 0.9, so waiting for 100
		// would never end; leaving the loop at 80 avoids that.
		while (displayProgress < 80) {
			toProgress = (int)(ss.progress * 100);
			// The label advances one percent per frame, so it trails the real progress; a progress
			// of 0.5 gives toProgress 50 and up to 50 frames of counting.
			while (displayProgress <= toProgress)
			{
				displayProgress++;
				
				text.text = "LOADING..." + displayProgress + "%";
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForEndOfFrame();
		}
		
		text.text = "LOADING...100%";
		yield return new WaitForEndOfFrame();

		string picName = "open.jpg";
		if( QualitySettings.GetQualityLevel() < 3 ) {
			picName = "open_d2.jpg";
		}
		Texture2D tx = ROHelper.LoadPNG( picName );
		Sprite sp = ROHelper.MCreateSprite( tx );
		
		bgImage.sprite = sp;
		bgImage.color = new Color(1, 1, 1, 0);

		loadingWindow.alpha = 0;
		loadingWindow.gameObject.SetActive( false );

		bgImage.DOFade( 1, 0.6f );
		
		yield return new WaitForSeconds( 1 );

		yield return bgImage.DOFade( 0, 0.3f ).WaitForCompletion();

		yield return new WaitForSeconds( 1 );

		bgImage.sprite = null;
		Destroy( tx );
		bgImage.color = new Color(1, 1, 1, 0);

		// Activation is released last, so the scene switch comes only after the splash has
		// finished and its texture is gone.
		ss.allowSceneActivation = true;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
