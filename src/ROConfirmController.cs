/*
 * Drives a confirm dialog. PopConfirmWindow fills the texts found by child path, shows or hides
 * the reject button, stores the callback, shows the window through ROWindowsHelper and scales it
 * in. ConfirmWindowCall passes the answer to the stored callback once and then clears it.
 * DismissWindow scales the window out, then hides it through the helper and destroys it. Every
 * tween uses SetUpdate(true), so it still runs when the time scale is zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class ROConfirmController : MonoBehaviour {
	private Action< bool > confirmWindowCallback;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PopConfirmWindow( string title, string content, bool canCancel, Action<bool> callback, int layerOrder = 50, bool shouldSetPosition = true ) {
		Text label = this.transform.Find( "ContentText" ).GetComponent<Text>();
		label.text = content;

		// The title child is optional, while ContentText, Confirm and Reject are used without a
		// null check.
		if( this.transform.Find( "Title/TitleText" ) !=  null ) {
			Text labelTitle = this.transform.Find( "Title/TitleText" ).GetComponent<Text>();
			labelTitle.text = title;
		}

		Transform confirmTran = this.transform.Find( "Confirm" );
		Transform rejectTran = this.transform.Find( "Reject" );
		if( canCancel ) {
			rejectTran.gameObject.SetActive( true );
			if( shouldSetPosition ) {
				confirmTran.localPosition = new Vector3( 247, -390.45f, 0 );
				rejectTran.localPosition = new Vector3( -247, -390.45f, 0 );
			}
		}
		else {
			rejectTran.gameObject.SetActive( false );
			if( shouldSetPosition ) {
				confirmTran.localPosition = new Vector3( 0, -390.45f, 0 );
			}
		}

		// Only one callback is kept, so a second call to PopConfirmWindow before an answer
		// replaces the first.
		confirmWindowCallback = callback;

		ROWindowsHelper.getInstance().ShowMenuAndLayBlackLayerNoAnimation( this.transform, layerOrder );
		
		this.GetComponent< RectTransform >().anchoredPosition = new Vector2( 0, 0 );
		// The scale starts at 0 so that the OutBack ease grows the window in with a small
		// overshoot past full size.
		this.transform.localScale = new Vector3( 0, 0, 1 );
		this.transform.DOScale( 1, 0.3f ).SetEase( Ease.OutBack ).SetUpdate( true );
	}

	public void ConfirmWindowCall( bool ss ) {
		if( confirmWindowCallback != null ) {
			confirmWindowCallback( ss );
		}

		// Clearing the callback makes repeated confirm or reject presses do nothing until the
		// window is opened again.
		confirmWindowCallback = null;
	}
	
	public void DismissWindow() {
		this.transform.localScale = new Vector3( 1, 1, 1 );
		// The window is destroyed only in the completion handler, so the helper call and Destroy
		// wait until the shrink animation ends.
		this.transform.DOScale( 0, 0.3f ).SetEase( Ease.InBack ).SetUpdate( true ).OnComplete( () => {
			ROWindowsHelper.getInstance().DismissMenuAndLayBlackLayerNoAnimation( this.transform, false );
			Destroy( this.gameObject );
		} );
	}
}
