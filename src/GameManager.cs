using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using System;

#if UNITY_IPHONE
using UnityEngine.iOS;
#endif

public class GameManager : MonoBehaviour {

	
	public const string highestDistancePP = "HighestDistance";
	private int frameCounter = 0;
	private bool showInterstitialOnRestart;
	private Vector3 lastVotePos = Vector3.zero;
	public bool startGame = true;

	public static bool isMenu = true;
	public static bool isSoundOn = true;
	public enum PickupObstacles{
		MEXICAN_HAT = 0,
		MARACCA_LHS,
		MARACCA_RHS,
		COWBOY_HAT,
		COWBOY_LHS,
		COWBOY_RHS,
		BUILDERS_HAT,
		BRICK_LHS,
		BRICK_RHS,
		SPACE_HELMET,
		USA_FLAG_LHS,
		USA_FLAG_RHS,
		RAINBOW_LHS,
		RAINBOW_RHS,
		COUNT
	}


	private Color[] skyGradientColors = { new Color ( 0.4f, 0.75f, 0.93f ),
										  new Color ( 1.0f, 0.8f,  0.5f ),
										  new Color ( 1.0f, 0.7f,  0.5f ),
										  new Color ( 0.1f, 0.3f,  0.5f ),
										  new Color ( 0.0f, 0.3f,  0.3f ),
										  new Color ( 0.0f, 0, 0, 1.0f),
										  new Color ( 0.3f, 0, 0.3f, 1.0f),
										  new Color ( 0.8f, 0.5f, 0, 1.0f),
										  new Color ( 1.0f, 0.9f, 0, 1.0f)
										} ;

	private float[] skyGradientDistances = 
	{ 
		40.0f, 
		60.0f, 
		100.0f, 
		300.0f, 
		440.0f,
		650.0f,
		1500.0f,
		2000.0f,
		2500.0f
	};	
		 


	private float[] pickupObstacleYPositions = 
	{
		40.0f,
		80.0f,
		85.0f,
		120.0f,
		150.0f,
		155.0f,
		180.0f,
		270.0f,
		275.0f,
		710.0f,
		900.0f,
		920.0f,
		1100.0f,
		1105.0f
	};

	#region "Camera Things"
	private Camera mainCamera;
	private AttachedCamera cameraScript;
	#endregion
	#region "SCRIPT_REFS"

	private MarkerLineManager lineManager;
	private PopUpManager popupManager;
	private TutorialManager tutorialManager;
	private SupersonicManager supersonicManager;
	private ScreenShotManager screenshotManager;
	public JumpApproval jumpApproval;
	private WhiteFlash whiteFlash;
	public GameObject quadForScreenshot;
	private GameCenterPluginManager gameCenterPluginManagerScript;

	private List<GameCenterPluginManager.FriendScore> friendScores;

	private int  friendScoresColorAlternator = 0;
	private List<FriendHighScore> friendHighScoreBarReferences;

	#endregion
	#region "Trump"
	public GameObject trump;
	public GameObject vote;
	Trump trumpScript;
	public GameObject tutorialPopup;
	public GameObject tutorialPopupCloseButton;
	#endregion


	#region "MEXICAN_HAT"
	public GameObject mexicanHat;
	public GameObject maraccasLHS;
	public GameObject maraccasRHS;
	#endregion

	#region "COWBOY_HAT"
	public GameObject cowboyHat;
	public GameObject cowboyLHS;
	public GameObject cowboyRHS;
	#endregion


	#region "BUILDERS_HAT"
	public GameObject buildersHat;
	public GameObject brickLHS;
	public GameObject brickRHS;
	#endregion

	#region "SPACE_HAT"
	public GameObject spaceHat;
	#endregion

	#region "USA"
	public GameObject usaFlagLHS;
	public GameObject usaFlagRHS;
	#endregion


	#region "RAINBOW"
	public GameObject rainbowLHS;
	public GameObject rainbowRHS;
	#endregion
	

	#region "SCORES"
	public int rotations = 0;
	public int bounces = 0;
	public int score = 0;
	public float approvalRating = 0;
	#endregion	

	#region "GAME"
	float curTimeToRestart = 2.0f;
	float timeToRestart = 2.0f;
	public bool endGame = false;
	public ParticleSystem[] particles;
	public AudioSource endMusic;
	public AudioSource hurtSound;
	public AudioSource collectVote;
	public AudioSource[] pickupSounds;
	#endregion

	#region "SHOW_MESSAGES"
	float endMessageAppearTime = 1.0f;
	float curEndMessageTime = 0.0f;
	Vector3 endMessageInactivePosition;
	Vector3 endMessageActivePosition;

	float polaroidAddedScale = 1.0f;
	float polaroidMoveTime = 0.5f;
	float polaroidScaleTime = 1.0f;
	float polaroidMoveCoolDown = 1.0f;
	float showScreenshotCooldown = 1.0f;

	public GameObject polaroidBackground;
	public GameObject polaroidInternalQuad;
	Vector3 polaroidBackgroundActivePosition;
	Vector3 polaroidBackgroundInactivePosition;
	Vector3 polaroidOrigScale;
	Quaternion polaroidRotation;
	float curPolaroidMoveTime;
	bool polariodAutoTriggerPostToSocial;

	float curPolaroidScaleTime;

	public bool isShowingScreenShot = false;
	bool isPolaroidInitialised = false;
	float curPolaroidMoveCoolDown = 0.0f;
	float curShowScreenshotCooldown = 0.0f;


	float rotIterAppearTime = 2.0f;
	float rotIterCurAppearTime = 0.0f;
	public GameObject trampolineCanvas;
	public GameObject trampolineCanvasTorn;

	public TextMesh votesText;
	public TextMesh bounceText;
	public TextMesh endMessage;
	public TextMesh rotationIteratorText;
	public GameObject friendHighScoreBar;
	private GameObject[] friendHighScoreBarBuffer;
	private int friendHighScoreBarBufferCount = 0;

	private Vector3 rotIterOrigScale = Vector3.one;
	private Vector3 rotIterCurrentAddedScale = Vector3.one;
	private float rotIterAddedScale = 0.002f;
	private Color rotIterOrigColor;
	#endregion



	#region "BACKGROUND_OBJECTS"
	public GameObject ShopItemSofa;
	public GameObject ShopItemBath;
	public GameObject ShopItemPiggyBank;
	public GameObject ShopItemPinata;
	public GameObject ShopItemGnome;
	public GameObject ShopItemDog;
	public GameObject ShopItemFountain;
	public GameObject ShopItemCar;
	public GameObject ShopItemJet;

	private const float friendHighScoreBarPosX = -1.849f;
	#endregion


	#region "LERPING"
	private float lerpFromPos;
	private float lerpToPos;
	private int currentSkyGradientIndex = 0;
	private float lerpSkyColorAmt = 0;
	#endregion

	public Button[] menuObjects;
	float curMenuFadeTime = 0;
	float menuFadeTime = 1.0f;
	float menuFadeOutTime = 0.25f;

