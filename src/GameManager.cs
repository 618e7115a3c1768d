/*
 * Holds the game's central state: inspector-assigned UI objects, sprites and audio sources, skill
 * and loadout fields, and counters and scores behind plain accessors. On Awake it caps the frame
 * rate, finds the GameGenerator by tag, calls SetSkillPrices and forces full screen. It then goes
 * through Easy Save 2 tags in main.txt, loading each stored value into its field or, when the tag
 * is missing, writing a default. It ends by restoring the saved language through
 * TranslateGame(-1), and SetLanguage later changes and saves that language.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public partial class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Found by the "generator" tag in Awake, so it is null until Awake has run.
	/// </summary>
	private GameGenerator gameGenerator;
	public GameObject Player1;

	public GameObject[] playerHealthHearts;
	public Sprite[] spritesHearts;

	public GameObject backgroundImage;

	public GameObject BlackFader;
	public GameObject RetryFader;
	public GameObject GameNameHolder;
	public GameObject ButtonNewGame;
	public GameObject ButtonContinue;
	public GameObject ButtonTutorial;
	public GameObject ButtonOptionsMenu;
	public GameObject ButtonExit;
	public GameObject ButtonLeaderboard;
	public GameObject ButtonAchievements;
	public GameObject ButtonFacebook;
	public GameObject ButtonTwitter;
	public GameObject CompanyName;

	public GameObject ExitPanel;
	public GameObject NewGamePanel;
	public GameObject RecommendTrainingPanel;
	public GameObject Dungeon1Panel;
	public GameObject Dungeon2Panel;
	public GameObject Dungeon3Panel;
	public GameObject ButtonBackDungeons;
	public GameObject ButtonPlayDungeons;
	public GameObject Dungeon1Victory;
	public GameObject Dungeon2Victory;
	public GameObject Dungeon3Victory;
	public GameObject Dungeon1BestScore;
	public GameObject Dungeon2BestScore;
	public GameObject Dungeon3BestScore;
	public GameObject StartBoostTooltipPanel;
	public GameObject IntroDungeonInfo;
	
	public GameObject CurrentLevelShow;
	public GameObject GameplayUIHolder;
	public GameObject Boss1HealthHolder;
	public GameObject Boss2HealthHolder;
	public GameObject Boss3HealthHolder;

	// Abilities
	public GameObject ButtonSelected;
	public GameObject ButtonJump;
	public GameObject ButtonKnives;
	public GameObject ButtonCrossbow;
	public GameObject ButtonExplosiveGrenade;
	public GameObject ButtonStunGrenade;

	public GameObject ChestInfoText;

	public GameObject ButtonPause;

	public GameObject ButtonSkills;
	public GameObject SkillsPanel;
	public GameObject HintsForCharge;
	public GameObject HintsForSmashing;
	public GameObject HintsForDemonKiller;
	public GameObject HintsForJumpKiller;
	public GameObject RechargePanel;
	public GameObject BasicPanel;
	public GameObject BasicScrollPanel;
	public GameObject SpecialPanel;
	public GameObject[] skillCostShows;
	public GameObject buttonRecharge;
	public GameObject buttonBasic;
	public GameObject buttonSpecial;
	public GameObject experiencePointsShow;
	public GameObject[] buttonLearnSkills;
	public GameObject SkillPanelInfoText;

	public GameObject LosePanel;
	public GameObject LoseImageDeath;
	public GameObject WinPanel;

	public GameObject OptionsPanel;
	public GameObject OptionsPanelTraining;
	public GameObject OptionsGameMenu;
	public GameObject EndOfTrainingPanel;

	public GameObject LoadoutPanel;
	public GameObject RemainingLoadoutPointsShow;
	public GameObject numberOfBoltsLoadoutShow;
	public GameObject numberOfKnivesLoadoutShow;
	public GameObject numberOfHELoadoutShow;
	public GameObject numberOfFlashLoadoutShow;
	public GameObject[] IncreaseLoadoutButtons;
	public GameObject[] DecreaseLoadoutButtons;
	/// <summary>
	/// Read through GetHasPanelOpen and starts false.
	/// </summary>
	private bool hasPanelOpen = false;

	public GameObject[] skillListButtons;
	public GameObject MagicShieldCooldownShow;
	public GameObject ChargeIconShow;
	public GameObject StunOnLandIconShow;
	public GameObject LifeStealIconShow;
	public GameObject ArcAttackIconShow;
	public GameObject JumpKillerIconShow;
	public GameObject UnstoppableBoltIconShow;
	public GameObject IconTooltipShow;
	/// <summary>
	/// Six slots, so valid indices run from 0 to 5.
	/// </summary>
	int[] iconsShow = new int[6];

	public GameObject Tutorial1;
	public GameObject Tutorial1Hints;
	public GameObject Tutorial2Weapons;
	public GameObject Tutorial2WeaponsHints;

	public GameObject Tutorial1FrontalAttacksLeft;
	public GameObject Tutorial1SideAttackLeft;
	public GameObject Tutorial1DoubleAttackLeft;

	public GameObject Tutorial2Crossbow;
	public GameObject Tutorial2Knives;
	public GameObject Tutorial2HolyGrenade;
	public GameObject Tutorial2StunGrenade;
	public GameObject Tutorial2Jump;

	/// <summary>
	/// The dummy and tutorial counters all start at zero and are public, so code outside this class
	/// can change them directly.
	/// </summary>
	public int dummyFrontalHit = 0;
	public int dummySideHit = 0;
	public int dummyDoubleAttack = 0;

	public int tutcrossbowHits = 0;
	public int tutknivesHits = 0;
	public int tutholyGrenadesUse = 0;
	public int tutstunGrenadesUse = 0;
	public int tutjump = 0;

	/// <summary>
	/// Read through IsTrainingDungeon and starts false.
	/// </summary>
	bool isTraining = false;
	public int trainingDungeonNumber;
	private int dungeonChoosen; // The dungeon currently being played

	private int currentDungeonLevel;

	private int abilityNumberSelected; // CROSSBOW = 0 KNIVES = 1 HOLYGRENADE = 2 STUNGRENADE = 3
	/// <summary>
	/// Both cooldowns start at 0, and only magicShieldCooldown has a getter.
	/// </summary>
	private int jumpCooldown;
	private int magicShieldCooldown;
	public GameObject newScoreShow1;
	public GameObject bestScoreShow1;
	public GameObject newScoreShow2;
	public GameObject bestScoreShow2;

	/// <summary>
	/// Ammunition counts start at 0 on every new instance.
	/// </summary>
	private int numberOfGrenadesHE;
	private int numberOfKnives;
	private int numberOfBolts;
	private int numberOfGrenadesStun;

	private int currentSelectedSkill; // 0 -3 Equipament Skills 3-8 Basic 8-19 Special
	private int currentExperiencePoints;

	public Sprite[] CheckMarkSprites;
	public Sprite[] victorySprites;

	int kniveThrowingRange = 2;

	int crossbowRange = 5;
	int jumpRange = 2;

	/// <summary>
	/// Holds 19 entries, so valid indices are 0 to 18; SetSkillPrices fills it during Awake.
	/// </summary>
	int[] skillListPrice = new int[19];
	/// <summary>
	/// The four loadout counts start at 0 and the remaining points equal the maximum, so all 5
	/// points are unspent at the start.
	/// </summary>
	private int numberOfBoltsLoadout = 0;
	private int numberOfKniveLoadout = 0;
	private int numberOfHELoadout = 0;
	private int numberOfFlashLoadout = 0;
	private int remainingLoadoutPoints = 5;
	private int maxLoadoutPoints = 5;

	/// <summary>
	/// These flags start false, and each Has... accessor below returns one of them unchanged.
	/// </summary>
	private bool hasChargeAttack;
	private bool hasKniveTraining;
	private bool hasSmashingJump;
	private bool hasLongJump;
	private bool hasUnstoppableBolt;
	private bool hasShield;
	private bool hasEndurance;
	private bool hasDemonSlayer;
	private bool hasHolyShield;
	private bool hasDemonKiller;
	private bool hasAngelsWings;
	private bool hasJumpKill;
	private bool hasAngelShield;

	public Sprite[] chargeSprites;
	public Sprite[] kniveTrainingSprites;
	public Sprite[] longJumpSprites;
	public Sprite[] smashingLandingSprites;
	public Sprite[] unstopableBoltSprite;
	public Sprite[] shieldSprites;
	public Sprite[] staminaSprites;
	public Sprite[] demonSlayerSprites;
	public Sprite[] holyShieldSprites;
	public Sprite[] demonKillerSprites;
	public Sprite[] angelWingsSprites;
	public Sprite[] jumpKillerSprites;
	public Sprite[] angelShieldSprites;


	public GameObject[] PlayerMessageTexts;

	public GameObject isFullScreenToogler1;
	public GameObject isFullScreenToogler2;
	public GameObject isFullScreenToogler3;

	public GameObject SoundFXSlider1;
	public GameObject SoundFXSlider2;
	public GameObject SoundFXSlider3;
	public GameObject AmbientSoundSlider1;
	public GameObject AmbientSoundSlider2;
	public GameObject AmbientSoundSlider3;
	public GameObject MusicSlider1;
	public GameObject MusicSlider2;
	public GameObject MusicSlider3;


	/// <summary>
	/// Best scores start at 0 and Awake does not read the score1 to score3 tags into them; they
	/// change only through SetBestScore1 to SetBestScore3.
	/// </summary>
	private int bestScore1 = 0;
	private int bestScore2 = 0;
	private int bestScore3 = 0;

	private int currentScore = 0;

	private float fadeButtonsTime = 0.25f;

	public AudioSource clickNormalAudio;
	public AudioSource clickStartAudio;
	public AudioSource clickBackAudio;

	public AudioSource lavaAmbientAudio;
	public AudioSource HolyLightShieldAudio;
	public AudioSource HolyLightEndingAudio;

	public AudioSource normalLevelsMusic;
	public AudioSource hardLevelsMusic;
	public AudioSource bossLevelMusic;

	public AudioSource jumpAudio;
	public AudioSource getEquipmentSkillAudio;
	public AudioSource stairsDownAudio;

	public AudioSource grenadeThrow;
	public AudioSource grenadeExplosion;
	public AudioSource grenadeFlash;

	public AudioSource fireballThrowAudio;
	public AudioSource fireballExplode1Audio;
	public AudioSource fireballExplode2Audio;
	public AudioSource demonJavelinAudio;
	public AudioSource fireFromGroundAudio;

	public AudioSource footstep1Audio;
	public AudioSource footstep2Audio;
	public AudioSource footstep3Audio;
	public AudioSource footstep4Audio;

	public AudioSource angelShieldUpAudio;
	public AudioSource angelShieldDownAudio;

	public AudioSource projectileImpact1Audio;
	public AudioSource projectileImpact2Audio;
	public AudioSource projectileImpact3Audio;
	public AudioSource projectileImpact4Audio;
	public AudioSource projectileImpact5Audio;

	public AudioSource dummyHitAudio;
	public AudioSource boltShotAudio;

	public AudioSource projectileHitShield1;
	public AudioSource projectileHitShield2;

	public AudioSource throwKnive1Audio;
	public AudioSource throwKnive2Audio;

	public AudioSource charge1Audio;
	public AudioSource charge2Audio;

	public AudioSource bossDeathAudio;

	public AudioSource[] demonsMeleeAttackAudio;
	public AudioSource[] playerMeleeAttackAudio;

	public AudioSource ChestOpenAudio;

	/// <summary>
	/// Loaded from their tags in Awake, or left false when Awake writes a missing tag as false.
	/// </summary>
	private bool hasDungeon1Done = false;
	private bool hasDungeon2Done = false;
	private bool hasDungeon3Done = false;
	/// <summary>
	/// These tutorial flags start false and Awake does not load them.
	/// </summary>
	private bool hasTutorial1Done = false;
	private bool hasTutorial2Done = false;
	private bool hasTutorial3Done = false;
	private bool hasTutorial4Done = false;

	/// <summary>
	/// Set true by DiedInTheSession, which never sets it back, so it stays true for the life of
	/// this component.
	/// </summary>
	private bool hasDiedInTheSession = false;

	/// <summary>
	/// Stays 0 until TranslateGame loads a saved value or sets a new one.
	/// </summary>
	private int language;


	public bool GetHasPanelOpen() {
		return hasPanelOpen;
	}

	public bool IsTrainingDungeon() {
		return isTraining;
	}

	public int GetDungeonChoosen() {
		return dungeonChoosen;
	}

	public int GetCurrentDungeonLevel() {
		return currentDungeonLevel;
	}

	/// <summary>
	/// Auto-property that starts false and is not persisted by Awake.
	/// </summary>
	public bool hasAbilitySelected {
		get;
		set;
	}

	public int GetAbilitySelected() {
		return abilityNumberSelected;
	}

	/// <summary>
	/// Starts false and is not loaded from the save file.
	/// </summary>
	public bool isFirstTimeJump {
		get;
		set;
	}

	public int GetMagicShieldCooldown() {
		return magicShieldCooldown;
	}

	public bool HasChargeAttack() {
		return hasChargeAttack;
	}

	public bool HasKniveTraining() {
		return hasKniveTraining;
	}

	public bool HasSmashingJump() {
		return hasSmashingJump;
	}

	public bool HasUnstoppableBolt() {
		return hasUnstoppableBolt;
	}

	public bool HasShield() {
		return hasShield;
	}

	public bool HasDemonSlayer() {
		return hasDemonSlayer;
	}

	public bool HasHolyShield() {
		return hasHolyShield;
	}

	public bool HasDemonKiller() {
		return hasDemonKiller;
	}

	public bool HasAngelWings() {
		return hasAngelsWings;
	}

	public bool HasJumpKill() {
		return hasJumpKill;
	}

	public bool HasAngelShield() {
		return hasAngelShield;
	}

	/// <summary>
	/// Only ever sets the flag to true; calling it again changes nothing.
	/// </summary>
	public void DiedInTheSession() {
		hasDiedInTheSession = true;
	}

	public bool HasDiedInTheSession() {
		return hasDiedInTheSession;
	}

	/// <summary>
	/// Starts at 0 and is neither loaded nor saved in Awake.
	/// </summary>
	public int dungeonWhereItDied {
		get;
		set;
	}



	/// <summary>
	/// Returns 0 on a fresh instance unless TranslateGame has loaded or set another value.
	/// </summary>
	public int GetLanguage()
    {
		return language;
	}

	/// <summary>
	/// Awake loads this counter and the ones after it, up to shieldBlocks, from their saved tags.
	/// Assigning any of them changes only the in-memory value, not the save file.
	/// </summary>
	public int demonsKilled {
		get;
		set;
	}

	public int witchesKilled {
		get;
		set;
	}

	public int holygrenadesUsed {
		get;
		set;
	}

	public int flashbangUsed {
		get;
		set;
	}

	public int jumpUsed {
		get;
		set;
	}

	public int timesTravel {
		get;
		set;
	}

	public int ninjaKills {
		get;
		set;
	}

	public int vampiric {
		get;
		set;
	}

	public int shieldBlocks {
		get;
		set;
	}

	/// <summary>
	/// Starts false and Awake does not load it.
	/// </summary>
	public bool hasNotTakeDamage {
		get;
		set;
	}

	/// <summary>
	/// Stores the value as given, with no comparison against the current best, so a lower score
	/// replaces a higher one; the same holds for the other two setters.
	/// </summary>
	public void SetBestScore1(int value) {
		bestScore1 = value;
	}

	public int GetBestScore1() {
		return bestScore1;
	}

	public void SetBestScore2(int value) {
		bestScore2 = value;
	}

	public int GetBestScore2() {
		return bestScore2;
	}

	public void SetBestScore3(int value) {
		bestScore3 = value;
	}

	public int GetBestScore3() {
		return bestScore3;
	}

	/// <summary>
	/// Overwrites the current score directly; nothing here adds to it or clamps it.
	/// </summary>
	public void SetCurrentScore(int newValue) {
		currentScore = newValue;
	}

	public int GetCurrentScore() {
		return currentScore;
	}


	/// <summary>
	/// Runs before Start on this component, so the saved state is in place by then. The scene needs
	/// an object tagged "generator" carrying a GameGenerator; otherwise GetComponent is called on
	/// null and throws.
	/// </summary>
	void Awake() {
		// Asks Unity to aim for 60 frames per second.
		Application.targetFrameRate = 60;

		gameGenerator = GameObject.FindGameObjectWithTag("generator").GetComponent<GameGenerator>();
		// SetSkillPrices runs before any saved state is read, so the loads below override whatever it
		// sets.
		SetSkillPrices();
		// Set on every launch regardless of the isFullscreen tag, which Awake never reads.
		Screen.fullScreen = true;
		// Continue is enabled only when the hasSavedGame tag exists and holds true. In every other
		// case it is made non-interactable and its label keeps the same grey at about half alpha.
		if (ES2.Exists("main.txt?tag=hasSavedGame")) // tag
        {
			if (ES2.Load<bool>("main.txt?tag=hasSavedGame")) {
				ButtonContinue.GetComponent<Button>().interactable = true;
				ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(0.7372549f, 0.7372549f, 0.7372549f, 1);
			} else {
				ButtonContinue.GetComponent<Button>().interactable = false;
				ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(0.7372549f, 0.7372549f, 0.7372549f, 0.5019608f);

			}
		} else {
			// A missing tag is written as false, so the next launch goes through the load branch
			// above.
			ES2.Save(false, "main.txt?tag=hasSavedGame");
			ButtonContinue.GetComponent<Button>().interactable = false;
			ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(0.7372549f, 0.7372549f, 0.7372549f, 0.5019608f);
		}

		// Each dungeon flag is loaded when its tag exists; a missing tag is written as false,
		// matching the field's initial value.
		if (ES2.Exists("main.txt?tag=hasDungeon1Done")) // tag
        {
			hasDungeon1Done = ES2.Load<bool>("main.txt?tag=hasDungeon1Done");
		} else {
			ES2.Save(false, "main.txt?tag=hasDungeon1Done");
		}

		if (ES2.Exists("main.txt?tag=hasDungeon2Done")) // tag
        {
			hasDungeon2Done = ES2.Load<bool>("main.txt?tag=hasDungeon2Done");
		} else {
			ES2.Save(false, "main.txt?tag=hasDungeon2Done");
		}

		if (ES2.Exists("main.txt?tag=hasDungeon3Done")) // tag
        {
			hasDungeon3Done = ES2.Load<bool>("main.txt?tag=hasDungeon3Done");
		} else {
			ES2.Save(false, "main.txt?tag=hasDungeon3Done");
		}

		// Counters use the inverse check: a missing tag is written as 0 and the property keeps its
		// default 0, while an existing tag is loaded into the property.
		if (!ES2.Exists("main.txt?tag=demonsKilled")) {
			ES2.Save(0, "main.txt?tag=demonsKilled");
		} else {
			demonsKilled = ES2.Load<int>("main.txt?tag=demonsKilled");
		}

		if (!ES2.Exists("main.txt?tag=witchesKilled")) {
			ES2.Save(0, "main.txt?tag=witchesKilled");
		} else {
			witchesKilled = ES2.Load<int>("main.txt?tag=witchesKilled");
		}

		if (!ES2.Exists("main.txt?tag=holygrenadesUsed")) {
			ES2.Save(0, "main.txt?tag=holygrenadesUsed");
		} else {
			holygrenadesUsed = ES2.Load<int>("main.txt?tag=holygrenadesUsed");
		}

		if (!ES2.Exists("main.txt?tag=flashbangUsed")) {
			ES2.Save(0, "main.txt?tag=flashbangUsed");
		} else {
			flashbangUsed = ES2.Load<int>("main.txt?tag=flashbangUsed");
		}

		if (!ES2.Exists("main.txt?tag=jumpUsed")) {
			ES2.Save(0, "main.txt?tag=jumpUsed");
		} else {
			jumpUsed = ES2.Load<int>("main.txt?tag=jumpUsed");
		}

		if (!ES2.Exists("main.txt?tag=timesTravel")) {
			ES2.Save(0, "main.txt?tag=timesTravel");
		} else {
			timesTravel = ES2.Load<int>("main.txt?tag=timesTravel");
		}

		if (!ES2.Exists("main.txt?tag=ninjaKills")) {
			ES2.Save(0, "main.txt?tag=ninjaKills");
		} else {
			ninjaKills = ES2.Load<int>("main.txt?tag=ninjaKills");
		}

		if (!ES2.Exists("main.txt?tag=vampiric")) {
			ES2.Save(0, "main.txt?tag=vampiric");
		} else {
			vampiric = ES2.Load<int>("main.txt?tag=vampiric");
		}

		if (!ES2.Exists("main.txt?tag=shieldBlocks")) {
			ES2.Save(0, "main.txt?tag=shieldBlocks");
		} else {
			shieldBlocks = ES2.Load<int>("main.txt?tag=shieldBlocks");
		}

		// A missing volume tag is saved as 1f without calling the setter, so the first launch
		// keeps the scene's own values. The 1f only reaches SetSoundWithValue on a later launch:
		// the first run saves 1f, and the second run loads 1f and passes it on. Ambient and music
		// follow the same pattern.
		if (!ES2.Exists("main.txt?tag=soundFX")) {
			ES2.Save(1f, "main.txt?tag=soundFX");
		} else {
			float value = ES2.Load<float>("main.txt?tag=soundFX");
			SetSoundWithValue(value);
		}

		if (!ES2.Exists("main.txt?tag=ambientFX")) {
			ES2.Save(1f, "main.txt?tag=ambientFX");
		} else {
			float value = ES2.Load<float>("main.txt?tag=ambientFX");
			SetAmbientWithValue(value);
		}

		if (!ES2.Exists("main.txt?tag=musicFX")) {
			ES2.Save(1f, "main.txt?tag=musicFX");
		} else {
			float value = ES2.Load<float>("main.txt?tag=musicFX");
			SetMusicWithValue(value);
		}

		// Fullscreen is seeded as true, matching Screen.fullScreen = true above.
		if (!ES2.Exists("main.txt?tag=isFullscreen")) {
			ES2.Save(true, "main.txt?tag=isFullscreen");
		}

		// The score tags are only written here when missing; nothing in Awake loads them into
		// bestScore1 to bestScore3.
		if (!ES2.Exists("main.txt?tag=score1")) {
			ES2.Save(0, "main.txt?tag=score1");
		}

		if (!ES2.Exists("main.txt?tag=score2")) {
			ES2.Save(0, "main.txt?tag=score2");
		}

		if (!ES2.Exists("main.txt?tag=score3")) {
			ES2.Save(0, "main.txt?tag=score3");
		}

		// Runs last, with -1 so that a saved language is reused.
		TranslateGame(-1);

	}

	/// <summary>
	/// Plays the click first, then TranslateGame stores the choice and saves it at once.
	/// </summary>
	public void SetLanguage(int languageToSet) {
		clickNormalAudio.Play();
		TranslateGame(languageToSet);
	}

	/// <summary>
	/// 0, 1 or 2 sets the language (0 English, 1 Portuguese, 2 Spanish) and saves it; -1 takes the
	/// saved language when there is one, else keeps English. The texts follow it the next time
	/// they are shown.
	/// </summary>
	private void TranslateGame(int languageToSet) {
		// With -1 and no saved tag, language keeps its current value, which is 0 on a fresh
		// instance.
		if (languageToSet == -1) {
			if (ES2.Exists("main.txt?tag=language")) {
				language = ES2.Load<int>("main.txt?tag=language");
			}
		} else {
			// Any value other than -1 is stored and saved without a range check. For example,
			// SetLanguage(2) saves 2, and the next Awake's TranslateGame(-1) loads 2 back.
			language = languageToSet;
			ES2.Save(language, "main.txt?tag=language");
		}
	}
}
