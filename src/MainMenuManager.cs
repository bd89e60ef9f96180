/*
 * Runs the main menu. On first show it plays a frame-driven intro: the logo sprites zoom in one
 * after another with camera shake, then the menu buttons and their labels are revealed left to
 * right with particles trailing them. _nState gates the menu buttons. It stays locked during the
 * intro, opens when the intro ends or Show is called, and each accepted press locks it again.
 * Update also handles the back key, closes the legal splash on touch and, after the intro, polls
 * the store sale badge. Cloud save and load pack or unpack the game's save files through a local
 * staging file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.IO;

public class MainMenuManager : MonoBehaviour {
	/// <summary>
	/// Button gate: -2 (Anim) during the intro, -1 (none) while presses are accepted, or the
	/// ButtonType of the last accepted press until ClearState resets it.
	/// </summary>
	public int _nState = (int)ButtonType.Anim;
	
	private enum ButtonType {
		Anim = -2,
		none = -1,

		Play = 0,
		Store = 1,
		Missios = 2,
		Options = 3,
		LeaderBoard = 4,
	}

	/// <summary>
	/// Values of _nCurAnimStep: Update runs the logo phase until RunAnimLogo switches to the menu
	/// phase.
	/// </summary>
	private const int _nAnimStepLogo = 0;
	private const int _nAnimStepMenu = 1;

	/// <summary>
	/// Counted down by one per frame, not per second: at 80 the intro waits 81 frames, until the
	/// value drops below zero.
	/// </summary>
	public float _fAnimDelay = 80.0f;
	private bool _bIsBtnAnim = true;
	public float _fShakeAmplitude = 0.1f;
	/// <summary>
	/// Menu reveal progress per second; the reveal ends when progress passes 1, so 0.15 takes about
	/// 6.7 seconds.
	/// </summary>
	public float _fAnimStep = 0.15f;
	/// <summary>
	/// Particles fire on one frame out of _nEmitIntervalTime + 1; with 2, every third frame.
	/// </summary>
	public int _nEmitIntervalTime = 2;
	private bool _bEmit = true;

	/// <summary>
	/// Logo progress per second; each logo phase ends when its progress passes 1, after 1 /
	/// _fAnimStepLogo seconds.
	/// </summary>
	public float _fAnimStepLogo = 0.015f;
	private bool _bIsAnimLogo = true;
	
	public int _nOnSaleUpdateIntervalTime = 100;
	private int _nOnSaleUpdateIntervalTimeStep = 100; //so it update immediately
	
	private static MainMenuManager _instance;
	
	private bool _bIsLoading;
	
	public PackedSprite[] _psBtnList;
	public SpriteText[] _stBtnTextList;
	
	public PackedSprite _psLogoShadow;
	public SimpleSprite _ssLogoJoyride;
	public SimpleSprite _ssLogoZombie;
	
	
	public PackedSprite _psStoreOnSale;
	
	public UIButton _btnPlay;
	public SimpleSprite _ssPlay;
	public UIButton _btnStore;
	public UIButton _btnMissions;
	public UIButton _btnOptions;
	public UIButton _btnLB;
   	public UIButton _btnICloud;
	
	public SpriteText _txtPowerCircle;
	public SpriteRoot _vailidPowerCircle;
	
	public UIButton _btnMoreGame;
	
	public ParticleEmitter _particleEffect;
	
	private float _fAnimStepping;
	private float _fBegin;
	
	/// <summary>
	/// Camera shake amplitude from before the intro, restored when the menu reveal ends; 0 means
	/// not yet captured, and Update then captures it.
	/// </summary>
	private float _fShakeAmplitudeInitial;
	
	public Animation _dirtAnim;
	private int _nEmitTime;
	
	private int _nCurAnimStep;
	private float _fAnimSteppingLogo = 0.0f;
	/// <summary>
	/// Logo phase: 0 zooms _ssLogoZombie, 1 zooms _ssLogoJoyride, 2 grows the shadow, 3 hands over
	/// to the menu reveal.
	/// </summary>
	private int _nAnimStepState=0;
	
	public SfxPlayer _logoSfxPlayer;
	public SfxPlayer _menuingSfxPlayer;
	
	private float _timePH =0.0f;
	
	void Awake() {
		_instance = this;
		_splashLegalInfo.SetActiveRecursively(false);
        AAds.PlayHaven.Show ("game_launch");

	}
	
	void Start () {
		// Buttons call back by method name, so these strings must match the handler names below.
		_btnPlay.scriptWithMethodToInvoke = this;
		_btnPlay.methodToInvoke = "OnPlayGame";
		_btnStore.scriptWithMethodToInvoke = this;
		_btnStore.methodToInvoke = "OnStore";
		_btnMissions.scriptWithMethodToInvoke = this;
		_btnMissions.methodToInvoke = "OnMissions";
		_btnOptions.scriptWithMethodToInvoke = this;
		_btnOptions.methodToInvoke = "OnOptions";
		
		_btnLB.Hide(true);
		
		//adjustment
		GameObject _PlayBtnUI = transform.Find("PlayBtn").gameObject;
		if(_PlayBtnUI!=null)
		{
			// Fixed local positions for three buttons, overriding their scene layout.
			_PlayBtnUI.transform.localPosition = new Vector3(144, -308, 0);
		}
		
		GameObject _OptionButton = transform.Find("OptionBtn").gameObject;
		if(_OptionButton!=null)
		{
			_OptionButton.transform.localPosition = new Vector3(-185, -332, 0);
		}
		
		GameObject _StoreButton = transform.Find("StoreBtn").gameObject;
		if(_StoreButton!=null)
		{
			_StoreButton.transform.localPosition = new Vector3(-205, -154, 0);
		}  
		
		
		
		
		GameObject aLBBtnUI = transform.Find("LBBtn").gameObject;
		if(aLBBtnUI != null)
		{
			aLBBtnUI.SetActiveRecursively(false);
		}
		
		_btnMoreGame.scriptWithMethodToInvoke = this;
		_btnMoreGame.methodToInvoke = "OnMoreGame";        
		_btnICloud.Hide(true);   
		_psStoreOnSale.gameObject.SetActiveRecursively(false);
		
		
		_btnLB.transform.parent.gameObject.SetActiveRecursively(false);
		_particleEffect.gameObject.SetActiveRecursively(false);
		_particleEffect.GetComponent<AutoDestoryObject>().lifeTime = float.MaxValue;
		
		_dirtAnim.animation["idle"].speed = 0.4f;
		
		// Starts at the logo phase; the two Init calls reset progress, truncate the buttons, clip
		// the labels and shrink the logos to zero scale.
		_nCurAnimStep = _nAnimStepLogo;
		
		InitAnimMenu();
		InitAnimLogo();  
		
		
		HideLoading();
		
		CopyRight();
		
		
		// Buttons stay locked until the menu reveal ends.
		_nState = (int)ButtonType.Anim;
	}
	
	void OnMoreGame()
	{
		
		// Build types containing one marker show a promo placement, one exact other build type
		// opens a store link, and any other build type does nothing.
		string aBuildType = AJavaTools.GetProperty("BUILD_TYPE");
		if(aBuildType.Contains("google"))
        {          
            AAds.PlayHaven.Show ("more_games");
        }
        else if(aBuildType == "amazon")
        {                     
            Application.OpenURL("amzn://apps/android?p=com.zenmetor.wasteland&showAll=1");
        }
   
	}                   
	
	void UpdateOnSale()
	{
		// With both defaults at 100, the check first passes on the second call (101 > 100). After
		// a reset to 0 the counter is raised to 1, so later refreshes come every 101 calls.
		if(_nOnSaleUpdateIntervalTimeStep > _nOnSaleUpdateIntervalTime)
		{
			OnSale();
			_nOnSaleUpdateIntervalTimeStep = 0;
		}
		
		_nOnSaleUpdateIntervalTimeStep++;
		
	}
	
	void OnSale()
	{
		// The badge shows when the store's onsale value is positive; zero or negative hides it.
		int onSale = StorePriceManager.GetFinalDataById("StoreOnSale", "onsale", 2);
		
  		if(onSale>0)
		{
			_psStoreOnSale.gameObject.SetActiveRecursively(true);
		}
		else
		{
			_psStoreOnSale.gameObject.SetActiveRecursively(false);
		}
	}
	
	//copy right info
	[SerializeField]
	public GameObject _splashLegalInfo = null;
	public float _legalInfoShowTime = 3.0f;
	private bool _canShowLegalInfo = true;
	/// <summary>
	/// Shows the legal splash only while it has not been dismissed and no tutorial is running. It
	/// closes after _legalInfoShowTime seconds via DelayedClose, or on the first finished touch in
	/// UpdateCopyRight. Either path clears _canShowLegalInfo, so later Show calls skip the splash.
	/// </summary>
	void CopyRight()
	{
		if (_canShowLegalInfo && !TutorialManager.Instance.IsInTutorialRun)
		{
			FlurryManager.Instance.AddEvent (new FlurryEvent1stCopyright());
			_splashLegalInfo.SetActiveRecursively(true);
			StartCoroutine(DelayedClose(_legalInfoShowTime));
		}
		else
		{
			_splashLegalInfo.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Brings the panel back to the origin and re-enables Update. ClearState unlocks the buttons at
	/// once, because the intro does not replay. The sale badge stays hidden until the next polled
	/// refresh, and the wallet button appears only when the store is closed.
	/// </summary>
	public void Show()
	{
		enabled = true;
		
		transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
        
		CopyRight();
		
		ClearState();
		
		_psStoreOnSale.gameObject.SetActiveRecursively(false);
		
		CheckICloud();
		
		if (StoreController.Instance.IsStoreOpen() == false)
		{
			GWalletHelper.SetupGGNButton (Screen.width / 5, Screen.height / 9, 21, 0, 0, 0, 0);
   			GWalletHelper.ShowGGN ();
		}
    }
    
    /// <summary>
    /// Moves the panel 10000 units up, off screen, instead of deactivating it, and disables Update
    /// so no input, polling or intro runs.
    /// </summary>
    public void Hide()
	{
		
		enabled = false;
		
		transform.localPosition = new Vector3(0.0f, 10000.0f, transform.localPosition.z);
		GWalletHelper.HideGGN ();

	}


	public void ShowLoading()
	{
		HideLoading();
		
		_bIsLoading = true;
	}
	
	public void HideLoading()
	{
		_bIsLoading = false;
	}
	
	/// <summary>
	/// Only the first touch is checked, and only its end dismisses the splash.
	/// </summary>
	void UpdateCopyRight()
	{
		if (_canShowLegalInfo)
		{
			
			if (Input.touchCount > 0)
			{
				Touch touch = Input.touches[0];
				if (touch.phase == TouchPhase.Ended)
				{
					_splashLegalInfo.SetActiveRecursively(false);
					_canShowLegalInfo = false;
				}
			}
		}
	}    
	
	void Update () {
		
		// Without a main camera nothing runs, since both the intro and shake capture read its
		// CarCamera.
		if (Game.Instance.MainCamera == null)
		{
			return;
		}
		
		// Captured only while the stored value is 0, so the pre-intro amplitude is kept once
		// found.
		if (_fShakeAmplitudeInitial == 0.0f)
		{
			CarCamera carCamera = Game.Instance.MainCamera.GetComponent<CarCamera>();
			if(carCamera != null)
			{
				_fShakeAmplitudeInitial = carCamera.ShakeAmplitude;
			}
		}
		
		// The back key is handled outside the play and ready states, even while the legal splash
		// is up.
		if(Game.Instance.gameState != Game.GameState.GS_Play && Game.Instance.gameState != Game.GameState.GS_Ready)
		{
			updateInput ();
		}

		UpdateCopyRight();
		
		// While the legal splash can still show, the intro and badge polling wait.
		if (_canShowLegalInfo)
		{
			return;
		}
		
		if(_bIsBtnAnim == false)
		{
			UpdateOnSale();
            UpdatePH();
			
		}
		else
		{
            // During the intro the more-games button and sale badge are forced off every frame;
            // RunAnimMenu turns the button back on when the reveal ends.
            _btnMoreGame.gameObject.SetActiveRecursively(false);
			_psStoreOnSale.gameObject.SetActiveRecursively(false);
			
			
			if(_fAnimDelay < 0)
			{
				// Both checks run in one frame, so when RunAnimLogo switches to the menu phase,
				// RunAnimMenu also runs on that same frame.
				if(_nCurAnimStep == _nAnimStepLogo)
				{
					RunAnimLogo();
				}
				if(_nCurAnimStep == _nAnimStepMenu)
				{
					RunAnimMenu();	
				}
			}
			else
			{
				_fAnimDelay--;
				// Labels stay inactive for the whole delay.
				foreach (SpriteText _text in _stBtnTextList)
				{
					_text.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
	
	void updateInput()
	{
		// The back key arrives as Escape. Only the first open layer is closed, in this order:
		// prestitial overlay, popup window, store, IAP store, task panel, options. With none open,
		// the player is asked whether to exit.
		if(Input.GetKeyUp(KeyCode.Escape)) 
		{
			
			if (AAds.Custom.IsActive("prestitial-bg")) 
			{

 				// hide all the images
				AAds.Custom.Hide ("prestitial-iap-0");
				AAds.Custom.Hide ("prestitial-iap-1");
				AAds.Custom.Hide ("prestitial-benefits");
				AAds.Custom.Hide ("prestitial-bg");
				
				// Game is told the display was dismissed. The wallet button returns only if
				// CAN_SHOW_GGN is set, which RunAnimLogo does when it finds the display already
				// active.
				Game.Instance.SendMessage("onGWalletDisplayDismissed", true);
				
				if (Game.CAN_SHOW_GGN == true)
				{
					
					
					// show the ggn button
   					GWalletHelper.SetupGGNButton (Screen.width / 5, Screen.height / 9, 21, 0, 0, 0, 0);
   					GWalletHelper.ShowGGN ();
					
				}
				
			}
			else if(PopupManager.Instance != null)
			{
				
				// The force-update window quits the app. Any other shown window is only closed.
				if (WindowManager.Instance.IsShowing())
				{
					string forceUpgradeString = LocaleManager.Instance.GetString("STR_FORCE_UPDATE_TITLE");
					
					if (WindowManager.Instance.IsShowing(forceUpgradeString))
					{
						AFlurry.EndSession ();
        				Application.Quit ();	
					}
					
					else 
					{
						PopupManager.Instance.ClosePopup();
					}
					
				}
				
				// in store
				
				else if(StoreController.Instance.Showing == true)
				{
					StoreController.Instance.CloseStorePanel();
				}
				
				else if(StoreController.Instance.ShowingIap == true)
				{
					StoreController.Instance.CloseStorePanel();
				}
				
                else if(InGameTaskUIController.Instance.Showing == true)
                {
					InGameTaskUIController.Instance.CloseAllTaskPanel();
                }
                
			
				else if(InGameMenuController.Instance._bIsMainMenu)
                    
				{
					InGameMenuController.Instance.CloseOptionMenu();
				}
				
				else
				{
					// The wallet button is hidden before the exit prompt; its yes button calls
					// CloseGame on Game.Instance by name.
					GWalletHelper.HideGGN();
                    
                    PopupManager.Instance.ShowTwoButtonPopup(
                        LocaleManager.Instance.GetString("STR_EXIT_GAME"),
                        LocaleManager.Instance.GetString("STR_EXIT_GAME_PROMPT"),
                        PopupManager.PopupType.Medium,
                        LocaleManager.Instance.GetString("STR_EXIT_GAME_EXIT"),
                        "CloseGame",
                        Game.Instance,
                        LocaleManager.Instance.GetString("STR_EXIT_GAME_NO")
                    );
				}
			}

		}
	}
	
	void UpdatePH()
	{
	}
	
	/// <summary>
	/// Resets to phase 0 with all three logo sprites at zero scale, so each stays invisible until
	/// its phase scales it.
	/// </summary>
	void InitAnimLogo()
	{
		_nAnimStepState = 0;
		_fAnimSteppingLogo = 0.0f;
		_bIsAnimLogo = true;
		
		_psLogoShadow.gameObject.transform.localScale = new Vector3(0, 0, 1.0f);
		_ssLogoJoyride.gameObject.transform.localScale = new Vector3(0, 0, 1.0f);
		_ssLogoZombie.gameObject.transform.localScale = new Vector3(0, 0, 1.0f);
	}
	
	void RunAnimLogo()
	{
		_fAnimSteppingLogo += Time.deltaTime * _fAnimStepLogo;
		
		// Zooms in from 6x toward 1x: progress 0 gives 6, 0.5 gives 3.5, and from 1 on the scale
		// clamps to 1.
		float scaleValue = 6.0f - 5.0f * _fAnimSteppingLogo;
		if( scaleValue < 1.0)
		{
			scaleValue = 1.0f;
		}
		
		if(_nAnimStepState == 0)
		{
			_ssLogoZombie.gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, 1);
		}
		
		if(_nAnimStepState == 1)
		{
			_ssLogoJoyride.gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, 1);
		}
		
		if(_nAnimStepState == 2)
		{
			// The shadow grows linearly with progress and stops at 0.85.
			scaleValue = _fAnimSteppingLogo;
			if(scaleValue > 0.85) scaleValue = 0.85f;
			
			_psLogoShadow.gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, 1);	
		}
		
		if(_nAnimStepState == 3)
		{
			// Phase 3 runs on one frame only, because the menu phase then takes over. Labels are
			// reactivated, the leaderboard group stays off and the menu sound starts.
			_nCurAnimStep = _nAnimStepMenu;
			
			BeforeRunAnimMenu();
			
			_menuingSfxPlayer.Play();
		
		}
		
		// A phase ends when progress passes 1; the two logo zooms each end with a camera shake and
		// the logo sound.
		if(_fAnimSteppingLogo > 1.0)
		{
			if(_nAnimStepState == 0 || _nAnimStepState ==1)
			{
				CarCamera carCamera = Game.Instance.MainCamera.GetComponent<CarCamera>();
				carCamera.Shake();
				carCamera.UpdateShakeMainMenu();
				carCamera.ShakeAmplitude = _fShakeAmplitude;
				
				_logoSfxPlayer.Play();
			}
			
			_fAnimSteppingLogo = 0.0f;
			_nAnimStepState++;
		}
		
		// Called on every logo frame. The prestitial is requested while no wallet display is
		// active, and if one is still not active, the wallet button is shown instead. If one is
		// active, CAN_SHOW_GGN lets the back-key handler show the button after dismissal.
		if (!GWalletHelper.IsGWalletDisplayActive ())
			GWalletHelper.ShowPrestitial ();
		
		if (!GWalletHelper.IsGWalletDisplayActive ())
		{
   			GWalletHelper.SetupGGNButton (Screen.width / 5, Screen.height / 9, 21, 0, 0, 0, 0);
   			GWalletHelper.ShowGGN ();
		}
		
		else
		{
			Game.CAN_SHOW_GGN = true;
			
		}

		// notifications -- show option
		string shownNotifs = PlayerPrefs.GetString ("ShownNotifications");
		if (shownNotifs != "true")
		{	
			AJavaTools.ShowAlert (Game.Instance.gameObject.name, LocaleManager.Instance.GetString ("STR_NOTIFICATIONS_OPTION"), LocaleManager.Instance.GetString ("STR_NOTIFICATIONS_PROMPT"), "OK", LocaleManager.Instance.GetString ("STR_NOTIFICATIONS_NO_THANKS"));
			PlayerPrefs.SetString ("ShownNotifications", "true");
		}
		
	}
	
	/// <summary>
	/// Resets reveal progress to 0, fully truncates the buttons and play sprite, clips the labels
	/// to nothing and hides the more-games button and power circle. _fShakeAmplitudeInitial returns
	/// to 0 so Update captures the camera amplitude again.
	/// </summary>
	void InitAnimMenu()
	{
		_fAnimStepping = 0.0f;
		_bIsBtnAnim = true;
		_fShakeAmplitudeInitial = 0.0f;
		
		_nEmitTime = 0;
		_bEmit = true;
		
		foreach (PackedSprite _btn in _psBtnList)
		{
			_btn.TruncateLeft(0);
		}
		
		_ssPlay.TruncateLeft(0);
		
		InitClip();
		
		_fBegin = -0.5f;
		
        _btnMoreGame.gameObject.SetActiveRecursively(false);
		_vailidPowerCircle.gameObject.SetActiveRecursively(false);
	}
	
	void InitClip()
	{
		// A zero-sized clip rectangle, moved into world space, hides each label's text; the labels
		// also stay inactive until BeforeRunAnimMenu.
		Vector3 _fWHRatio = new Vector3(0, 0, 0);
		foreach (SpriteText _text in _stBtnTextList)
		{
			Rect3D _newClippingRect = _text.ClippingRect;
			_newClippingRect.FromPoints(new Vector3(-_fWHRatio.x * 0.5f, _fWHRatio.y * 0.5f, 0.0f), new Vector3(_fWHRatio.x * 0.5f, _fWHRatio.y * 0.5f, 0.0f), new Vector3(-_fWHRatio.x * 0.5f, -_fWHRatio.y * 0.5f, 0.0f));
			_newClippingRect.MultFast(_text.transform.localToWorldMatrix);
			_text.ClippingRect = _newClippingRect;
			_text.gameObject.SetActiveRecursively(false);
		}
	}                      
	
	void BeforeRunAnimMenu()
	{
		foreach (SpriteText _text in _stBtnTextList)
		{
			_text.gameObject.SetActiveRecursively(true);
		}
		
		_btnLB.transform.parent.gameObject.SetActiveRecursively(false);
	}
	
	void RunAnimMenu()
	{
		CarCamera carCamera = Game.Instance.MainCamera.GetComponent<CarCamera>();
		
		if(_bIsBtnAnim)
		{
			_fAnimStepping += Time.deltaTime * _fAnimStep;
			
			foreach (PackedSprite _btn in _psBtnList)
			{
				// Progress from 0 to 1 is passed to TruncateLeft, so the buttons and play sprite
				// widen as it grows.
				_btn.TruncateLeft(_fAnimStepping);
			}
			
			_ssPlay.TruncateLeft(_fAnimStepping);
			
			_particleEffect.gameObject.SetActiveRecursively(true);
			
			_fBegin += _fAnimStepping;
			// Each label is clipped to a rectangle centred on it, with half-width 300 * progress
			// and half-height 60 in local units (150 by 60 at progress 0.5), then transformed to
			// world space.
			Vector3 _fWHRatio = new Vector3(1000 * _fAnimStepping, 200, 0);
			
			float k = 0.3f;
			
			foreach (SpriteText _text in _stBtnTextList)
			{
				Rect3D _newClippingRect = _text.ClippingRect;
				_newClippingRect.FromPoints(new Vector3(-_fWHRatio.x * k, _fWHRatio.y * k, 0.0f), new Vector3(_fWHRatio.x * k, _fWHRatio.y * k, 0.0f), new Vector3(-_fWHRatio.x * k, -_fWHRatio.y * k, 0.0f));
				_newClippingRect.MultFast(_text.transform.localToWorldMatrix);
				_text.ClippingRect = _newClippingRect;
				
				// The emitter moves with progress. At 0.5 it sits 70 units left of the label (-150
				// + 80) and 65 below it (20 + 500 * 0.09). Because it is set per label, it ends at
				// the last one.
				Vector3 _emitPos = new Vector3(_text.transform.position.x - _fWHRatio.x * k + 80.0f, (_text.transform.position.y - 20.0f) - (_fWHRatio.x * k * k), _particleEffect.transform.position.z);
				_particleEffect.transform.position = _emitPos;
				
				if(_bEmit)
				{
					ParticleEmitter[] _particleEmit = _particleEffect.gameObject.GetComponentsInChildren<ParticleEmitter>();
					foreach(ParticleEmitter _emitter in _particleEmit)
					{
						_emitter.Emit();
					}
				}
			}
			
			//add additional shake
			carCamera.Shake();
			carCamera.UpdateShakeMainMenu();
			carCamera.ShakeAmplitude = _fShakeAmplitude;
			
			// Starting from _bEmit true and a count of 0, emission happens on frames 1, 4, 7 and
			// so on when the interval is 2.
			_nEmitTime++;
			if(_nEmitTime > _nEmitIntervalTime)
			{
				_bEmit = true;
				_nEmitTime = 0;
			}
			else
			{
				_bEmit = false;
			}
		}
		
		// The end of the intro clamps progress, stops the shake and restores the captured
		// amplitude. It also unlocks the buttons through _nState = ButtonType.none.
		if (_fAnimStepping > 1.0)
		{
			// Runs on one frame only: clearing _bIsBtnAnim makes Update stop calling RunAnimMenu.
			carCamera.StopShake();
			
			_fAnimStepping = 1.0f;
			_bIsBtnAnim = false;
			
			_nState = (int)ButtonType.none;
			
			carCamera.ShakeAmplitude = _fShakeAmplitudeInitial;
			
			// Turns off emission on the effect and on every child emitter, so no particles follow
			// the finished menu.
			_particleEffect.emit = false;
			
			ParticleEmitter[] _particleEmit = _particleEffect.gameObject.GetComponentsInChildren<ParticleEmitter>();
			foreach(ParticleEmitter _emitter in _particleEmit)
			{
				_emitter.emit = false;
			}
			
			CheckICloud();
			
            _btnMoreGame.gameObject.SetActiveRecursively(true);
			_vailidPowerCircle.gameObject.SetActiveRecursively(false);
			
			// Once the menu is usable, points and pending purchases are requested.
			AAds.Tapjoy.GetPoints();
			AInAppPurchase.RequestPendingPurchases ();
		}
		
		
		
		
		
		if(!GWalletHelper.IsGWalletDisplayActive ())
   			GWalletHelper.ShowAd ("MAIN_GAME_SCREEN", 0, 0, 81);
		// 81 = center bottom
	}

	public void ClearState()
	{
		_nState = (int)ButtonType.none;
	}
	
	public void OnPlayGame () {
		
		// The ad is hidden even when the press is rejected; Play is accepted only while _nState is
		// none.
		GWalletHelper.HideAd ();
	
		if (_nState != (int)ButtonType.none)
		{
			return;
		}
		
		_nState = (int)ButtonType.Play;
		Game.Instance.PlayGame (true);
		
	}

	public void OnStore () {
		
		// Like Play, the ad is hidden before the gate check; the store panel opens only if a
		// StoreController exists.
		GWalletHelper.HideAd ();
		
		if (_nState != (int)ButtonType.none)
		{
			return;
		}
		
		_nState = (int)ButtonType.Store;
		
		if (StoreController.Instance != null)
		{
			StoreController.Instance.ShowStorePanel ();
		}
	}

	public void OnLeaderBoard () {

	}
	
	public void OnOptions () {
		
		// Unlike Play and Store, Options and Missions leave the ad up when pressed.
		if (_nState != (int)ButtonType.none)
		{
			return;
		}
		
		_nState = (int)ButtonType.Options;
		
		InGameMenuController.Instance.OpenOptionMenuWithMainMenu ();
	}
	
	public void OnMissions () {
		
		if (_nState != (int)ButtonType.none)
		{
			return;
		}
		
		_nState = (int)ButtonType.Missios;
		
		InGameTaskUIController.Instance.ShowUnlockTaskPanel ();
	}

	
	[SerializeField]
	private bool _pressed = false;
	
	[DoNotObfuscateAttribute]
	IEnumerator DelayedClose(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		_splashLegalInfo.SetActiveRecursively(false);
		_canShowLegalInfo = false;
	}
	
	public void CheckICloud()
	{
		// The major version is the text before the first dot of the last space-separated word of
		// the OS string: a string ending in 6.1.2 gives 6. If parsing fails, TryParse leaves 0, so
		// the button is hidden, as for any major version below 5.
		string operatingSystemVer = SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.LastIndexOf(' ') + 1);
		string[] operatingSystemVerArray = operatingSystemVer.Split('.');
		int sysCode = 4;
		int.TryParse(operatingSystemVerArray[0], out sysCode); 
		if (sysCode < 5)
		{
			_btnICloud.Hide(true);  
		}
		else
		{
			// Checking the ICloud Storage available
			// Available Issues: To use iCloud, the user must be signed into a valid iCloud account
			FileManager.CheckCloudStorageAvailability();
			_btnICloud.Hide(!FileManager.CloudStorageAvailable);
		}
		Debug.Log("CheckICloud(): " + sysCode + " CloudStorageAvailable: " + FileManager.CloudStorageAvailable);
	}
		
	void ShowICloudScreen()
	{
		// The Load and Save buttons call ICloudLoadButton and ICloudSave on this object by name,
		// so those private methods need no direct callers.
		PopupManager.Instance.ShowThreeButtonPopup(
			string.Empty,
			"STR_ICLOUD_PROMPT",
			PopupManager.PopupType.Medium,
			"STR_ICLOUD_BUTTON_LOAD",
			"ICloudLoadButton",
			this,
			"STR_ICLOUD_BUTTON_SAVE",
			"ICloudSave",
			this);       
	}
	
	// Cloud Save
	private const string kCloudSaveName = "save.data";
	private static string ICloudSaveFilePath
	{
		get
		{
			// Local staging file used by both cloud load and cloud save.
			return Path.Combine (Application.persistentDataPath, kCloudSaveName);
		}
	}
	
	private void ICloudLoadButton()
	{
		PopupManager.Instance.ClosePopup();
		// Closes the prompt first, then loads in a coroutine because the cloud calls answer
		// through callbacks.
		StartCoroutine(ICloudLoad());
	}
	
	private IEnumerator ICloudLoad()
	{
		// Check for internet connection
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{  
			// Check whether iCloud Storage is available on the system, e.g. whether the device has an Internet connection
			if (FileManager.CloudStorageAvailable)
			{
				string cloudSavePath = null;
				bool fileExists = true;
			
				// The callback reports either the cloud path or that the file is missing; the loop
				// below yields one frame at a time until one of those arrives.
				FileManager.FindFilePathInCloud(kCloudSaveName, delegate(FileData fileData)
				{
					if (fileData.Exists)
						cloudSavePath = fileData.Path;
					fileExists = fileData.Exists;
				});
				while (String.IsNullOrEmpty(cloudSavePath) && fileExists)
					yield return null;

				if (fileExists)
				{
					Debug.Log("iCloudLoad(): File Found In iCloud");
					byte[] fileBuffer = null;
					bool loadComplete = false;
					// Same pattern: frames are yielded until the load callback sets loadComplete.
					FileManager.LoadFile(cloudSavePath, delegate(FileData result) {
						fileBuffer = result.Data;
						loadComplete = true;
					});
					while (!loadComplete)
						yield return null;
					
					Debug.Log("iCloudLoad(): Load complete");
					if (fileBuffer != null)
					{
						// File Loaded
						SaveDocument.FromRawBytes(fileBuffer).Save(ICloudSaveFilePath);
						SaveUtils.UnpackSaveDocument(ICloudSaveFilePath);
						
						Game.Instance.Load();
						FlurryManager.Instance.Load();
						TaskManager.Instance.Load();
                        
		                ABTestManager.Instance.Load();
						
						// update store
						if (StoreController.Instance != null && StoreController.Instance.Showing)
						{
							// Open store panels are refreshed so item states match the loaded
							// save.
							StoreController.Instance.UpdateAllSkillItemState();
							StoreController.Instance.UpdateAllVehicleItemState();
							StoreController.Instance.UpdateAllIapItemState();
							
							StoreController.Instance.UpdateAllRemoteIAPInfo();
						}
						
						PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_ICLOUD_PROMPT_LOAD_FINISH", PopupManager.PopupType.Medium);
					}
					else
					{
						// Failed: probably because it's iPhone 3G or 3Gs with iOS 4 and there is no Network Connection
						PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_ICLOUD_PROMPT_FAIL_CONNECTION", PopupManager.PopupType.Medium);
						
						yield break;
					}
				}
				else
				{
					Debug.Log("iCloudLoad(): File Not Found In iCloud");
					PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_ICLOUD_PROMPT_FAIL_FILE", PopupManager.PopupType.Medium);
				}
			}
			else
			{
				PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_ICLOUD_PROMPT_FAIL_CONNECTION", PopupManager.PopupType.Medium);
			}
		}
		else
		{
			PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_NO_INTERNET", PopupManager.PopupType.Medium);
		}
	}
	
	private void ICloudSave()
	{
		PopupManager.Instance.ClosePopup();
		
		// Check for internet connection
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{ 
			// Check whether iCloud Storage is available on the system, e.g. whether the device has an Internet connection
			if (FileManager.CloudStorageAvailable)
			{
				// The cloud destination mirrors the local staging path.
				string filePath = FileManager.ConvertLocalPathToCloudPath (ICloudSaveFilePath);
        		string[] filenames = new string[] 
				{ 
					FlurryManager.SaveFileName,
					Game.SaveFileName,
					ABTestManager.SaveFileName,
					TaskManager.SaveFileName
				};
				// Only these four save files are packed, after the game writes its progress. If
				// packing returns null, the save is skipped without a popup.
				Game.Instance.SaveImmediately();
				SaveDocument save = SaveUtils.PackSaveDocument(filenames);
				
				if (save != null)
				{
					// saving
					FileManager.SaveFile(filePath, save.ToRawBytes());
					
					// The popup reports only that saving started; SaveFile gives no completion
					// result here.
					PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_ICLOUD_PROMPT_SAVE_START", PopupManager.PopupType.Medium);
				}

			}
			else
			{
				PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_ICLOUD_PROMPT_FAIL_CONNECTION", PopupManager.PopupType.Medium);
			}
		}
		else
		{
			PopupManager.Instance.ShowSimplePopup(string.Empty, "STR_NO_INTERNET", PopupManager.PopupType.Medium);
		}
	}
	
	public static MainMenuManager Instance
	{
		get
		{
			// Set in Awake; null before any instance has woken.
			return _instance;
		}
	}
	
	/// <summary>
	/// Lets other code reset or clear the legal-splash flag; while it is true, Update pauses the
	/// intro and badge polling.
	/// </summary>
	public bool CanShowLegalInfo
	{
		get
		{
			return _canShowLegalInfo;
		}
		set
		{
			_canShowLegalInfo = value;
		}
	}
}