	float curEndMenuFadeTime = 1.0f;
	float curEndGameFadeInDelay = 0;
	float endGameFadeInDelay = 2.0f;
	#region "PICKUP_OBSTACLES"
	private GameObject[] pickupObstacleArrayEquipped;
	private GameObject[] pickupObstacleArrayToCollect;
	#endregion

	#region "COLLECTABLES"
	float voteSpacingY = 4.0f;
	int totalVotes = 50;
	int voteCount = 0;
	int votesCreated = 0;
	GameObject[] voteBuffer = null;
	int currentVoteBufferIndex = 0;
	float voteIncreaseSpacingYFactor = 0.25f; //CLOSER TOGETHER YO
	#endregion

	#region "REACT_TO_VOTE"
	private string needMoreSpinsTipText = "NEED MORE SPINS!";
	private string goodSpinResultText = "GOOD!";
	private string greatSpinResultText = "AWESOME!";
	private float spinFeedbackTextTimer = 0;
	private bool showingSpinFeedbackText = false;
	private float spinFeedbackTextDelay = 1.0f;
	private bool tutorialShowing = false;
	private float curTutShowCooldown = 0;
	private float tutorialShowSecs = 3.5f;
	private float tutShowCooldown = 1.0f;
	bool hasRegisteredForNotification { get { if (PlayerPrefs.HasKey("GM_hrfn")) return true; PlayerPrefs.SetInt("GM_hrfn", 1); return false; } }
	#endregion

	public bool updatingBackgrounds = true;
	public bool waitingForAd = false;
	public static bool cameFromShop;

	private bool hasUnlockedItemsToReveal = false;
	private bool revealUnlockedItems = false;
	private int revealUnlockedItemIndex = 0;
	private float? revealUnlockedItemShowMoveToXPos;
	private const float revealUnlockedItemShowSecs = 0.5f;
	private float revealUnlockedItemShowSecsCounter = 0f;
	private Vector3 revealUnlockedItemStartPos = Vector3.zero;
	private Vector3 revealUnlockedItemEndPos = Vector3.zero;
	private float revealUnlockItemFraction = 0f;
	public AudioSource ShopRevealSFX;
	public ShopButtonNotification ShopButtonNotification;
	public ShopButtonNotification ShopButtonEndGameNotification;

	private bool cameraFollowTrump = false;
	private bool cameraCompletedStartZoomCallonce = true;

	void OnEnable()
	{
		// Listen for Etceteras alert buttons being clicked
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += GameManagerHandleAlertButtonClick;
	}
	
	
	void OnDisable()
	{
		// Remove the event handler when this object is disabled
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= GameManagerHandleAlertButtonClick;
	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Time.maximumDeltaTime = 0.06666667f; // To handle stutters
		
		PopupDialogManager.SetAlertTheme ();
	
		#region "GETTING_REFERENCES_TO_COMPONENTS"

		mainCamera = Camera.main;
		trumpScript = trump.GetComponent<Trump>();
		lineManager = GameObject.FindObjectOfType<MarkerLineManager>();
		popupManager = GameObject.FindObjectOfType<PopUpManager>();
		cameraScript = GameObject.FindObjectOfType<AttachedCamera>();
		tutorialManager = GameObject.FindObjectOfType<TutorialManager>();
		gameCenterPluginManagerScript = GameObject.FindObjectOfType<GameCenterPluginManager>();
		screenshotManager = GameObject.FindObjectOfType<ScreenShotManager>();
		supersonicManager = GameObject.FindObjectOfType<SupersonicManager>();
		whiteFlash = GameObject.FindObjectOfType<WhiteFlash>();
		jumpApproval = GameObject.FindObjectOfType<JumpApproval>();

		if ((friendScores == null || friendScores.Count == 0)) {
						friendScores = gameCenterPluginManagerScript.GetFriendsHighScore();
                   
						if (friendScores != null) {
								CreateFriendsScoreBarBuffer (friendScores.Count);
						}
					}
		#endregion 

		vote.SetActive(false);

		quadForScreenshot.GetComponent<Renderer>().sortingLayerName = "Default";
		quadForScreenshot.GetComponent<Renderer>().sortingOrder = 0;
		//Keep track of number of games played
		GameStateManager.gamesPlayedThisSession++;
		//Reset number of rotations
		GameStateManager.NumberOfSuccessfulRotationsThisGame = 0;
		endMessage.gameObject.SetActive(false);
		rotationIteratorText.gameObject.SetActive(false);

		if(!GameStateManager.IsFirstSession()){
			NotificationManager.ClearNotifications();
		}

		var day = 1 * 60 * 60 * 24; // 1 day

		NotificationManager.SetNotification(day , "Continue your campaign, Make America great again... again!");     
		NotificationManager.SetNotification(day * 5, "The Trumpoline is getting rusty! Come on and play!");
		NotificationManager.SetNotification(day *7, "Haven't seen you in a while. Your country needs you..ish!");
		NotificationManager.SetNotification(day * 30, "Feeling politically charged? Come on back, ya hear?!");
		NotificationManager.SetNotification(day * 150, "Well the election is probably over by now... but care to play?");
		
		supersonicManager.Initilise();

		//Set Analytics
		FlurryAnalyticsManager.Initilise();


		GameStateManager.SetFirstSession();
		InitialiseMenu();
		InitialiseGame();
		StartFirstLoad();

		if(isMenu)
		{
			ShopButtonNotification.ShowNotificationIfCanAffordItem();

			lineManager.gameObject.SetActive(false);
			trumpScript.acceptingInput = false;
			RateGame ();
		}
		else
		{
			CreateVotes();

			if ( GameStateManager.GetGamesPlayed () == 2)
			{
				tutorialManager.ShowTutScreen (TUTSCREEN.LAND_TO_WIN);
				tutorialShowing = true;
				curTutShowCooldown = tutShowCooldown;
				GameStateManager.SetShownTutorial();
			}

			if ( GameStateManager.GetGamesPlayed () == 7)
			{
				tutorialManager.ShowTutScreen (TUTSCREEN.SPIN_TO_WIN);
				tutorialShowing = true;
				curTutShowCooldown = tutShowCooldown;
			}

		}

		if(!GameStateManager.IsFirstPlay()){
			if(!GameStateManager.HasRemovedAds() && supersonicManager.CanShowInterstitialAd() && !cameFromShop){
				Application.LoadLevel(1);
			}

			if(!GameStateManager.HasRedirectedToStore() && ShopManager.CanAffordItem())
			{
				isMenu = true;
				AttachedCamera.startGame = true;
				GameStateManager.SetHasRedirectedToStore();
				Application.LoadLevel(2);
			}
		}

		cameFromShop = false;

		jumpApproval.gameObject.SetActive(false);
	}

	private void CreateFriendsScoreBarBuffer(int bufferCount){

		if (bufferCount == 0)
			return;

		friendHighScoreBarBuffer = new GameObject[bufferCount];
		Vector3 pos = friendHighScoreBar.transform.position;
		for ( int i=0; i<bufferCount ; i++) {
						friendHighScoreBarBuffer [i] = (GameObject)Instantiate(friendHighScoreBar);
				friendHighScoreBarBuffer [i].transform.position = new Vector3 (-9999f, pos.y, pos.z);
		}
	}


