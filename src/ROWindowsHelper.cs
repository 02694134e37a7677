/*
 * Shows modal UI over a dimming backdrop and spawns confirm, about and loading windows from
 * prefabs. Each backdrop comes from ShowBlackLayer and is pushed onto one shared stack.
 * DismissLastBlackLayer pops the newest backdrop, so menus must close in the reverse order they
 * were shown for each menu to take its own backdrop with it. The menu show methods place the
 * backdrop one sorting order below the menu; for example, a menu at 150 gets a backdrop at 149.
 * Callers reach the helper through the static getInstance, which Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ROWindowsHelper : MonoBehaviour {
	
	public Transform blackLayerPrefab;
	public Transform confirmWindowPrefab;
	public Transform loadingWindowPrefab;
	public Transform aboutWindowPrefab;
	public Transform confirmWindowPrefab_noCoins;
	public Transform confirmWindowPrefab_buyDone;
	public Transform confirmWindowPrefab_Fever;
	
	/// <summary>
	/// Stack of live backdrops in creation order; the last entry is the one DismissLastBlackLayer
	/// removes.
	/// </summary>
	private List<Transform> blackLayers = new List<Transform>();
	
	private static ROWindowsHelper me;
	
	/// <summary>
	/// Returns the most recently awakened helper, or null if no helper's Awake has run yet.
	/// </summary>
	public static ROWindowsHelper getInstance() {
		return me;
	}
	
	void Awake () {
		me = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	//==================
	// Menus
	//==================
	
	public void ShowMenuAndLayBlackLayerWithAnimation (Transform menu, int sortingOrder, bool isIndependentUpdate = false, float blackOpacity = 0.7f) {
		// The menu starts transparent and fades in over 0.2 s. With isIndependentUpdate true the
		// tweens run on unscaled time, so they still play while Time.timeScale is 0.
		menu.GetComponent<CanvasGroup>().alpha = 0;
		menu.GetComponent<CanvasGroup>().DOFade(1, 0.2f).SetUpdate(isIndependentUpdate);
		if (menu.GetComponent<ROLayoutAdjuster>()) {
			menu.ScaleByScreenRatio();
		}
		else {
			menu.transform.localScale = Vector3.one;
		}
		// Scale is zeroed here so DOScale grows the menu to 1 over 0.3 s with an OutBack
		// overshoot.
		menu.transform.localScale = new Vector3(0, 0, 0);
		menu.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetUpdate(isIndependentUpdate);
		menu.gameObject.SetActive(true);
		// The backdrop is parented to this helper, not the menu, and takes sortingOrder - 1 so it
		// sits directly under the menu.
		getInstance ().ShowBlackLayer (transform, sortingOrder - 1, true, blackOpacity);
		Canvas menuCanvas = menu.GetComponent<Canvas>();
		// overrideSorting lets the menu's nested canvas use its own sortingOrder instead of
		// inheriting its parent canvas order.
		menuCanvas.overrideSorting = true;
		menuCanvas.sortingOrder = sortingOrder;
	}
	
	public void DismissMenuAndLayBlackLayerWithAnimation (Transform menu, bool remove = false, bool isIndependentUpdate = false) {
		menu.GetComponent<CanvasGroup>().DOFade(0, 0.2f).SetUpdate(isIndependentUpdate);
		// The menu is hidden or destroyed, and a backdrop popped, only after the 0.2 s shrink
		// completes. The backdrop popped is whichever is newest at that moment.
		menu.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(isIndependentUpdate).OnComplete (delegate() {
			DismissMenuAndLayBlackLayerNoAnimation(menu, remove);
		});
	}
	
	public void ShowMenuAndLayBlackLayerNoAnimation (Transform menu, int sortingOrder) {
		menu.gameObject.SetActive(true);
		// Unlike the animated variant, the menu appears at once and the backdrop uses
		// ShowBlackLayer's defaults, fading in to 0.7.
		getInstance().ShowBlackLayer(transform, sortingOrder - 1);
		Canvas menuCanvas = menu.GetComponent<Canvas>();
		menuCanvas.overrideSorting = true;
		menuCanvas.sortingOrder = sortingOrder;
	}
	
	public void DismissMenuAndLayBlackLayerNoAnimation (Transform menu, bool remove = false) {
		// This pops the newest backdrop whichever menu is passed, so it depends on menus closing
		// in reverse show order.
		DismissLastBlackLayer();
		Canvas menuCanvas = menu.GetComponent<Canvas>();
		menuCanvas.overrideSorting = false;
		if (remove) {
			// With remove true the menu object is destroyed and cannot be shown again; otherwise
			// it is only deactivated so it can be reused.
			Object.Destroy(menu.gameObject);
		}
		else {
			menu.gameObject.SetActive(false);
		}
	}
	
	
	
	//==================
	// Black Layers
	//==================
	
	public Transform ShowBlackLayer (Transform parent, int sortingOrder, bool animated = true, float alpha = 0.7f) {
		// A backdrop needs a UI parent. When the parent has none, nothing is created or pushed and
		// the stack count is unchanged.
		if (parent.GetComponent<RectTransform>() == null) {
			Debug.Log("Unable to pop black layer inside a none UGUI transform");
			return null;
		}
		Transform blackLayer = Instantiate(blackLayerPrefab) as Transform;
		blackLayer.SetParent(parent);
		Canvas blackLayerCanvas = blackLayer.GetComponent<Canvas>();
		blackLayerCanvas.overrideSorting = true;
		blackLayerCanvas.sortingOrder = sortingOrder;
		RectTransform blackLayerRect = blackLayer.GetComponent<RectTransform>();
		// The backdrop has a fixed size and a 1.06 scale, and is anchored at half the parent's
		// sizeDelta; a parent of 800 by 600 gives (400, 300).
		blackLayerRect.sizeDelta = new Vector2(1242f, 2280f);
		blackLayerRect.anchoredPosition = parent.GetComponent<RectTransform>().sizeDelta / 2;
		UnityEngine.UI.Image blackLayerImage = blackLayer.GetComponent<UnityEngine.UI.Image>();
		// The backdrop is pushed before its fade starts, so a dismiss issued mid-fade still finds
		// it.
		blackLayers.Add(blackLayer);
		blackLayer.localScale = new Vector3(1.06f, 1.06f, 1f);
		// The alpha argument applies only when animated; otherwise the image keeps the prefab's
		// own alpha. The fade runs on unscaled time, independent of Time.timeScale.
		if (animated) {
			blackLayerImage.SetGraphicAlpha(0);
			blackLayerImage.DOFade(alpha, 0.3f).SetEase(Ease.Linear).SetUpdate(true);
		}
		return blackLayer;
	}
	
	public void DismissLastBlackLayer (bool animated = true) {
		// Calling this with an empty stack only logs a message.
		if (blackLayers.Count > 0) {
			Transform bl = blackLayers[blackLayers.Count - 1];
			// The backdrop leaves the stack before its fade-out, so a second dismiss during the
			// 0.3 s fade targets the next backdrop instead.
			blackLayers.Remove(bl);
			if (animated) {
				UnityEngine.UI.Image blackLayerImage = bl.GetComponent<UnityEngine.UI.Image>();
				blackLayerImage.DOFade(0, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate() {
					Object.Destroy (bl.gameObject);
				});
			}
			else {
				Object.Destroy(bl.gameObject);
			}
		}
		else {
			print ("no black layer to dismiss");
		}
	}
	
	
	
	//==================
	// Windows
	//==================
	
	public void PopConfirmWindow (string title, string content, bool canCancel, System.Action<bool> callback, int layerOrder = 50) {
		// Each Pop method clones its prefab, activates the clone and parents it under this helper.
		// It then resets localScale to 1, because SetParent keeps world scale by default and would
		// otherwise rescale the clone. The controller receives a layer order and a final flag that
		// differ by window type.
		Transform confirmWindow = Instantiate(confirmWindowPrefab) as Transform;
		confirmWindow.gameObject.SetActive(true);
		confirmWindow.SetParent(transform);
		confirmWindow.localScale = new Vector3(1, 1, 1);
		ROConfirmController confirmController = confirmWindow.GetComponent<ROConfirmController>();
		confirmController.PopConfirmWindow(title, content, canCancel, callback, layerOrder, true);
	}
	
	public void PopConfirmWindowNoCoins (string title, string content, bool canCancel, System.Action<bool> callback) {
		// The flow matches PopConfirmWindow with layer order 50 and the final flag false.
		Transform confirmWindow = Instantiate(confirmWindowPrefab_noCoins) as Transform;
		confirmWindow.gameObject.SetActive(true);
		confirmWindow.SetParent(transform);
		confirmWindow.localScale = new Vector3(1, 1, 1);
		ROConfirmController confirmController = confirmWindow.GetComponent<ROConfirmController>();
		confirmController.PopConfirmWindow(title, content, canCancel, callback, 50, false);
	}
	
	public void PopAboutWindow (string title, string content, bool canCancel, System.Action<bool> callback) {
		// Layer order 90 and the final flag false.
		Transform confirmWindow = Instantiate(aboutWindowPrefab) as Transform;
		confirmWindow.gameObject.SetActive(true);
		confirmWindow.SetParent(transform);
		confirmWindow.localScale = new Vector3(1, 1, 1);
		ROConfirmController confirmController = confirmWindow.GetComponent<ROConfirmController>();
		confirmController.PopConfirmWindow(title, content, canCancel, callback, 90, false);
	}
	
	public void PopConfirmWindowBuyDone (string title, string content, bool canCancel, System.Action<bool> callback) {
		// Layer order 90 and the final flag true.
		Transform confirmWindow = Instantiate(confirmWindowPrefab_buyDone) as Transform;
		confirmWindow.gameObject.SetActive(true);
		confirmWindow.SetParent(transform);
		confirmWindow.localScale = new Vector3(1, 1, 1);
		ROConfirmController confirmController = confirmWindow.GetComponent<ROConfirmController>();
		confirmController.PopConfirmWindow(title, content, canCancel, callback, 90, true);
	}
	
	public void PopConfirmWindowFever (string title, string content, bool canCancel, System.Action<bool> callback) {
		// Layer order 150 and the final flag false.
		Transform confirmWindow = Instantiate(confirmWindowPrefab_Fever) as Transform;
		confirmWindow.gameObject.SetActive(true);
		confirmWindow.SetParent(transform);
		confirmWindow.localScale = new Vector3(1, 1, 1);
		ROConfirmController confirmController = confirmWindow.GetComponent<ROConfirmController>();
		confirmController.PopConfirmWindow(title, content, canCancel, callback, 150, false);
	}
	
	/// <summary>
	/// Returns the window so the caller can later close it with a Dismiss method, which also pops
	/// its backdrop.
	/// </summary>
	public Transform PopLoadingWindow (string title) {
		Transform loadingWindow = Instantiate(loadingWindowPrefab) as Transform;
		UnityEngine.UI.Text window_title = loadingWindow.GetComponentInChildren<UnityEngine.UI.Text>();
		// An empty title leaves the prefab's text in place, and a title is applied only when a
		// Text child exists.
		if (window_title && title.Length > 0) {
			window_title.text = title;
		}
		loadingWindow.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		loadingWindow.gameObject.SetActive(true);
		loadingWindow.SetParent(transform);
		loadingWindow.localScale = new Vector3(1, 1, 1);
		SpriteRenderer loadingCircle = loadingWindow.GetComponentInChildren<SpriteRenderer>();
		// Sprite renderers sort separately from UI canvases, so the spinner gets its own order,
		// above the window's 150 and its backdrop's 149.
		loadingCircle.sortingOrder = 151;
		// The window sorts at 150 with its backdrop at 149 through the no-animation path, so it
		// appears instantly.
		getInstance().ShowMenuAndLayBlackLayerNoAnimation(loadingWindow, 150);
		// The position is zeroed again after reparenting, because SetParent keeps world position
		// and would move the window off the helper's origin.
		loadingWindow.GetComponent<RectTransform>().localPosition = Vector3.zero;
		return loadingWindow;
	}
}
