/*
 * Runs a one-tap jumping game in Unity. The hero rides paddles on two moving lines, and each tap
 * sends it across to the other line. Start sets up audio, background style, paddles, the hero and
 * the first coin. Jump is a coroutine that zooms the camera, finds a landing paddle with a
 * rectangle test and tweens the hero there. A landing scores, extends the combo and steps the
 * spike field, while a miss plays the fall-out sequence and calls EndGame. Score, combo, level,
 * spike count and the isDying/isRipDropping flags are fields shared across these methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Public fields can be assigned in the Unity inspector; the static Instance is assigned in Awake.
/// </summary>
public class KTGameController : MonoBehaviour {
	public KTHero hero;
	public KTPipelineController upLine;
	public KTPipelineController bottomLine;
	public AudioClip audio_BGM;
	public AudioClip audio_open;
	public AudioClip audio_chris;
	public Camera gameCam;
	public tk2dTextMesh gameScoreText;
	/// <summary>
	/// paddleSpeed is the speed IEStartGame applies, while originalPaddleSpeed is the base that
	/// UpdateLevel multiplies.
	/// </summary>
	private float paddleSpeed=5;
	private float originalPaddleSpeed=5;
	private float waveSpeed=3;
	
	public int gameScore=0;
	public bool gameEnded = false;
	
	public Transform dieEffectPrefab;
	public Transform eatCoinEffectPrefab;
	public bool isInGame = false;
	
	private Sequence jumpSeq;
	
	public static KTGameController Instance;
	/// <summary>
	/// Awake runs before any Start, so Instance is already set when Start and other components read
	/// it.
	/// </summary>
	void Awake(){
		Instance = this;
		PersistentSingleton<RKLogicManager>.Instance.UpdateLanguage ();
	}
	/// <summary>
	/// Picks the opening clip, lets the Christmas clip override it when that flag is set, then
	/// loops and plays it on the shared music source.
	/// </summary>
	public void UpdateBGM(){
		ROMusicSource.Instance.audioSource.clip = KTGameController.Instance.audio_open;
		if (PersistentSingleton<RKLogicManager>.Instance.isChristmas) {
			ROMusicSource.Instance.audioSource.clip = KTGameController.Instance.audio_chris;
		}
		ROMusicSource.Instance.audioSource.loop = true;
		ROMusicSource.Instance.audioSource.Play ();
	}
	
	/// <summary>
	/// Paddles are left at speed 0 here and only start moving when IEStartGame applies paddleSpeed.
	/// </summary>
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, ROMusicButton.NOTIFICATION_STRING);
		NotificationCenter.DefaultCenter.AddObserver (this, ROSoundButton.NOTIFICATION_STRING);
		KTGameController.Instance.UpdateSoundAndMusic ();
		// Music is started only when the shared source has no clip yet, so a clip already assigned
		// keeps playing.
		if (ROMusicSource.Instance.audioSource.clip == null) {
			UpdateBGM ();
		}
		PersistentSingleton<RKLogicManager>.Instance.UpdateLanguage();
		styleIndex = Random.Range (0, 3);

		upLine.ResetPaddles();
		bottomLine.ResetPaddles();

		upLine.speedPerSecond = 0;
		bottomLine.speedPerSecond = 0;
		
		PlaceHeroToCenterBottom ();
		
		CreateNewCoin ();
		
		UpdateWaveSpeed (0.4f);
		
		Color [] colors = new Color[]{
			new Color(85/255.0f, 188/255.0f, 166/255.0f),
			new Color(105/255.0f, 187/255.0f, 83/255.0f),
			new Color(212/255.0f, 128/255.0f, 64/255.0f),
			new Color(208/255.0f, 67/255.0f, 137/255.0f),
			new Color(64/255.0f, 106/255.0f, 212/255.0f)
		};
		
		bgSprite.SetSprite("kitty_scene0"+(styleIndex+1) + "_bg");
		if(PersistentSingleton<RKLogicManager>.Instance.isChristmas){
			bgSprite.SetSprite("kitty_scene04_bg");
		}
		NotificationCenter.DefaultCenter.AddObserver(this, "PlayButtonSound");
		// For Christmas the spike clip names used by UpdateBombField, BringCoinsUpOrDown and
		// CreateNewBombIfNeed are swapped, the gift generator and snow are shown, and ccdGen is
		// hidden.
		if (PersistentSingleton<RKLogicManager>.Instance.isChristmas) {
			blockUpIdleStr="block_up_idle_c";
			blockUpStr="block_up_c";
			blockDownStr="block_down_c";
			giftGen.gameObject.SetActive (true);
			ccdGen.gameObject.SetActive(false);
			snow.gameObject.SetActive (true);
		}
		PersistentSingleton<TorsaVo.ZSwitch>.Instance.InitData ();
	}

	public void PlayButtonSound(){
		Instance.PlayClip (Instance.buttonClip);
	}
	
	public void UpdateWaveSpeed(float f){
	}
	
	public List<Transform> currentBombs = new List<Transform>();
	
	/// <summary>
	/// A stored value of 1 means off, and any other value, including the default 0, means on. Sound
	/// is controlled by the global listener volume, and music by the music source volume (0.4 when
	/// on).
	/// </summary>
	public void UpdateSoundAndMusic(){
		int soundOff = PlayerPrefs.GetInt (RKLogicManager.USER_SOUND_OFF, 0);
		if (soundOff != 1) {
			AudioListener.volume=2;
		} else {
			AudioListener.volume=0;
		}
		int musicOff = PlayerPrefs.GetInt (RKLogicManager.USER_MUSIC_OFF, 0);
		if (musicOff != 1) {
			ROMusicSource.Instance.audioSource.volume=0.4f;
		} else {
			ROMusicSource.Instance.audioSource.volume=0;
		}	
	}
	
	/// <summary>
	/// Both settings handlers share one refresh, because UpdateSoundAndMusic rereads both
	/// preferences each time.
	/// </summary>
	public void MusicSettingChanged(){
		UpdateSoundAndMusic ();
	}
	
	public void SoundSettingChanged(){
		UpdateSoundAndMusic ();
	}
	
	/// <summary>
	/// comboCounter holds the seconds left in the combo window. RefreshCombo refills it to 1 on a
	/// landing, and Update counts it down.
	/// </summary>
	public float comboCounter = 1;
	public int scoreMutiplier = 1;
	void Update () {
		comboCounter-=Time.deltaTime;
		// When the window runs out while a combo is active, the combo and multiplier are reset.
		if (comboCounter <= 0 && this.comboCount != 0) {
			RefreshCombo(false);
		}
		// Until gameStarted is set, IEFlipHero is started every 2 to 4 seconds, because integer
		// Random.Range(2,5) gives 2, 3 or 4.
		if (gameStarted == false) {
			showFaceCounter-=Time.deltaTime;
			if(showFaceCounter<0)
			{
				showFaceCounter = Random.Range(2,5);
				StartCoroutine(IEFlipHero());
			}
		}
		// The combo display fades with the remaining window, clamped to 0..1. For example, 0.4 s
		// after a landing the counter is 0.6, so the alpha is 0.6.
		comboTransform.GetComponent<ROTK2DAlphaGroup>().alpha = Mathf.Max(0,Mathf.Min(comboCounter,1));
	}
	
	public IEnumerator IEFlipHero()
	{
		yield return new WaitForSeconds(0);
	}
	
	float playerYOffset = 0.7f;
	/// <summary>
	/// Parents the hero to the bottom-line paddle nearest the view center so it rides along, places
	/// it 0.7 above that paddle, and pops its scale from 0 to 1 after 0.34 s. The appear effect is
	/// destroyed after 0.6 s.
	/// </summary>
	public void PlaceHeroToCenterBottom()
	{
		bottomLine.RearrangeExitingMiddleToCenter ();
		Vector3 gameCenter = ROHelper.ViewPortInCamWorldBounds (gameCam).center;
		Transform find = bottomLine.FindNearestPaddleByWorldPosition (gameCenter, 0);
		hero.transform.parent = find;
		hero.transform.localScale = new Vector3(0,0,0);
		hero.transform.DOScale (1, 0.3f).SetDelay (0.34f).SetEase(Ease.OutBack);
		hero.transform.localPosition = new Vector3 (0, playerYOffset, 0);
		Transform appear = Instantiate (appearPrefab, hero.transform.position, Quaternion.identity) as Transform;
		Destroy (appear.gameObject, 0.6f);
	}
	
	/// <summary>
	/// Both lines always get the same speed. Once isRipDropping is set, every call forces 0, so
	/// later level speed-ups can't restart the paddles after a spike death.
	/// </summary>
	public void UpdatePaddleSpeed(float ff){
		upLine.speedPerSecond = ff;
		bottomLine.speedPerSecond = ff;
		if (isRipDropping) {
			upLine.speedPerSecond = 0;
			bottomLine.speedPerSecond = 0;
		}
	}
	
	bool gameStarted = false;
	int currentLV =0;
	bool hasStarted = false;
	bool isDying=false;
	Coroutine jumpRoutine;
	/// <summary>
	/// Taps during a jump are ignored. jumpRoutine is kept so IEHeroSpikeAndDie can stop an
	/// in-flight jump.
	/// </summary>
	public void JumpButtonTapped(){
		
		if (hero.isJumping == false) {
			jumpRoutine = StartCoroutine (Jump());
		}
		
	}
	
	public void UpdateScores(){
		gameScoreText.text = "" + gameScore;
		gameScoreText.GetComponent<Animation>().Play();
		UpdateLevel ();
	}
	
	Transform nextMovePaddle;
	/// <summary>
	/// A score of 1..30 gives 5 × 1.3 = 6.5, and above 30 gives 5 × 1.6 = 8. A score of 0 leaves
	/// the speed unchanged.
	/// </summary>
	public void UpdateLevel(){
		if (gameScore>30) {
			UpdatePaddleSpeed(originalPaddleSpeed * 1.6f);
		}else if (gameScore>0) {
			UpdatePaddleSpeed(originalPaddleSpeed * 1.3f);
		}
	}
	
	/// <summary>
	/// nextChangeBlockNumScore is the landing count at which UpdateBombField raises the level next.
	/// </summary>
	int nextChangeBlockNumScore = 10;
	int hitTimes = 0;
	
	/// <summary>
	/// Setting gameStarted stops the idle hero flipping that Update runs.
	/// </summary>
	public void GameStartSendHeroFaceFront(){
		if (!gameStarted) {
			gameStarted = true;	
		}
	}
	
	public IEnumerator IEStartGame(){
		hasStarted = true;
		UpdatePaddleSpeed (paddleSpeed);
		UpdateWaveSpeed (waveSpeed);
		yield return new WaitForSeconds (0.1f);
		
	}
	
	
	
	/// <summary>
	/// The camera zooms to 80% of its orthographic size over 0.2 s and back. time (0.15 s) is the
	/// flight duration to the opposite line. A hero below y = 0 jumps to 0.2 under the upper line;
	/// otherwise it drops to the bottom line.
	/// </summary>
	public IEnumerator Jump(){
		gameCam.GetComponent<Camera>().DOOrthoSize(gameCam.GetComponent<RKGameCamera>().originalOrthSize * 0.8f,0.2f).OnComplete(
			delegate{
				gameCam.GetComponent<Camera>().DOOrthoSize (gameCam.GetComponent<RKGameCamera> ().originalOrthSize, 0.2f);
			});
		float time = 0.15f;
		Vector3 targetPos = new Vector3 (0, 0, 0);
		
		targetPos.x = hero.transform.position.x;
		bool toUp = true;
		if (hero.transform.position.y < 0) {
			targetPos.y = upLine.transform.position.y;
			targetPos.y -= 0.2f;
		} else {
			toUp = false;
			targetPos.y = bottomLine.transform.position.y;
		}
		
		hero.isJumping = true;
		if (jumpSeq != null)
			jumpSeq.Kill ();
		
		Transform find= null;
		float sz = 0.8f;
		if(toUp)
		{
			
			// The target is raised by half the hero collider height before the landing check
			// rectangle is centered on it.
			targetPos.y += hero.GetComponent<BoxCollider2D>().bounds.extents.y;

			Rect checkRect = new Rect();
			// Setting Rect.center puts x at center minus half the width, so the later subtraction
			// shifts the 0.8 × 0.7 box further left. At speed 5 the lead term is 0.15 × 5 × 0.3 =
			// 0.225, which gives a shift of 0.175 going up and 0.625 going down. Both branches
			// read upLine.speedPerSecond, which UpdatePaddleSpeed keeps equal to bottomLine's.
			checkRect.center = targetPos;
			checkRect.size = new Vector2(sz, 0.7f);
			checkRect.x -= (sz / 2f - time * upLine.speedPerSecond * 0.3f);


			find = upLine.FindOverlappedPaddleByRect(checkRect,time);			
		}
		else
		{
			targetPos.y += hero.GetComponent<BoxCollider2D>().bounds.extents.y;
			Rect checkRect = new Rect();
			checkRect.center = targetPos;
			checkRect.size = new Vector2(sz, 0.7f);
			checkRect.x -= (sz / 2f + time * upLine.speedPerSecond * 0.3f);
			find = bottomLine.FindOverlappedPaddleByRect(checkRect,time);
		}
		
		if (find) {
			Rect heroRect = ROHelper.Rect(hero.GetComponent<BoxCollider2D>().bounds);
			heroRect.center = targetPos;
			Rect findRect = ROHelper.Rect(find.GetComponent<MeshRenderer>().bounds);
			if (heroRect.min.x< findRect.min.x)
			{
				Vector3 hePos = heroRect.center;
				hePos.x = findRect.min.x + heroRect.width/2f;
				targetPos = hePos;
			}
			
			if(heroRect.max.x > findRect.max.x)
			{
				Vector3 hePos = heroRect.center;
				hePos.x = findRect.max.x - heroRect.width/2f;
				targetPos = hePos;
			}
		}
		
		// On a landing, the hero aims 0.9 further in the flight direction. The paddle is pushed
		// 0.9 locally the same way after 70% of the flight and then springs back to 0, which gives
		// a bounce on impact.
		if (find) {
			float move=0.9f;
			if(!toUp)
			{
				move=-move;
				
				targetPos.y += move;
			}else{
				targetPos.y += move;
			}
			
			find.transform.DOLocalMoveY(move,0.1f,false).SetDelay(time * 0.7f).OnComplete(
				delegate{
					find.transform.DOLocalMoveY(0,0.1f,false).SetEase(Ease.OutBack);
				}
				);
			// nextMovePaddle is kept so a spike death can kill this bounce tween.
			nextMovePaddle = find;
		} else {
			// On a miss, the hero keeps the same speed and flies 8 units past the line. With a
			// line gap of 6, sp is 6 / 0.15 = 40, which adds 0.2 s for a total of 0.35 s.
			float dis = upLine.transform.position.y - bottomLine.transform.position.y;
			float sp = dis / time;
			float outDis = 8;
			if(toUp){
				targetPos.y += outDis;
				time += outDis / sp;
			}else{
				targetPos.y -= outDis;
				time += outDis / sp;
			}
			
			isDying = true;
		}
		
		
		// Kills earlier scale tweens on the visual's parent and stretches it to 0.8 × 1.3 for the
		// flight.
		hero.visual.transform.parent.DOKill ();
		hero.visual.transform.parent.localScale = new Vector3 (0.8f, 1.3f, 1f);
		// The flight is purely vertical: x stays at the hero's current position, and horizontal
		// fitting onto the paddle happens after landing.
		targetPos.x = hero.transform.position.x;
		yield return (hero.transform.DOMove (targetPos, time, false)).WaitForCompletion ();
		hero.smokeParticle.emissionRate = 0;
		// Character indexes 16, 17 and 18 turn on particleEffects 1, 0 and 2 respectively.
		int spriteindex = PlayerPrefs.GetInt (RKLogicManager.USER_SELECTED_CHARACTER_INDEX, 0);
		if (spriteindex == 18) {
			hero.particleEffects [2].gameObject.SetActive(true);
		}
		else {
			if (spriteindex == 17) {
				hero.particleEffects [0].gameObject.SetActive(true);
			}
			else {
				if (spriteindex == 16) {
					hero.particleEffects [1].gameObject.SetActive(true);
				}
			}
		
		}

		// Landing on the upper line shows the front sprite, and the lower line shows "_back".
		// Indexes above 8 give two-digit names, so 12 becomes "kitty_cat13", while 3 becomes
		// "kitty_cat04".
		if (toUp) {
			hero.visual.transform.parent.localScale = new Vector3 (0.8f, 1.3f, 1f);
			hero.visual.transform.parent.DOScale (new Vector3 (1, 1, 1), 0.1f).SetEase (Ease.InBack);
			if(spriteindex>8){
				hero.visual.GetComponent<tk2dSprite>().SetSprite("kitty_cat"+(spriteindex+1));
			}else{
				hero.visual.SetSprite("kitty_cat0"+(spriteindex+1));
			}
			hero.visual.GetComponent<Renderer>().sortingOrder = 6;
		} else {
			hero.visual.transform.parent.localScale = new Vector3 (0.8f, 1.3f, 1f);
			hero.visual.transform.parent.DOScale (new Vector3 (1, 1, 1), 0.1f).SetEase (Ease.InBack);
			if(spriteindex>8){
				hero.visual.GetComponent<tk2dSprite>().SetSprite("kitty_cat"+(spriteindex+1)+"_back");
			}else{
				hero.visual.SetSprite("kitty_cat0"+(spriteindex+1)+"_back");
			}
			hero.visual.GetComponent<Renderer>().sortingOrder = 9;
			
		}
		bool hitSuccess = false;
		// In the miss branch, hero.isJumping stays true, so further taps are ignored until the
		// scene changes.
		if (find == null) {
			
			PlayClip(clip_outAndDie);
			isDying =true;
			Transform overlap = null;
			Rect heroRect = ROHelper.Rect(hero.GetComponent<BoxCollider2D>().bounds);
			if(toUp)
			{
				overlap = upLine.FindOverlappedPaddleByRect( heroRect,0);
			}
			else
			{
				overlap = bottomLine.FindOverlappedPaddleByRect( heroRect,0);
			}
			
			ROHelper.DebugDrawRect(heroRect,Color.green,999);
			// If the hero ended up inside a paddle, it is pushed out toward the side away from the
			// paddle's center. For example, a paddle to the right puts the hero half its width
			// left of that paddle's left edge.
			if(overlap != null )
			{
				Vector3 fixPos = hero.transform.position;
				if(overlap.position.x > heroRect.center.x)
				{
					fixPos.x = overlap.GetComponent<Renderer>().bounds.min.x - heroRect.width/2f;
				}
				
				if(overlap.position.x < heroRect.center.x)
				{
					fixPos.x = overlap.GetComponent<Renderer>().bounds.max.x + heroRect.width/2f;
				}
				hero.transform.position = fixPos;
			}
			
			// Paddles stop, the white flash plays, and the camera shakes after 0.2 s. The hero
			// then shrinks to 0, the game-over label shows, and after 0.6 s its text fades.
			// EndGame runs 0.6 s later.
			UpdatePaddleSpeed(0);
			UpdateWaveSpeed(0.4f);
			StartDieSceneEffect();
			
			Transform wave = Instantiate(hero.dropWaterWavePrefab,
				hero.transform.position,Quaternion.identity) as Transform;
			gameCam.DOShakePosition(0.2f,0.3f,30,40).SetDelay(0.2f).SetEase(Ease.Linear);
			yield return (hero.transform.DOScale (0, 0.3f).SetEase (Ease.InBack)).WaitForCompletion ();
			gameoverLabel.gameObject.SetActive (true);
			yield return new WaitForSeconds(0.6f);
			gameoverLabel.FindChild("Text").GetComponent<tk2dSprite>().DOFade(0f,0.2f);
			yield return new WaitForSeconds(0.6f);
			EndGame();
		} else {
			//Update Coins
			if (currentCoin == null) {
				CreateNewCoin();
			}
			
			Rect heroRect = ROHelper.Rect(hero.GetComponent<BoxCollider2D>().bounds);
			Rect findRect = ROHelper.Rect(find.GetComponent<MeshRenderer>().bounds);
			// Keeps the hero inside the paddle's rendered edges. With a paddle spanning x 1..3, a
			// hero width of 0.6 and a hero left edge at 0.8, the center moves to 1.3.
			if (heroRect.min.x< findRect.min.x)
			{
				Vector3 hePos = hero.transform.position;
				hePos.x = findRect.min.x + heroRect.width/2f;
				hero.transform.position = hePos;
				
			}
			
			if(heroRect.max.x > findRect.max.x)
			{
				Vector3 hePos = hero.transform.position;
				hePos.x = findRect.max.x - heroRect.width/2f;
				hero.transform.position = hePos;
			}
			
			// Parenting to the paddle lets the hero ride it, and clearing isJumping lets the next
			// tap through.
			hero.isJumping = false;
			hero.transform.parent = find;
			hitSuccess = true;
		}
		// RefreshCombo runs before the score is added, so the fifth straight landing already
		// scores with multiplier 2.
		RefreshCombo (hitSuccess);
		
		if (hitSuccess) {
			Vector3 hitPos = hero.visual.transform.position;
			gameScore += 1 * scoreMutiplier;
			if (scoreMutiplier > 1) {
				Transform effect = Instantiate(reachHitDoublePrefab,hitPos,Quaternion.identity) as Transform;
				effect.SetParent(hero.visual.transform);
			}else{
				Transform effect = Instantiate(reachHitPrefab,hitPos,Quaternion.identity) as Transform;
				effect.SetParent(hero.visual.transform);
			}

			// UpdateBombField counts this landing before UpdateScores refreshes the text and
			// paddle speed.
			UpdateBombField();
			
			UpdateScores();
		}
	}
	
	public IEnumerator UpdatePressing(){
		// Each frame while pressing on the ground, y moves toward ±0.7 (the sign of a flipped
		// visual is kept), and x grows toward 1.3, both at 7 × their limit per second. Starting
		// from scale 1, y hits 0.7 after about 0.06 s and x hits 1.3 after about 0.03 s.
		while(isPressing && hero.isJumping ==false)
		{
			float maxX = 1.3f;
			float minY = 0.7f;
			float speed = 7;
			Vector3 scale = hero.visual.transform.parent.localScale;
			if (scale.y < 0) {
				scale.y += minY * speed * Time.deltaTime;

				if (scale.y >= -minY) {
					scale.y = -minY;
				}
			} else {
				scale.y -= minY * speed * Time.deltaTime;
				if (scale.y <= minY) {
					scale.y = minY;
				}
			}
			scale.x += maxX * speed * Time.deltaTime;
			if (scale.x > maxX) {
				scale.x = maxX;
			}
			hero.visual.transform.parent.localScale = scale;
			
			yield return new WaitForEndOfFrame();
		}
		
	}
	
	private float showFaceCounter = 2;
	
	public void PointerDown () {
		JumpButtonTapped();
	}
	
	public void PointerUp () {
	}
	
	public Transform reachHitPrefab;
	public Transform reachHitDoublePrefab;
	public Transform comboTransform;
	public int comboCount = 0;
	public int styleIndex;
	public tk2dSprite bgSprite;
	public tk2dSprite leftWall;
	public tk2dSprite rightWall;
	public tk2dSprite upWater;
	public tk2dSprite bottomWater;
	
	/// <summary>
	/// A landing increments the combo and refills its one-second window. From the second straight
	/// landing on, the count is shown with an effect that is destroyed after 0.6 s. A miss or
	/// timeout clears the combo and hides the display.
	/// </summary>
	public void RefreshCombo(bool hasEnter){
		if (hasEnter) {
			this.comboCount++;
			this.comboCounter = 1;
			if (comboCount >=2 ) {
				comboTransform.gameObject.SetActive(true);
				comboTransform.FindChild("com").GetChild(0).GetComponent<tk2dTextMesh>().text = "" + comboCount;
				Transform pre = Instantiate(comboEffectPrefab);
				Vector3 pos = comboTransform.FindChild("effectPos").transform.position;
				pre.position = pos;               
				pre.parent = comboTransform;
				Destroy(pre.gameObject,0.6f);
			}
		} else {
			this.comboCount = 0;
			this.comboCounter = 0;
			comboTransform.gameObject.SetActive (false);
		}

		// The display is always placed 2 left and 0.5 below the camera view's center.
		Vector3 pos1 = ROHelper.ViewPortInCamWorldBounds (null).center;
		pos1.x -= 2f;
		pos1.y -= 0.5f;
		comboTransform.position = pos1;
		//Update SCore Mutilplier
		if (comboCount >= 5) {
			scoreMutiplier = 2;
			comboTransform.FindChild("score").gameObject.SetActive(true);
			comboTransform.FindChild("score").GetChild(0).GetComponent<tk2dTextMesh>().text = ""+scoreMutiplier;
		}
		else {
			scoreMutiplier = 1;
			comboTransform.FindChild("score").gameObject.SetActive(false);
		}
	}
	
	public Transform bombPrefab;
	public Transform splashPrefab;
	
	public Transform comboEffectPrefab;
	
	public Transform appearPrefab;
	
	public bool isPressing = false;
	
	public int bombNum;
	
	public Transform bombField;
	public AudioClip buttonClip;
		
	// ----- audio
	public AudioClip clip_hitAndDie;
	public AudioClip clip_outAndDie;
	public AudioClip clip_ready;
	public AudioClip clip_ready1;
	public AudioClip clip_unlockCat;
	
	public AudioClip clip_openGift;
	// ----- /audio


	public Transform coinPrefab;
	public Transform coinChrisPrefab;
	public Transform currentCoin;
	
	public Transform ccdGen;
	public Transform giftGen;
	public Transform snow;
	
	/// <summary>
	/// The white overlay is set to full opacity and faded to transparent over 0.6 s.
	/// </summary>
	public void StartDieSceneEffect()
	{
		overlayerWhite.color = new Color (1, 1, 1, 1);
		overlayerWhite.DOColor (new Color (1, 1, 1, 0), 0.6f);
	}
	
	/// <summary>
	/// isRipDropping is set once by a spike death. It pins paddle speed at 0 and stops
	/// IEHeroSpikeAndDie from running its sequence twice.
	/// </summary>
	public bool isRipDropping = false;
	
	public Transform[] waves;
	public SpriteRenderer overlayerWhite;
	public Transform gameoverLabel;
	
	/// <summary>
	/// These clip names are swapped for Christmas variants in Start.
	/// </summary>
	private string blockUpIdleStr="block_up_idle";
	private string blockUpStr="block_up";
	private string blockDownStr="block_down";

	
	/// <summary>
	/// The coin is placed 0.4 above a randomly chosen bombField child, pops in from scale 0, and is
	/// tracked as currentCoin.
	/// </summary>
	public void CreateNewCoin(){
		Vector3 pos = GetRandomPosDontOverlap ();
		
		int rr = Random.Range (0, bombField.childCount);
		pos = bombField.GetChild (rr).position;
		
		pos.y += 0.4f;
		
		Transform newCoin = Instantiate (PersistentSingleton<RKLogicManager>.Instance.isChristmas ? coinChrisPrefab : coinPrefab) as Transform;
		newCoin.position = pos;
		newCoin.transform.localScale = new Vector3 (0, 0, 0);
		newCoin.DOScale (1, 0.3f).SetEase (Ease.OutBack);
		
		currentCoin = newCoin;
	}
	
	public void PlayClip(AudioClip clip){
		ROHelper.PlayClipAtPoint (clip, this.transform.position,1);
	}
	
	public void PlayClipWithDelay(AudioClip clip,float d){
		StartCoroutine (IEPlayClip (clip, d));
	}
	
	public IEnumerator IEPlayClip(AudioClip clip,float d){
		yield return new WaitForSeconds (d);
		ROHelper.PlayClipAtPoint (clip, this.transform.position,1);
	}
	
	/// <summary>
	/// Skipped while dying. hitTimes counts landings, and levels rise at 10, 20, 40, 70, 110 and so
	/// on, because each threshold adds 10 + 10 × currentLV.
	/// </summary>
	public void UpdateBombField(){
		if (isDying) {
			return;
		}
		hitTimes++;
		
		if (hitTimes == nextChangeBlockNumScore) {
			nextChangeBlockNumScore = hitTimes + 10 + currentLV * 10;
			currentLV++;

			// Levels 1–3 give one spike, levels 4–7 give 0 to 2, and levels 8–15 give 1 or 2. Past
			// level 15, bombNum keeps its last value.
			if(currentLV <= 3){
				bombNum = 1;
			}
			else if(currentLV <= 3)
			{
				bombNum = Random.Range(0,2);
			}
			else if(currentLV <=7)
			{
				bombNum = Random.Range(0,3);
			}
			else if(currentLV<=15)
			{
				bombNum = Random.Range(1,3);
			}
			
			print("level to "+currentLV);
		}
		
		if (bombNum > 0) {
			// The first time, the field is shown with each block fading in 0.2 s after the
			// previous one, its colliders off and its idle small-stab sprite set.
			if(!bombField.gameObject.activeSelf)
			{
				bombField.gameObject.SetActive(true);
				
				for(int i = 0; i < bombField.childCount; ++i)
				{
					
					Transform blo = bombField.GetChild(i);
					
					tk2dSprite sp =  blo.GetChild(0).GetComponent<tk2dSprite>();
					sp.color = new Color(1,1,1,0);
					sp.DOFade(1,0.06f).SetDelay(i*0.2f);
					blo.GetComponent<BoxCollider2D>().enabled = false;
					sp.SetSprite("kitty_smallstab_01");
					if(PersistentSingleton<RKLogicManager>.Instance.isChristmas){
						sp.SetSprite("kitty_smallstab_01_c");
					}
				}
				
			}else{
				// The child indexes are shuffled and only the first bombNum are kept. For example,
				// with 4 children, bombNum 1 and a shuffle of [2,0,3,1], block 2 is chosen.
				int max = bombField.childCount;
				List<int> l = new List<int>();
				for(int i = 0; i < max; ++i)
				{
					l.Add(i);
				}
				l = ROHelper.Shuffle(l);
				
				l.RemoveRange(bombNum,l.Count-bombNum);
				
				for(int i = 0; i < max; ++i)
				{
					
					Transform blo = bombField.GetChild(i);
					
					tk2dSprite sp = blo.GetChild(0).GetComponent<tk2dSprite>();
					tk2dSpriteAnimator an = sp.GetComponent<tk2dSpriteAnimator>();
					
					// Animation events from each block call BringCoinsUpOrDown so a coin rides the
					// block.
					an.AnimationEventTriggered=BringCoinsUpOrDown;
					foreach(int index in l)
					{
						// A raised block that isn't chosen is lowered, drawn behind, and loses its
						// collider.
						if(!l.Contains(i) && an.CurrentClip!=null && an.CurrentClip.name == blockUpIdleStr)
						{
							an.Play(blockDownStr);
							sp.GetComponent<Renderer>().sortingOrder=5;
							blo.GetComponent<BoxCollider2D>().enabled = false;
						}else{
							if(i == index)
							{
								// A chosen block that isn't already raised rises, is drawn in
								// front, and gets its collider. Its completion callback removes
								// itself and switches to the idle-up clip.
								if(an.CurrentClip==null || an.CurrentClip.name != blockUpIdleStr)
								{
									an.Play(blockUpStr);
									sp.GetComponent<Renderer>().sortingOrder=7;
									blo.GetComponent<BoxCollider2D>().enabled = true;
									
									an.AnimationCompleted=delegate(tk2dSpriteAnimator p1, tk2dSpriteAnimationClip p2) {
										an.AnimationCompleted=null;
										if(p2.name == blockUpStr){
											p1.Play(blockUpIdleStr);
										}
									
									};
												
								}
							}
						}
					}
					
				}
			}
			
		} else {
			
			// With no spikes, a visible field fades out block by block with colliders off, and a
			// DOTween sequence hides it after 0.2 s.
			if(bombField.gameObject.activeSelf)
			{
				for(int i = 0; i < bombField.childCount; ++i)
				{
					
					Transform blo = bombField.GetChild(i);
					tk2dSprite sp = blo.GetChild(0).GetComponent<tk2dSprite>();
					sp.color = new Color(1,1,1,1);
					sp.DOFade(0,0.2f).SetDelay(i*0.2f);
					blo.GetComponent<BoxCollider2D>().enabled = false;
				}
				
				Sequence sq = DOTween.Sequence();
				sq.AppendInterval(0.2f);
				sq.AppendCallback(HideBombField);
			}
		}
	}
	
	
	/// <summary>
	/// When a block's clip event fires and the coin is within 0.2 horizontally of that block,
	/// rising lifts the coin to y 3.20 (2.99 for Christmas) and turns its collider off. Lowering
	/// returns the coin to 1.85 and turns its collider back on.
	/// </summary>
	public void BringCoinsUpOrDown(tk2dSpriteAnimator p1, tk2dSpriteAnimationClip p2, int p3)
	{
		if(p2.name == blockUpStr){
			if (Mathf.Abs (currentCoin.position.x - p1.transform.parent.position.x)< 0.2f) {
				if(!PersistentSingleton<RKLogicManager>.Instance.isChristmas){
					currentCoin.DOMoveY(3.20f,0.2f);
				}else{
					currentCoin.DOMoveY(2.99f,0.2f);
				}
				
				currentCoin.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		
		if(p2.name == blockDownStr){
			
			if (Mathf.Abs (currentCoin.position.x - p1.transform.parent.position.x)< 0.2f) {
				currentCoin.DOMoveY(1.85f,0.2f);
				currentCoin.GetComponent<BoxCollider2D>().enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Existing bombs are lowered, lose their colliders, and have the animator's object destroyed
	/// when the down clip completes. Then up to bombNum new bombs rise and idle at free positions,
	/// and creation stops early if GetRandomPosDontOverlap returns its 999 marker.
	/// </summary>
	public void CreateNewBombIfNeed(){
		
		//Clear Old Bombs
		for(int i = 0; i < currentBombs.Count; ++i)
		{
			Transform pre = currentBombs[i];
			tk2dSpriteAnimator an = pre.GetChild(0).GetComponent<tk2dSpriteAnimator>();
			an.Play(blockDownStr);
			pre.GetComponent<Renderer>().sortingOrder=5;
			an.AnimationCompleted=delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
				Destroy(sprite.gameObject);
			};			
			pre.GetComponent<BoxCollider2D>().enabled = false;
			
		}
		currentBombs.Clear();
		
		//CreateNewBomb
		while (currentBombs.Count < bombNum) {
			Vector3 bombPos = GetRandomPosDontOverlap ();
			if (bombPos.x == 999) {
				return;
			}
			
			Transform bomb = Instantiate (bombPrefab) as Transform;
			bomb.position = bombPos;
			tk2dSpriteAnimator an = bomb.GetChild (0).GetComponent<tk2dSpriteAnimator> ();

			an.Play(blockUpStr);
			an.AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {

				sprite.Play (blockUpIdleStr);
					sprite.AnimationCompleted = null;
				};
				currentBombs.Add (bomb);
		}
	}
	
	/// <summary>
	/// Tries up to 100 random positions and keeps the first that is at least 2.5 away, measured in
	/// 2D, from the current coin and every current bomb. If none fits, it returns (999,999,999).
	/// </summary>
	public Vector3 GetRandomPosDontOverlap()
	{
		
		bool canBePlaced = false;

		int tries = 0;
		Vector3 result = new Vector3 (999, 999, 999);
		while (canBePlaced == false && tries < 100) {
			result = GetARandomPositionForItem();
			
			tries ++;
			
			float dis = 2.5f;
			canBePlaced = true;
			
			//Test Current Coins
			if (currentCoin != null && Vector2.Distance (result, currentCoin.position) < dis) {
				canBePlaced = false;
			} else{
				for(int i = 0; i < currentBombs.Count; ++i)
				{
					Transform tt = currentBombs[i];
					if(Vector2.Distance(result,tt.position)<dis)
					{
						canBePlaced = false;
						break;
					}
				}
			}
		}
		if (canBePlaced == false) {
			result = new Vector3(999,999,999);
		}
		
		return result;
	}
	
	/// <summary>
	/// Picks x across the camera view, clamped to −4.07..6.16, with fixed y and z. For example, a
	/// roll of −5 becomes −4.07.
	/// </summary>
	public Vector3 GetARandomPositionForItem()
	{
		Bounds ViewB = ROHelper.ViewPortInCamWorldBounds (null);
		float xx = Random.Range (ViewB.min.x, ViewB.max.x);
		
		xx = Mathf.Min (Mathf.Max (xx, -4.07f), 6.16f);
		return new Vector3(xx,0.73f,-2.5f);
		
	}
	
	public void EatCoinAtPosition(Vector3 pos)
	{
		// The eat effect is destroyed after 0.6 s, and the user is credited one coin.
		Transform effect = Instantiate (eatCoinEffectPrefab, pos, Quaternion.identity) as Transform;
		Destroy (effect.gameObject, 0.6f);
		PersistentSingleton<RKLogicManager>.Instance.ChangeUserCoins (1);
	}
	

	public void EndGame(){
		// gameEnded makes this run once, even if both the fall and spike death paths reach it.
		if (gameEnded == false) {
			gameEnded = true;
			RKUIManager.GetInstance ().ShowEndPage ();
			RKUIManager.GetInstance ().ShowPacket_InGame ();
			ShowAd_Interstitial ();
		}
	}
	
	/// <summary>
	/// Stops hero tweens, the paddle bounce and the jump coroutine so an in-flight jump can't land
	/// and score. Only the first call plays the death sequence, and paddle speed is forced to 0
	/// again after 1.3 s.
	/// </summary>
	public IEnumerator IEHeroSpikeAndDie(Transform hit){
		
		isDying = true;
		
		comboTransform.gameObject.SetActive (false);
		
		Instance.hero.transform.DOKill ();
		Instance.gameCam.DOShakePosition (0.2f, 2, 10, 90);
		if (nextMovePaddle != null) {
			nextMovePaddle.DOKill ();
		}
		StopCoroutine (jumpRoutine);
		
		if (isRipDropping == false) {
			
			PlayClip (clip_hitAndDie);
			
			
			isRipDropping = true;
			UpdatePaddleSpeed (0);
			UpdateWaveSpeed (0.4f);
			Instantiate (dieEffectPrefab, hero.transform.position, Quaternion.identity);
		
			hero.transform.DOScale (1.3f, 0.2f).SetEase (Ease.OutSine);
			
			hero.visual.GetComponent<tk2dSprite>().DOFade(0,0.2f);
			hero.visual.transform.GetChild(0).GetComponent<tk2dSprite>().DOFade(0,0.2f);
		
			yield return new WaitForSeconds (1.3f);
			UpdatePaddleSpeed (0);
			gameoverLabel.gameObject.SetActive (true);
			yield return new WaitForSeconds(0.6f);
			gameoverLabel.FindChild("Text").GetComponent<tk2dSprite>().DOFade(0f,0.2f);
			yield return new WaitForSeconds(0.6f);
			EndGame ();
		}
	}
	/// <summary>
	/// Volume rises by speed × MaxMusicVolume per second, capped at the maximum. At speed 1 it
	/// reaches full volume in about one second.
	/// </summary>
	private IEnumerator FadeInMusic(float speed, AudioSource Music, float MaxMusicVolume) {
		float Volume = 0f;
		Music.Play();
		while (Volume < MaxMusicVolume) {
			Volume += speed * Time.deltaTime * MaxMusicVolume;
			if (Volume > MaxMusicVolume) Volume = MaxMusicVolume;
			Music.volume = Volume;
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// The mirror of FadeInMusic: the source stops once the volume would drop below 0.
	/// </summary>
	private IEnumerator FadeOutMusic(float speed, AudioSource Music, float MaxMusicVolume) {
		float Volume = MaxMusicVolume;
		while (Volume > 0f ) {
			Volume -= speed * Time.deltaTime * MaxMusicVolume;
			if (Volume < 0) {
				Music.Stop();
				Volume = 0f;
			}
			Music.volume = Volume;
			yield return new WaitForEndOfFrame();
		}
	}
	/// <summary>
	/// This counter is static, so it persists across scene reloads. It starts at −2 and increments
	/// on each EndGame. C#'s −1 % 3 is −1 and 0 is excluded, so ads show on the 5th game end (value
	/// 3), the 8th (value 6) and so on.
	/// </summary>
	private static int showAd = -2;
	void ShowAd_Interstitial(){
		showAd++;
		if (showAd % 3 == 0 && showAd != 0) {
			TorsaVo.ZSDK.ShowAd_Interstitial ();
		}
	}
	/// <summary>
	/// Flips the travel direction of both lines together.
	/// </summary>
	public void ReverseDirection(){
		upLine.toRight = !upLine.toRight;
		bottomLine.toRight = !bottomLine.toRight;
	}
	
	/// <summary>
	/// Called by the sequence in UpdateBombField 0.2 s after the blocks start fading out.
	/// </summary>
	private void HideBombField(){
				bombField.gameObject.SetActive(false);
	}
}