	private void CheckAndPlaceLawnItems(){
		if (ShopItemPiggyBank != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.PiggyBank)) {
				ShopItemPiggyBank.SetActive (true);
			} else {
				ShopItemPiggyBank.SetActive (false);
			}
		}

		if (ShopItemPinata != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Pinata)) {
				ShopItemPinata.SetActive (true);
			} else {
				ShopItemPinata.SetActive (false);
			}
		}
		if (ShopItemBath != null){

			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Bath)) {
				ShopItemBath.SetActive (true);
			} else {
				ShopItemBath.SetActive (false);
			}
		}

		if (ShopItemDog != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Dog)) {
				ShopItemDog.SetActive (true);
			} else {
				ShopItemDog.SetActive (false);
			}
		}

		if (ShopItemGnome != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Gnome)) {
				ShopItemGnome.SetActive (true);
			} else {
				ShopItemGnome.SetActive (false);
			}
		}
		if (ShopItemSofa != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Sofa)) {
				ShopItemSofa.SetActive (true);
			} else {
				ShopItemSofa.SetActive (false);
			
			}
		}

		if (ShopItemFountain != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Fountain)) {
				ShopItemFountain.SetActive (true);
			} else {
				ShopItemFountain.SetActive (false);
			
			}
		}
		if (ShopItemCar != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Car)) {
				ShopItemCar.SetActive (true);
			} else {
				ShopItemCar.SetActive (false);
			
			}
		}

		if (ShopItemJet != null){
			if (ShopManager.HasUnlockedItem (ShopManager.ShopItemID.Jet)) {
				ShopItemJet.SetActive (true);
			} else {
				ShopItemJet.SetActive (false);
			
			}
		}
	}

	void InitialiseGame ()
	{
		Vector3 cornerTopRight = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, mainCamera.pixelHeight, 0.0f));
		Vector3 cornerTopLeft = mainCamera.ScreenToWorldPoint(new Vector3(0, mainCamera.pixelHeight, 0.0f));
		Vector3 cornerMiddleCenter = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight*0.8f, 0.0f));
		Vector3 cornerHalfCenter = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight*0.85f, 0.0f));

		bounceText.transform.position = new Vector3(cornerTopLeft.x, cornerTopLeft.y, bounceText.transform.position.z);

		endMessageActivePosition = new Vector3(cornerMiddleCenter.x, cornerMiddleCenter.y, endMessage.transform.position.z);
		endMessageInactivePosition = new Vector3(cornerMiddleCenter.x, cornerMiddleCenter.y + 1.0f, endMessage.transform.position.z);

		endMessage.transform.position = endMessageActivePosition;
		endMessageActivePosition = endMessage.transform.localPosition;
		endMessage.transform.position = endMessageInactivePosition;
		endMessageInactivePosition = endMessage.transform.localPosition;

		rotationIteratorText.transform.position = new Vector3(cornerHalfCenter.x, cornerHalfCenter.y, rotationIteratorText.transform.position.z);
		rotIterOrigScale = rotationIteratorText.transform.localScale;
		rotIterCurrentAddedScale = rotIterOrigScale;
		rotIterOrigColor = rotationIteratorText.color;
		rotationIteratorText.color = new Color(rotIterOrigColor.r, rotIterOrigColor.g, rotIterOrigColor.b, 0.0f);
		rotationIteratorText.text = ( rotations.ToString() + " Flips" );



		for(int i = 0 ; i < particles.Length ; i++){
			particles[i].gameObject.SetActive(false);
		}


		pickupObstacleArrayEquipped = new GameObject[(int)PickupObstacles.COUNT];
		pickupObstacleArrayToCollect = new GameObject[(int)PickupObstacles.COUNT];

		pickupObstacleArrayEquipped[(int)PickupObstacles.MEXICAN_HAT] = mexicanHat;
		pickupObstacleArrayEquipped[(int)PickupObstacles.BUILDERS_HAT] = buildersHat;
		pickupObstacleArrayEquipped[(int)PickupObstacles.SPACE_HELMET] = spaceHat;
		
		pickupObstacleArrayEquipped[(int)PickupObstacles.MARACCA_LHS] = maraccasLHS;
		pickupObstacleArrayEquipped[(int)PickupObstacles.MARACCA_RHS] = maraccasRHS;
		
		pickupObstacleArrayEquipped[(int)PickupObstacles.COWBOY_HAT] = cowboyHat;
		pickupObstacleArrayEquipped[(int)PickupObstacles.COWBOY_LHS] = cowboyLHS;
		pickupObstacleArrayEquipped[(int)PickupObstacles.COWBOY_RHS] = cowboyRHS;

		pickupObstacleArrayEquipped[(int)PickupObstacles.BRICK_LHS] = brickLHS;
		pickupObstacleArrayEquipped[(int)PickupObstacles.BRICK_RHS] = brickRHS;

		pickupObstacleArrayEquipped[(int)PickupObstacles.USA_FLAG_LHS] = usaFlagLHS;
		pickupObstacleArrayEquipped[(int)PickupObstacles.USA_FLAG_RHS] = usaFlagRHS;

		pickupObstacleArrayEquipped[(int)PickupObstacles.RAINBOW_LHS] = rainbowLHS;
		pickupObstacleArrayEquipped[(int)PickupObstacles.RAINBOW_RHS] = rainbowRHS;

		CreatePickups();
		ResetAllEquippedPickups();
		ResetAllToCollectPickups();

		CheckShowTutorial();
		

		
		Vector3 pos = friendHighScoreBar.transform.position;
		friendHighScoreBar.transform.position = new Vector3 (-99999f, pos.y, pos.z);
		lineManager.gameObject.SetActive(false);
		CheckAndPlaceLawnItems ();
	}
	
	void InitialiseMenu()
	{
		polaroidBackground.SetActive(false);
		polaroidInternalQuad.SetActive(false);

		for(int i = 0 ; i < menuObjects.Length ; i++){
			Vector3 pos;
			float storedZ = menuObjects[i].transform.position.z;
			switch(menuObjects[i].type){
			case ButtonType.LOGO:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight*0.9f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.RESTART_TEXT:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight*0.88f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				menuObjects[i].gameObject.SetActive(false);
				break;
			case ButtonType.MENU:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.1f, mainCamera.pixelHeight*0.95f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				menuObjects[i].gameObject.SetActive(false);
				break;
			case ButtonType.TAP_TO_PLAY:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight* 0.85f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.SOUND:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.1f, mainCamera.pixelHeight*0.05f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.SHOP:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.26f, mainCamera.pixelHeight*0.05f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.START_GAME:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight*0.058f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.LEADERBOARD:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.74f, mainCamera.pixelHeight*0.05f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.ACHIEVEMENT:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.9f, mainCamera.pixelHeight*0.05f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				break;
			case ButtonType.RESTART:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.5f, mainCamera.pixelHeight*0.1f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				menuObjects[i].gameObject.SetActive(false);
				break;
			case ButtonType.SHOP_ENDGAME:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.125f, mainCamera.pixelHeight*0.075f, 0.0f));
                menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
                menuObjects[i].gameObject.SetActive(false);
				break;
			case ButtonType.SHARE_BUTTON:
				pos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.875f, mainCamera.pixelHeight*0.075f, 0.0f));
				menuObjects[i].transform.position = new Vector3(pos.x, pos.y, storedZ);
				menuObjects[i].gameObject.SetActive(false);
				break;
			case ButtonType.SHARE:
				menuObjects[i].gameObject.SetActive(false);
				break;
			case ButtonType.NULL:
				menuObjects[i].gameObject.SetActive(false);
				break;
			}
		}
	}

	void StartFirstLoad()
	{
		for(int i = 0 ; i < menuObjects.Length ; i++){
			SpriteRenderer spriteRenderer = menuObjects[i].gameObject.GetComponent<SpriteRenderer>();
			if(spriteRenderer != null){
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.0f);
			}

			TextMesh textMesh = menuObjects[i].gameObject.GetComponent<TextMesh>();
			if(textMesh != null){
				textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.0f);
			}
			Collider collider = menuObjects[i].gameObject.GetComponent<Collider>();

			if(collider != null){
				collider.enabled = false;
			}
		}
	}

	public void StartShowingUI()
	{
		hasUnlockedItemsToReveal = ShopManager.GetUnlockedItemsToReveal().Count > 0;

		if (hasUnlockedItemsToReveal) {
			revealUnlockedItemIndex = 0;
			revealUnlockedItems = true;
		} else {

			InitialiseMenu ();

			curMenuFadeTime = menuFadeTime;

			for (int i = 0; i < menuObjects.Length; i++) {
				Collider collider = menuObjects[i].gameObject.GetComponent<Collider> ();
			
				if (collider != null) {
					collider.enabled = true;
				}
			}
		}
	}

	public void CameraCompletedStartZoom()
	{
		if (cameraCompletedStartZoomCallonce) {
			cameraCompletedStartZoomCallonce = false;
			if(friendHighScoreBarReferences!=null){
				foreach (FriendHighScore friendHighScore in friendHighScoreBarReferences) {
						friendHighScore.AlignScoreTextToLeftEdge();
				}
			}
			jumpApproval.gameObject.SetActive(true);
			jumpApproval.Activate();
		}


    }

	public void StartGame()
	{
		Debug.Log ("STARTING GAME HERE");

		CreateVotes();
		lineManager.gameObject.SetActive(false);
		trumpScript.acceptingInput = true;
		isMenu = false;
		curMenuFadeTime = menuFadeOutTime;
		cameraScript.StartFollowingPlayer();
		AttachedCamera.startGame = false;

		this.ShopButtonNotification.HideNotifications ();


		if(GameStateManager.IsFirstPlay())
		{
			tutorialManager.ShowTutScreen (TUTSCREEN.HOLD_TO_SPIN);
			tutorialShowing = true;
			curTutShowCooldown = tutShowCooldown;
		}

	}

	public void ShowJumpApproval(float approvalPercent){
		jumpApproval.ShowJumpApprovalBar(approvalPercent);
	}
	
	bool TutorialIsShowing ()
	{
		return false;
	}
	void CheckShowTutorial ()
	{

	}

	void ResetAllEquippedPickups()
	{
		for(int i = 0 ; i < pickupObstacleArrayEquipped.Length ; i++){
			pickupObstacleArrayEquipped[i].SetActive(false);
			Pickup pickup = pickupObstacleArrayEquipped[i].GetComponent<Pickup>();
			pickup.SetPickupID(i);
			BoxCollider2D collider = pickupObstacleArrayEquipped[i].GetComponent<BoxCollider2D>();
			collider.enabled = false;
		}
	}
	void ResetAllToCollectPickups()
	{
		for(int i = 0 ; i < pickupObstacleArrayToCollect.Length ; i++){
			pickupObstacleArrayToCollect[i].SetActive(true);
			Pickup pickup = pickupObstacleArrayToCollect[i].GetComponent<Pickup>();
			pickup.SetPickupID(i);
		}
	}
	bool IsShowingSpinFeedbackText(){
		return false;
	}
	

	public void ShowScreenShot(bool triggerPostToSocial = false)
	{
		if(curPolaroidMoveCoolDown <= 0 && curPolaroidScaleTime <= 0)
		{
				curShowScreenshotCooldown = showScreenshotCooldown;
				polariodAutoTriggerPostToSocial = triggerPostToSocial;
				isShowingScreenShot = true;
				curPolaroidMoveTime = polaroidMoveTime;
				curPolaroidMoveCoolDown = polaroidMoveCoolDown;
		}
	}
	
	public void HideScreenShot()
	{
		if(curPolaroidMoveCoolDown <= 0 && curPolaroidScaleTime <= 0 && curShowScreenshotCooldown <=0)
		{
				isShowingScreenShot = false;
				curPolaroidMoveTime = polaroidMoveTime;
				curPolaroidMoveCoolDown = polaroidMoveCoolDown;
		}
	}

	// Update is called once per frame
	void Update () {

		supersonicManager.UpdateSupersonic();

		Utils.CheckAndroidBackButton();

		RevealUnlockedItems ();

		if (waitingForAd) {
			return;
		}

		jumpApproval.JumpApprovalUpdateFrame ();

		#region "MENU_OPERATIONS"
		if(updatingBackgrounds)
		{
			UpdateBackground();
		}

		if(isMenu)
		{
			if(curMenuFadeTime > 0){
				float t = (curMenuFadeTime/menuFadeTime);
				
				for(int i = 0 ; i < menuObjects.Length ; i++){
					SpriteRenderer spriteRenderer = menuObjects[i].gameObject.GetComponent<SpriteRenderer>();
					if(spriteRenderer != null){
						spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1.0f - t);
					}
					
					TextMesh textMesh = menuObjects[i].gameObject.GetComponent<TextMesh>();
					if(textMesh != null){
						textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1.0f - t);
					}
				}
				
				curMenuFadeTime -= Time.deltaTime;
			}else{
				if (!hasRegisteredForNotification)
					NotificationManager.Register();
				CheckButtons();
			}



			trumpScript.UpdateFrame();
			return;
		}else{
			if(curMenuFadeTime >= 0){
				float t = (curMenuFadeTime/menuFadeTime);
				
				for(int i = 0 ; i < menuObjects.Length ; i++){
					SpriteRenderer spriteRenderer = menuObjects[i].gameObject.GetComponent<SpriteRenderer>();
					if(spriteRenderer != null){
						spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, t);
					}
					
					TextMesh textMesh = menuObjects[i].gameObject.GetComponent<TextMesh>();
					if(textMesh != null){
						textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, t);
					}
				}
				
				curMenuFadeTime -= Time.deltaTime;





					if(curMenuFadeTime <= 0) {
						
						for(int i = 0 ; i < menuObjects.Length ; i++) {
							SpriteRenderer spriteRenderer = menuObjects[i].gameObject.GetComponent<SpriteRenderer>();
							if(spriteRenderer != null) {
								spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.0f);
							}
							
							TextMesh textMesh = menuObjects[i].gameObject.GetComponent<TextMesh>();
							if(textMesh != null) {
								textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.0f);
							}
						}
					}}
		}
		#endregion


		#region "GAME_OPERATIONS"
		if(!endGame)
		{
			CheckVoteCollection();
			lineManager.UpdateMarkers(trump.gameObject.transform.position);
		}
		else
		{
			FollowTrumpWithCamera();
			if(curEndGameFadeInDelay >= 0){
				curEndGameFadeInDelay -= Time.deltaTime;
				if(curEndGameFadeInDelay < 0){
					isPolaroidInitialised = false;
					isShowingScreenShot = false;
					for(int i = 0 ; i < menuObjects.Length ; i++){
						if(menuObjects[i].type == ButtonType.RESTART || menuObjects[i].type == ButtonType.SHARE_BUTTON || menuObjects[i].type == ButtonType.SHOP_ENDGAME){
							menuObjects[i].gameObject.SetActive(true);
							Collider collider = menuObjects[i].GetComponent<Collider>();
							if(collider != null){
								collider.enabled = true;
							}
						}
					}
				}
			}


			if(screenshotManager.screenShotTaken && !isPolaroidInitialised){
				Vector3 outSidePos = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth*0.2f, mainCamera.pixelHeight*0.5f, 0.0f));
				polaroidBackgroundActivePosition = polaroidBackground.transform.localPosition;
				polaroidBackgroundInactivePosition = new Vector3(outSidePos.x, outSidePos.y, polaroidBackground.transform.position.z);
				polaroidBackground.transform.position = polaroidBackgroundInactivePosition;
				polaroidBackgroundInactivePosition = polaroidBackground.transform.localPosition;
				polaroidBackground.transform.localPosition = polaroidBackgroundActivePosition;

				polaroidOrigScale = polaroidBackground.transform.localScale;
				polaroidRotation = polaroidBackground.transform.rotation;
				polaroidBackground.SetActive(true);
				polaroidInternalQuad.SetActive(true);
				isShowingScreenShot = false;
				isPolaroidInitialised = true;
				curPolaroidMoveTime = polaroidMoveTime;
				curPolaroidScaleTime = polaroidScaleTime;
			}

			if(curPolaroidScaleTime >= 0 && isPolaroidInitialised){
				float t = (curPolaroidScaleTime/polaroidScaleTime);
				t = Mathf.Pow(t, 3);
				polaroidBackground.transform.localScale = Vector3.Lerp(polaroidOrigScale+polaroidAddedScale*polaroidOrigScale, polaroidOrigScale, t);
				polaroidBackground.transform.rotation = Quaternion.Slerp(Quaternion.identity, polaroidRotation, t);

				curPolaroidScaleTime -= Time.deltaTime;
			}else{

				if(curPolaroidMoveTime >= 0 && isPolaroidInitialised){
					float t = (curPolaroidMoveTime/polaroidMoveTime);
					t = Mathf.Pow(t, 3);
					
					if(isShowingScreenShot){
						polaroidBackground.transform.localPosition = Vector3.Lerp(polaroidBackgroundActivePosition, polaroidBackgroundInactivePosition, t);
						polaroidBackground.transform.localScale = Vector3.Lerp(polaroidOrigScale, polaroidOrigScale+polaroidAddedScale*polaroidOrigScale, 1-t);
						polaroidBackground.transform.rotation = Quaternion.Slerp(Quaternion.identity, polaroidRotation, t);
					}else{
						polaroidBackground.transform.localPosition = Vector3.Lerp(polaroidBackgroundInactivePosition, polaroidBackgroundActivePosition, t);
						polaroidBackground.transform.localScale = Vector3.Lerp(polaroidOrigScale, polaroidOrigScale+polaroidAddedScale*polaroidOrigScale, t);
						polaroidBackground.transform.rotation = Quaternion.Slerp(Quaternion.identity, polaroidRotation, 1-t);
					}
					
					
					curPolaroidMoveTime -= Time.deltaTime;
					
					if(curPolaroidMoveTime < 0){
						if(isShowingScreenShot){
							polaroidBackground.transform.localPosition = polaroidBackgroundActivePosition;
							polaroidBackground.transform.localScale = polaroidOrigScale+polaroidAddedScale*polaroidOrigScale;
						}else{
							polaroidBackground.transform.localPosition = polaroidBackgroundInactivePosition;
							polaroidBackground.transform.localScale = polaroidOrigScale;
						}
					}
				}
			}

			if(isPolaroidInitialised && isShowingScreenShot && polariodAutoTriggerPostToSocial){
				if(curPolaroidMoveTime < 0){
					polariodAutoTriggerPostToSocial = false;
					screenshotManager.PostToSocial();
				}
			}

			if(curPolaroidMoveCoolDown >= 0){
				curPolaroidMoveCoolDown -= Time.deltaTime;
			}
			
			if(curEndMenuFadeTime >0 && curEndGameFadeInDelay <=0){
				float t = (curEndMenuFadeTime/menuFadeTime);
				
				for(int i = 0 ; i < menuObjects.Length ; i++){
					SpriteRenderer spriteRenderer = menuObjects[i].gameObject.GetComponent<SpriteRenderer>();
					TextMesh textMesh = menuObjects[i].gameObject.GetComponent<TextMesh>();
					
						if(menuObjects[i].type == ButtonType.RESTART_TEXT || menuObjects[i].type == ButtonType.RESTART || 
						   menuObjects[i].type == ButtonType.SHARE_BUTTON || menuObjects[i].type == ButtonType.SHOP_ENDGAME ||
						   menuObjects[i].type == ButtonType.MENU || menuObjects[i].type == ButtonType.SHARE)
						{
							if(spriteRenderer != null)
							{
								spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1.0f - t);
							}

							if(textMesh != null)
							{
								textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1.0f - t);
							}
						}
					else
					{

							if(spriteRenderer != null)
							{
								spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.0f);
							}
							if(textMesh != null)
							{
								textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.0f);
							}
						}
				}

				curEndMenuFadeTime -= Time.deltaTime;

				if(curEndMenuFadeTime < 0){
					for(int i = 0 ; i < menuObjects.Length ; i++){
						SpriteRenderer spriteRenderer = menuObjects[i].gameObject.GetComponent<SpriteRenderer>();
						TextMesh textMesh = menuObjects[i].gameObject.GetComponent<TextMesh>();
						if(menuObjects[i].type == ButtonType.RESTART_TEXT || menuObjects[i].type == ButtonType.RESTART || 
						   menuObjects[i].type == ButtonType.SHARE_BUTTON || menuObjects[i].type == ButtonType.SHOP_ENDGAME ||
						   menuObjects[i].type == ButtonType.MENU || menuObjects[i].type == ButtonType.SHARE)
						{
							ShopButtonEndGameNotification.ShowNotificationIfCanAffordItem();

							if(spriteRenderer != null)
							{
								spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1.0f);
							}
							if(textMesh != null)
							{
								textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1.0f);
							}
						}
						else
						{

							if(spriteRenderer != null)
							{
								spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.0f);
							}
							if(textMesh != null)
							{
								textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.0f);
							}
						}
					}


				}
			}else{
				if(!trumpScript.isRagdollControl)
				{
					CheckButtons ();
				}
			}
		}

		if(!tutorialShowing){
			trumpScript.UpdateFrame();
		}else{
			if(curTutShowCooldown < 0){
				if(Input.GetMouseButtonDown(0)){
					tutorialManager.HideTutScreen();
					tutorialShowing = false;
				}
			}else{
				curTutShowCooldown -= Time.deltaTime;
			}
		}
		#endregion

		if(curShowScreenshotCooldown > 0){
			curShowScreenshotCooldown -= Time.deltaTime;
		}

		if(curEndMessageTime > 0)
		{
			float t = (curEndMessageTime/endMessageAppearTime);
			
			endMessage.transform.localPosition = Vector3.Lerp(endMessageInactivePosition, endMessageActivePosition, t*t);
			endMessage.color = new Color(endMessage.color.r, endMessage.color.g, endMessage.color.b, t*2);
			curEndMessageTime -= Time.deltaTime;
		}

		if(rotIterCurAppearTime >= 0)
		{
			float t = (rotIterCurAppearTime/rotIterAppearTime);
			
			rotationIteratorText.transform.localScale = Vector3.Lerp(rotIterOrigScale, rotIterCurrentAddedScale, t);
			rotationIteratorText.color = new Color(rotIterOrigColor.r, rotIterOrigColor.g, rotIterOrigColor.b, Mathf.Pow(t,4));
			rotIterCurAppearTime -= Time.deltaTime;
		}
		else
		{
			rotIterCurrentAddedScale = rotIterOrigScale;
		}
	}

	void FollowTrumpWithCamera ()
	{
	}



	public void ReportHeightGain(float percentOnJump)
	{
		if(showingSpinFeedbackText){
			return;

		}
		
		if(isMenu){
			return;
		}

		if(percentOnJump > 90f){
			showingSpinFeedbackText = true;
			spinFeedbackTextTimer = 0;
		}else{
			return;
		}
	}

	public void ReportHeightLoss()
	{
		if(showingSpinFeedbackText){
			return;

		}
		
		if(isMenu){
			return;
		}

		showingSpinFeedbackText = true;
		spinFeedbackTextTimer = 0;
	}
	
	void UpdateBackground()
	{
		currentSkyGradientIndex = 0;
		while(trump.transform.position.y > skyGradientDistances[currentSkyGradientIndex] )
		{
			currentSkyGradientIndex++;
			if(currentSkyGradientIndex > skyGradientDistances.Length - 1){
				currentSkyGradientIndex = skyGradientDistances.Length - 1;
				break;
			}
			
			
		}
		
		if(currentSkyGradientIndex == 0)
		{
			mainCamera.backgroundColor = skyGradientColors[0];
		}
		else
		{
			lerpFromPos = skyGradientDistances[currentSkyGradientIndex - 1];
			lerpToPos = skyGradientDistances[currentSkyGradientIndex];
			
			lerpSkyColorAmt = (trump.transform.position.y - lerpFromPos)/(lerpToPos - lerpFromPos);
			
			lerpSkyColorAmt = Mathf.Min(1.0f, lerpSkyColorAmt);
			lerpSkyColorAmt = Mathf.Max(0.0f, lerpSkyColorAmt);
			
			
			mainCamera.backgroundColor = Color.Lerp(skyGradientColors[currentSkyGradientIndex - 1], skyGradientColors[currentSkyGradientIndex], lerpSkyColorAmt);
		}
	}
	
	bool CheckButtons()
	{
		bool hasButtonInput = false;
				Vector3 mousePos = Vector3.zero;
				if (Input.GetMouseButtonDown (0)) {
						hasButtonInput = true;
						mousePos = Input.mousePosition;

			RaycastHit hit;
			Ray castRay = mainCamera.ScreenPointToRay(mousePos);
			Debug.DrawRay(castRay.origin, castRay.direction * 100, Color.red );

			if(Physics.Raycast(castRay, out hit, 10000) ){
				if(hit.collider.gameObject.tag == "UI")
				{
					Button buttonScript = hit.collider.gameObject.GetComponent<Button>();
					buttonScript.EnactButton();
					return false;
				}
			}
								
				}
		
		
		return hasButtonInput;
	}
	
	void CreatePickups()
	{
		for(int i = 0 ; i < pickupObstacleArrayEquipped.Length ; i++)
		{
			GameObject obstacle = (GameObject)Instantiate(pickupObstacleArrayEquipped[i]);

			obstacle.transform.position = new Vector3(obstacle.transform.position.x, pickupObstacleYPositions[i], obstacle.transform.position.z);
			obstacle.name = ("PICKUP_" + i.ToString());
			pickupObstacleArrayToCollect[i] = obstacle;
		}
	}
	
	
	void CreateVotes()
	{
		vote.SetActive(true);
		
		//create the votes here!
		voteBuffer = new GameObject[totalVotes];
		
		lastVotePos = vote.transform.position;
		
		voteBuffer[0] = vote;
		
		for(int i = 1 ; i < totalVotes ; i++)
		{
			GameObject voteClone = (GameObject)Instantiate(vote);
			
			voteClone.transform.position = new Vector3(lastVotePos.x,  lastVotePos.y + voteSpacingY + voteIncreaseSpacingYFactor * votesCreated, lastVotePos.z);
			
			voteBuffer[i] = voteClone;



            if(i == 10)
            {
                trumpScript.StartDifficultyLerp(voteClone.transform.position);
            }
			lastVotePos = voteClone.transform.position;
			votesCreated++; 

			CreateFriendHighscoreBarAtVoteNumber(votesCreated+2, voteClone.transform.position.y + voteIncreaseSpacingYFactor * votesCreated - 1f);
		}
		
		lineManager.Initialise();
	}
	
	void CheckVoteCollection()
	{	
		if(voteBuffer == null || voteBuffer.Count() == 0)
			return;

		if(voteBuffer[currentVoteBufferIndex] != null)
		{
			if(voteBuffer[currentVoteBufferIndex].transform.position.y <= trump.transform.position.y +1.0f){
				AddVote();
				currentVoteBufferIndex ++;
				
				if(currentVoteBufferIndex >= totalVotes)
				{
					currentVoteBufferIndex = 0;
				}
			}
		}
	}

	void CreateFriendHighscoreBarAtVoteNumber(int voteNumber, float votePosY){
		if (friendScores != null && friendScores.Count > 0) {
			GameCenterPluginManager.FriendScore foundScore = friendScores.FirstOrDefault(x => x.Score == voteNumber);
			if(foundScore !=null && friendHighScoreBarBuffer != null && friendHighScoreBarBufferCount < friendHighScoreBarBuffer.Count()){

				GameObject instance = friendHighScoreBarBuffer[friendHighScoreBarBufferCount];
				friendHighScoreBarBufferCount++;
				Vector3 pos = friendHighScoreBar.transform.position;
				instance.transform.position = new Vector3 (friendHighScoreBarPosX, votePosY, pos.z);
				instance.SetActive(true);
				FriendHighScore friendHighScore = instance.GetComponent<FriendHighScore>();
				Color fontColor = Color.blue;
                if(friendScoresColorAlternator == 0){
                    fontColor = Color.blue;
                } else if (friendScoresColorAlternator == 1){
					fontColor = Color.red;
				} else if (friendScoresColorAlternator == 2){
					fontColor = Color.green;
				} else if (friendScoresColorAlternator == 3){
					fontColor = Color.yellow;
				} else {
					fontColor = Color.white;
				}

				friendScoresColorAlternator ++;
				if(friendScoresColorAlternator > 4)
					friendScoresColorAlternator = 0;

				var scoreText = foundScore.Score == 1
                    ? string.Format("{0}: {1} vote", foundScore.DisplayName (), foundScore.Score)
					: string.Format("{0}: {1} votes", foundScore.DisplayName (), foundScore.Score);

				friendHighScore.SetHighScoreText(scoreText, fontColor);

				if(friendHighScoreBarReferences == null)
				{
					friendHighScoreBarReferences = new List<FriendHighScore>();
				}

				friendHighScoreBarReferences.Add(friendHighScore);

				
			}
		}
	}
	
	void RecycleVoteFromBuffer()
	{
		int index = (voteCount - 1 )% totalVotes;
		
		if(index >= 0 && voteBuffer[index] != null)
		{
			voteBuffer[index].transform.position = new Vector3(lastVotePos.x,  lastVotePos.y + voteSpacingY + voteIncreaseSpacingYFactor * votesCreated , lastVotePos.z);
			
			lastVotePos = voteBuffer[index].transform.position;
			votesCreated++;

			CreateFriendHighscoreBarAtVoteNumber(votesCreated+2, lastVotePos.y + voteIncreaseSpacingYFactor * votesCreated - 1f);
		}
		
	}

	void TearTrampolineCanvas()
	{
		trampolineCanvas.SetActive(false);
		trampolineCanvasTorn.SetActive(true);
	}


	void RateGame ()
	{
		if (!PlayerPrefs.HasKey("GMRateGame") && GameStateManager.ShopItemsOwned() > 0 && GameStateManager.GetGamesPlayed() >= 15)  {
			PopupDialogManager.ShowWithTwoButtons( "Enjoyed playing? Have suggestions for a new lawn item?", "Cancel", "Rate Game" );
			PlayerPrefs.SetInt("GMRateGame", 1);
		}
	}

	int GetiPhoneiOSVersion()
	{
		float versionFloat = -1;
		var deviceVersion = SystemInfo.operatingSystem.Replace( "iPhone OS ", string.Empty );

		var modifiedDeviceVersion = deviceVersion;

		if (!string.IsNullOrEmpty (deviceVersion))
		{
			var periodIndex = deviceVersion.IndexOf(".");
			if (periodIndex != -1)
			{
				modifiedDeviceVersion = deviceVersion.Substring(0, periodIndex);
			} else 
			{
				modifiedDeviceVersion = deviceVersion;
			}
		}



		float.TryParse(modifiedDeviceVersion, out versionFloat);
		int os = (int)Math.Floor(versionFloat);

		return os;
	}

	void GameManagerHandleAlertButtonClick( string buttonTextClicked )
	{
		if(buttonTextClicked.ToLowerInvariant () == "rate game")
		{
			Application.OpenURL ("market://details?id=com.galtarel.trumpoline");
		}
	}

	public void EndGame(bool trumpFellOnHead = false)
	{
		endGame = true;

		InitialiseMenu();

		

		cameraScript.StartPanningEndGame();

		GameStateManager.SetFirstPlay();

		if(GameStateManager.NumberOfSuccessfulRotationsThisGame < 2){
			GameStateManager.IncrementBadGames();
			GameStateManager.IncrementGamesPlayed();
		}else{
			GameStateManager.IncrementGamesPlayed();
		}

		if(voteCount > GameStateManager.HighestVoteCount()){
			GameStateManager.SaveHighestVote(voteCount);
			//leaderboardmanager save this score
			gameCenterPluginManagerScript.SubmitHighScore(voteCount);
		}

		//turn off
		for(int i = 0 ; i < pickupObstacleArrayToCollect.Length ; i++)
		{
			pickupObstacleArrayToCollect[i].SetActive(false);
		}
		
		gameCenterPluginManagerScript.ShowCompletionBannerForAchievements();
		
		curEndGameFadeInDelay = endGameFadeInDelay;

		if(trumpScript.FellOnHead())
		{
			for(int i = 0 ; i < particles.Length ; i++){
				particles[i].gameObject.SetActive(true);
				particles[i].Play();
			}
		}

		for(int i = 0 ; i < menuObjects.Length ; i++){
			if(menuObjects[i].type == ButtonType.RESTART_TEXT || menuObjects[i].type == ButtonType.MENU || menuObjects[i].type == ButtonType.SHARE_BUTTON || menuObjects[i].type == ButtonType.SHOP_ENDGAME || menuObjects[i].type == ButtonType.SHARE) {
				menuObjects[i].gameObject.SetActive(true);
				Collider collider = menuObjects[i].GetComponent<Collider>();
				if(collider != null){
					collider.enabled = true;
				}
			}else if(menuObjects[i].type == ButtonType.RESTART){
				menuObjects[i].gameObject.SetActive(true);
				Collider collider = menuObjects[i].GetComponent<Collider>();
				if(collider != null){
					collider.enabled = false;
				}
			}else if(menuObjects[i].type == ButtonType.SCREENSHOT || menuObjects[i].type == ButtonType.SCREENSHOT_BACKGROUND){
				Collider collider = menuObjects[i].GetComponent<Collider>();
				if(collider != null){
					collider.enabled = true;
				}
			}else{
				menuObjects[i].gameObject.SetActive(false);
				Collider collider = menuObjects[i].GetComponent<Collider>();
				if(collider != null){
					collider.enabled = false;
				}
			}
			
		}

		FlurryAnalyticsManager.EndGame (voteCount, GameStateManager.NumberOfSuccessfulRotationsThisGame, GameStateManager.gamesPlayedThisSession, GameStateManager.GetGamesPlayed());

		curEndMenuFadeTime = menuFadeTime;

		if(trumpFellOnHead)
		{
			TearTrampolineCanvas();
		}

		endMusic.Play();
		hurtSound.Play();
		curTimeToRestart = timeToRestart;
	}
	
	public void AddRotations(int input_rotations, int rotationsThisBounce)
	{
		rotations += input_rotations;
		Debug.Log("Ping");
		
		rotIterCurAppearTime = rotIterAppearTime;
		rotIterCurrentAddedScale += rotIterOrigScale * rotIterAddedScale;
	}
	
	public void AddBounce(int input_bounces)
	{
		bounces += input_bounces;
	}
	
	public void ClearScore()
	{
		score += bounces*rotations;
		
		bounces = 0;	
		rotations = 0;	
	}
	
	public void CollectPickup(int pickupID)
	{
		Debug.Log ("---------------------------------- Collecting Pickup ID:" + pickupID);
		pickupObstacleArrayToCollect[pickupID].SetActive(false);
		pickupObstacleArrayEquipped[pickupID].SetActive(true);

		if(pickupID == (int)PickupObstacles.MEXICAN_HAT) {
			gameCenterPluginManagerScript.AchievementMexicanSuccess();
		}

		if(pickupID == (int)PickupObstacles.COWBOY_HAT){
			gameCenterPluginManagerScript.AchievementCowboySuccess();
			pickupObstacleArrayEquipped[(int)PickupObstacles.MEXICAN_HAT].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.MARACCA_LHS].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.MARACCA_RHS].SetActive(false);
		}

		if(pickupID == (int)PickupObstacles.BUILDERS_HAT){
			gameCenterPluginManagerScript.AchievementWallSuccess();
			pickupObstacleArrayEquipped[(int)PickupObstacles.COWBOY_HAT].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.COWBOY_LHS].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.COWBOY_RHS].SetActive(false);
		}

		if(pickupID == (int)PickupObstacles.SPACE_HELMET){
			gameCenterPluginManagerScript.AchievementSpaceSuccess();
			pickupObstacleArrayEquipped[(int)PickupObstacles.BUILDERS_HAT].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.BRICK_LHS].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.BRICK_RHS].SetActive(false);
		}

		if(pickupID == (int)PickupObstacles.RAINBOW_LHS){
			gameCenterPluginManagerScript.AchievementRainbowSuccess();
			pickupObstacleArrayEquipped[(int)PickupObstacles.USA_FLAG_LHS].SetActive(false);
			pickupObstacleArrayEquipped[(int)PickupObstacles.USA_FLAG_RHS].SetActive(false);
		}
		
		if(!pickupSounds[pickupID].isPlaying){
			pickupSounds[pickupID].Play();
		}
	}

	public void AddVote(bool dontShowMessage = false)
	{
		voteCount++;
		GameStateManager.AddToVotesCollected(1);
		GameStateManager.CheckForMileStone(voteCount);
		lineManager.gameObject.SetActive(true);
		collectVote.Play();
		lineManager.UpdateVoteText(voteCount);

		if(!dontShowMessage){
			popupManager.ShowNewMessage();
		}

		RecycleVoteFromBuffer();

	}

	public void RestartGame()
	{
		Application.LoadLevel(0);
	}


	float unlockedItemLerp(float curValue)
	{
		float t = curValue * 2.0f;
		if(t < 1) return 0.5f * t * t * t ;
		t -= 2 ;
		return 0.5f * (t * t * t + 2 );
	}

	void RevealUnlockedItems(){
		if (revealUnlockedItems) {
			if (revealUnlockedItemShowMoveToXPos.HasValue) {
					 
					if(revealUnlockItemFraction < 1)
				    {
						revealUnlockItemFraction += 1f * Time.deltaTime;
						
						var fractionToLerpBy = unlockedItemLerp(revealUnlockItemFraction);
						
						mainCamera.transform.position = Vector3.Lerp(revealUnlockedItemStartPos, revealUnlockedItemEndPos, fractionToLerpBy);

				  } 
				else 
				{
						revealUnlockedItemShowSecsCounter += Time.deltaTime;
						if (revealUnlockedItemShowSecsCounter >= revealUnlockedItemShowSecs) {
								revealUnlockedItemShowMoveToXPos = null;
								revealUnlockedItemShowSecsCounter = 0f;
						}
				}
			} else {

				var unlockedItems = ShopManager.GetUnlockedItemsToReveal ();

				if (revealUnlockedItemIndex > unlockedItems.Count) {
						hasUnlockedItemsToReveal = false;
						revealUnlockedItems = false;
						revealUnlockedItemShowMoveToXPos = null;
						ShopManager.ClearUnlockedItemsToReveal ();
						StartShowingUI ();
				} else if (revealUnlockedItemIndex >= unlockedItems.Count) {
						//final position should be at the start
						var cameraPos = mainCamera.transform.position;
						revealUnlockedItemStartPos = cameraPos;

						revealUnlockedItemShowMoveToXPos = 0.0f;

						revealUnlockedItemEndPos = new Vector3 (revealUnlockedItemShowMoveToXPos.Value, cameraPos.y, cameraPos.z);
						revealUnlockItemFraction = 0f;

						revealUnlockedItemIndex++;

				} else {
						//move the camera to a position in the game which contains this item
						var item = unlockedItems [revealUnlockedItemIndex];

						revealUnlockedItemShowMoveToXPos = GetPositionXOfLawnItem (item);

						if (revealUnlockedItemShowMoveToXPos.HasValue) {
								//move the camera to that position
								var cameraPos = mainCamera.transform.position;
								revealUnlockedItemStartPos = cameraPos;
								revealUnlockedItemEndPos = new Vector3 (revealUnlockedItemShowMoveToXPos.Value, cameraPos.y, cameraPos.z);
						}

						//play a sound while moving
						ShopRevealSFX.pitch = 1f + UnityEngine.Random.Range (0.0f, 0.05f);
						ShopRevealSFX.Play ();
						revealUnlockItemFraction = 0f;
						revealUnlockedItemIndex++;
				}

			}
		}
	}

	float? GetPositionXOfLawnItem( ShopManager.ShopItemID shopItemID ){
		if (shopItemID == ShopManager.ShopItemID.PiggyBank) {
				if(ShopItemPiggyBank != null )
						return ShopItemPiggyBank.transform.position.x;
		} else if (shopItemID == ShopManager.ShopItemID.Pinata) {
				if(ShopItemPinata != null )
						return ShopItemPinata.transform.position.x;
		} else if (shopItemID == ShopManager.ShopItemID.Bath) {
				if(ShopItemBath != null )
					return ShopItemBath.transform.position.x;
		} else if (shopItemID == ShopManager.ShopItemID.Dog) {
				if(ShopItemDog != null )
						return ShopItemDog.transform.position.x;
		} else if (shopItemID == ShopManager.ShopItemID.Gnome) {
				if(ShopItemGnome != null )
						return ShopItemGnome.transform.position.x;
		} else if (shopItemID == ShopManager.ShopItemID.Sofa) {
				if(ShopItemSofa != null )
						return ShopItemSofa.transform.position.x;
		}else if (shopItemID == ShopManager.ShopItemID.Fountain) {
				if(ShopItemFountain != null )
						return ShopItemFountain.transform.position.x;
		}else if (shopItemID == ShopManager.ShopItemID.Car) {
				if(ShopItemCar != null )
						return ShopItemCar.transform.position.x;
		}else if(shopItemID == ShopManager.ShopItemID.Jet){
				if(ShopItemJet != null )
						return ShopItemJet.transform.position.x;
		}
		return null;
	}

	public bool GameEnded ()
	{
		return endGame;
	}
}
