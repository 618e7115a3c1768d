/*
 * Tracks one unit's state on a flat hex grid, player or enemy, and runs everything that follows a
 * hit. Damage comes in through GetHitFromTerrain or GetHitFrom, which lower healthPoints and
 * branch on isPlayer. A dead player clamps HP, frees its grid cell and starts the lose-panel
 * coroutine. A dead enemy runs any boss-specific steps, clears its stun and cell, then calls
 * DeathFadeOut, which picks a death animation from typeOfCharacter and typeOfDamage and saves kill
 * counters through ES2. Awake must run before any hit, because every handler uses the
 * gameGenerator and gameManager it looks up.
 */
using UnityEngine;
using System.Collections;
using Gamelogic.Grids;
using SA.Common.Pattern;

public partial class Character : MonoBehaviour
{

	/// <summary>
	/// Lowered by both hit handlers with no lower bound, then set to 0 once it reaches 0 or less,
	/// so the health UI never shows a negative value after death.
	/// </summary>
	public int healthPoints { get; set; }
	public int maxHealthPoints { get; set; }
	/// <summary>
	/// Chooses the branch in both hit handlers, and in DeathFadeOut decides whether kill statistics
	/// and achievements are applied.
	/// </summary>
	public bool isPlayer;


	/// <summary>
	/// Cleared on enemy death in both hit handlers.
	/// </summary>
	public bool hasSpawn;
	public bool canAction;
	/// <summary>
	/// isStunned and stunTimer are both reset to false and 0 when an enemy dies, so a stun never
	/// carries over to a reused object.
	/// </summary>
	private bool isStunned;
	private int stunTimer;
	/// <summary>
	/// Counted on the player's Character: GetHitFrom increments it for every enemy it kills and
	/// resets it when the vampiric heal fires.
	/// </summary>
	private int demonSlayerCounter;
	private int spawnDemonTimer;




	/// <summary>
	/// Key into gameGenerator.GetGrid(). On any death, the WalkableNodeCell at this point is marked
	/// unoccupied and given blood, so it must match where the unit actually stands.
	/// </summary>
	public FlatHexPoint currentPositionCell;

	/// <summary>
	/// Both references are filled in Awake by tag lookup and used by every damage and death path.
	/// </summary>
	private GameGenerator gameGenerator;
	private GameManager gameManager;




	public Sprite[] heroSprites;
	public Sprite[] characterSprites;

	/// <summary>
	/// Faded to alpha 0 over 0.1 seconds at the start of DeathFadeOut.
	/// </summary>
	public GameObject characterShadowSprite;
	public GameObject characterMainSprite;

	public GameObject characterWeaponSprite;

	public GameObject characterShieldSprite;

	public GameObject characterWingLeft;
	public GameObject characterWingRight;

	//PROJECTILES
	public GameObject characterArrowShoot;
	public GameObject characterGrenadeHE;
	public GameObject characterGrenadeHE_Effect;
	public GameObject characterGrenadeStun;
	public GameObject characterGrenadeStun_Effect;
	public GameObject characterKniveThrow;
	public GameObject characterCrossbowBolt;




	public GameObject characterMagicShieldSprite;
	public GameObject characterBloodEffect;
	public GameObject dummyHitEffect;
	public GameObject characterSmokeEffect;
	public GameObject characterStunEffect;
	public GameObject stunByJumpEffect;
	public GameObject smashingLandingEffect;
	public GameObject warlockFireEffect;


	public GameObject demonMasterEffect;


	public GameObject shieldHolyRay;


	//BOSS 1
	public GameObject boss1WeaponEffect;
	public GameObject boss1WeaponProjectile;
	public GameObject boss1WeaponExplosion;

	//DEMON WARRIOR
	public GameObject demonBodyPart1;
	public GameObject demonBodyPart2;
	public GameObject demonBodyPart3;
	public GameObject demonBodyPart4;

	public GameObject demonBodyPart5;
	public GameObject demonBodyPart6;
	public GameObject demonBodyPart7;
	public GameObject demonBodyPart8;

	//HERO
	public GameObject heroBodyPart1;
	public GameObject heroBodyPart2;
	public GameObject heroBodyPart3;
	public GameObject heroBodyPart4;

	//ARCHER
	public GameObject demonWarriorArrowKniveBody;

	public GameObject DemonBoss1DeathExplosion;
	public GameObject DemonBoss2DeathExplosion;
	public GameObject DemonBoss3DeathExplosion;



	//ARRAY OF SPRITES
	public Sprite[] heroDeathSprites;

	/// <summary>
	/// Indexed by SetDemonWarriorArrowKniveDeath, two entries per enemy kind: even indices for
	/// arrow deaths, odd for knife deaths. Warriors use 0/1, archers 2/3, witches 4/5, risers 6/7
	/// and masters 8/9, so it needs at least ten sprites.
	/// </summary>
	public Sprite[] warriorDemonArrowKniveSprites;

	/// <summary>
	/// Entries 0 and 1 feed the vertical split in SetDemonWarriorDeath, and entries 2 and 3 feed
	/// the sideways split.
	/// </summary>
	public Sprite[] demonsMeleeDeathSprites;

	public Sprite[] boltSprites;

	public Sprite[] shieldSprites;



	/// <summary>
	/// Starts at 100 and loses 11 for each hit the player takes from either handler; after three
	/// hits it is 100 - 33 = 67. Nothing here stops it going below zero.
	/// </summary>
	private int currentBeingHitScore = 100;
	private int currentNumberOfMovesScore = 100;


	//GET SET is there is ANYONE STUNNE
	public bool IsStunned()
	{
		return isStunned;
	}


	public void SetIsStunned(bool value)
	{
		isStunned = value;
	}


	public int GetStunTimer()
	{
		return stunTimer;
	}

	public void SetStunTimer(int value)
	{
		stunTimer = value;

	}


	/// <summary>
	/// Called on the player's Character from an enemy's GetHitFrom, not on the dying enemy itself.
	/// </summary>
	public void IncreaseDemonSlayerCounter()

	{
		demonSlayerCounter++;
	}

	public int GetDemonSlayerCounter()
	{
		return demonSlayerCounter;
	}


	public void ResetDemonSlayerCounter()

	{
		demonSlayerCounter = 0;
	}

	public int GetSpawnDemonTimer()
	{
		return spawnDemonTimer;
	}


	public void SetSpawnDemonTimer(int value)
	{

		spawnDemonTimer = value;
	}

	//SPAWNERS TYPE:
	//3 demon witch
	//4 demon witch riser
	//5 demon master



	// 0 NORMALHERO | 1 DEMONWARRIOR | 2ARCHER | 3 WITCH | 4 WITCHRISE |  5 DEMONMASTER
	//6 BOSSONE | 7 BOSSTWO 8 BOSSTHREE

	public int typeOfCharacter { get; set; }



	/// <summary>
	/// FindGameObjectWithTag returns null when no object carries the tag, and the chained
	/// GetComponent then throws. Objects tagged "generator" and "manager" must therefore exist
	/// before this character wakes.
	/// </summary>
	void Awake()
	{

		gameGenerator = GameObject.FindGameObjectWithTag("generator").GetComponent<GameGenerator>();
		gameManager = GameObject.FindGameObjectWithTag("manager").GetComponent<GameManager>();
	}


	/// <summary>
	/// Layers the character's renderers around a base order N: wings and landing effect at N-1,
	/// shadow at N, body at N+1, shield and effects at N+2, weapon at N+3, magic shield at N+4.
	/// With N = 10 that gives wings 9, shadow 10, body 11, shield 12, weapon 13 and magic shield
	/// 14, so the weapon draws over the shield and the magic shield over everything.
	/// </summary>
	public void SetSortingLayer(int sortingLayerNumber)
	{

		//WINGS
		characterWingLeft.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber - 1;
		characterWingRight.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber - 1;

		//SHADOW
		characterShadowSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber;

		//main
		characterMainSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;

		//WEAPON
		characterWeaponSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 3;

		//SHIELD
		characterShieldSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 2;

		//MAGIC SHIELD
		characterMagicShieldSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 4;



		//LANDING EFFECT
		smashingLandingEffect.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber - 1;



		//warlockFireEffect
		warlockFireEffect.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 2;



		//BOSS ONE
		boss1WeaponEffect.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 2;

		//NORMAL DEMON ....
		demonBodyPart1.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;
		demonBodyPart2.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 2;
		demonBodyPart3.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;
		demonBodyPart4.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;

		//HERO
		heroBodyPart1.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;
		heroBodyPart2.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 2;
		heroBodyPart3.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;
		heroBodyPart4.GetComponent<SpriteRenderer>().sortingOrder = sortingLayerNumber + 1;



	}


	//terrain
	//DAMAGETYPE
	//0 normal
	//1 witch fire
	//3 tile explosion

	public void GetHitFromTerrain(int damageBeingTaken, int typeOfDamage)
	{


		// Damage is subtracted as given, so a negative value would raise health. The only
		// difference from GetHitFrom is that this path grants no kill rewards, such as the
		// vampiric heal or the sacrifice bonus.
		healthPoints = healthPoints - damageBeingTaken;


		if (isPlayer)
		{
			// Each hit costs the player 11 score points and clears the manager's no-damage flag,
			// whether or not the hit is fatal.
			currentBeingHitScore -= 11;
			gameManager.hasNotTakeDamage = false;
			gameManager.UpdatePlayerHealth();
			// Health is clamped to 0 before the second UpdatePlayerHealth call, so the display
			// shows 0 rather than the overshoot. The cell is then freed and marked with blood, and
			// the lose panel is started last.
			if (healthPoints <= 0)
			{
				gameGenerator.StopCounting();
				healthPoints = 0;
				gameManager.UpdatePlayerHealth();
				DeathPlayerFadeOut(typeOfDamage);
				gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
				gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().SetBlood();

				// The coroutine is started by its string name, so the name is only resolved at run
				// time.
				StartCoroutine("SetLosePanel");
			}
			else
			{
				gameManager.UpdatePlayerHealth();
			}
		}
		//ENEMIES
		else if (healthPoints <= 0)
		{


			// Each boss type plays the boss death sound, fades the boss music with a 0.25
			// argument, hides its own health bar and unlocks its achievement. Killing it while the
			// player has exactly 1 HP unlocks an extra achievement.
			if (typeOfCharacter == Enemies.HarpyBoss)
			//BOSSONE
			{
				gameManager.bossDeathAudio.Play();
				StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.25F));
				gameManager.Boss1HealthHolder.SetActive(false);
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS1_ID");
				if (gameManager.Player1.GetComponent<Character>().healthPoints == 1)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS_AT_ONE_HP_ID");
				}
			}
			if (typeOfCharacter == Enemies.DemonMastersInvoked)
			//BOSSTWO
			{
				gameManager.bossDeathAudio.Play();
				StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.25F));
				gameManager.Boss2HealthHolder.SetActive(false);
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS2_ID");
				if (gameManager.Player1.GetComponent<Character>().healthPoints == 1)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS_AT_ONE_HP_ID");
				}
			}

			if (typeOfCharacter == Enemies.DemonMasterTheSpeller)
			//BOSSTHREE
			{
				gameManager.bossDeathAudio.Play();
				StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.25F));
				gameManager.Boss3HealthHolder.SetActive(false);
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS3_ID");
				if (gameManager.Player1.GetComponent<Character>().healthPoints == 1)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS_AT_ONE_HP_ID");
				}
			}




			// Health is clamped before DeathFadeOut so no later read of this character sees a
			// negative value.
			healthPoints = 0;

			DeathFadeOut(typeOfDamage);

			isStunned = false;
			stunTimer = 0;


			// Hidden along with the stun reset so a stun icon does not stay on a dead enemy.
			characterStunEffect.SetActive(false);



			hasSpawn = false;


			// Freeing the cell lets other units path or spawn onto it; SetBlood marks where the
			// death happened.
			gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
			gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().SetBlood();



		}
		else
		{
			//ENEMY ALIVE!
			if (typeOfCharacter == Enemies.HarpyBoss)
			{
				// Only the three boss types push their surviving health to a boss bar; ordinary
				// enemies that survive a hit change nothing further.
				gameManager.SetBoss1Health(healthPoints);
			}
			if (typeOfCharacter == Enemies.DemonMastersInvoked)
			{
				gameManager.SetBoss2Health(healthPoints);
			}
			if (typeOfCharacter == Enemies.DemonMasterTheSpeller)
			{
				gameManager.SetBoss3Health(healthPoints);
			}
		}

	}


	//DAMAGETYPE
	//1 DemonWarriorMelee
	//2 DemonArcherArrow
	//3 DEMONWITCHRISER KNIFE
	//4 DEMONWITCH FIRE GRENADE
	//5 DEMONMM GRENADE
	//6 NORMAL TILE EXPLOSION


	public void GetHitFrom(GameObject attackingCharacter, int damageBeingTaken, int typeOfDamage)
	{
		// Follows the same steps as GetHitFromTerrain. When an enemy dies, it also applies the
		// player's vampiric and sacrifice rewards.
		healthPoints = healthPoints - damageBeingTaken;


		if (isPlayer)
		{
			currentBeingHitScore -= 11;
			gameManager.hasNotTakeDamage = false;
			gameManager.UpdatePlayerHealth();
			if (healthPoints <= 0)
			{
				gameGenerator.StopCounting();
				healthPoints = 0;
				gameManager.UpdatePlayerHealth();
				DeathPlayerFadeOut(typeOfDamage);
				gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
				gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().SetBlood();

				StartCoroutine("SetLosePanel");
			}
			else
			{
				gameManager.UpdatePlayerHealth();
			}
		}
		//ENEMIES
		else if (healthPoints <= 0)
		{


			if (typeOfCharacter == Enemies.HarpyBoss)
			//BOSSONE
			{
				gameManager.bossDeathAudio.Play();
				StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.25F));
				gameManager.Boss1HealthHolder.SetActive(false);
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS1_ID");
				if (gameManager.Player1.GetComponent<Character>().healthPoints == 1)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS_AT_ONE_HP_ID");
				}
			}
			if (typeOfCharacter == Enemies.DemonMastersInvoked)
			//BOSSTWO
			{
				gameManager.bossDeathAudio.Play();
				StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.25F));
				gameManager.Boss2HealthHolder.SetActive(false);
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS2_ID");
				if (gameManager.Player1.GetComponent<Character>().healthPoints == 1)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS_AT_ONE_HP_ID");
				}
			}

			if (typeOfCharacter == Enemies.DemonMasterTheSpeller)
			//BOSSTHREE
			{
				gameManager.bossDeathAudio.Play();
				StartCoroutine(gameManager.FadeOut(gameManager.bossLevelMusic, 0.25F));
				gameManager.Boss3HealthHolder.SetActive(false);
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS3_ID");
				if (gameManager.Player1.GetComponent<Character>().healthPoints == 1)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_BOSS_AT_ONE_HP_ID");
				}
			}




			healthPoints = 0;

			DeathFadeOut(typeOfDamage);

			isStunned = false;
			stunTimer = 0;


			characterStunEffect.SetActive(false);


			hasSpawn = false;


			gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
			gameGenerator.GetGrid()[currentPositionCell].GetComponent<WalkableNodeCell>().SetBlood();


			//ADDED Vampiric effect :)
			gameGenerator.Player1.GetComponent<Character>().IncreaseDemonSlayerCounter();
			// The counter grows on every kill. The heal needs both a count of at least 2 and the
			// DemonSlayer perk, so without the perk the count keeps climbing and the first kill
			// after gaining the perk heals at once. With the perk, every second kill gives +1 HP
			// and resets the count.
			if (gameGenerator.Player1.GetComponent<Character>().GetDemonSlayerCounter() >= 2 && gameManager.HasDemonSlayer())
			{
				gameGenerator.Player1.GetComponent<Character>().RestoreHealth(1);
				gameGenerator.Player1.GetComponent<Character>().ResetDemonSlayerCounter();
				gameManager.SetPlayerMessage("+1 HP");


				//STATISTIC
				gameManager.vampiric += 1;

				// Saves the running vampiric total to main.txt under the tag "vampiric" so it
				// persists between sessions.
				ES2.Save(gameManager.vampiric, "main.txt?tag=vampiric");



				// Checked on every vampiric heal, so once the total reaches 50 the unlock call
				// repeats on each later heal.
				if (gameManager.vampiric >= 50)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_VAMPIRIC_50_ID");
				}
			}

			//SACRIFICAL
			if (gameGenerator.GetGrid()[gameManager.Player1.GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().GetHasPentaOfFire() || gameGenerator.GetGrid()[gameManager.Player1.GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().GetHasPentaOfSpawn())
			{

				// If the player is standing on a fire or spawn pentagram when an enemy dies, the
				// achievement unlocks, the invocation on that cell is cleared and the player gains
				// 10 HP.
				GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_SACRIFICE_ID");

				//REMOVE FIRE
				gameGenerator.GetGrid()[gameManager.Player1.GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().SetAnyInvocationOut();
				//HEAL PLAYER
				gameManager.Player1.GetComponent<Character>().RestoreHealth(10);


				// Language codes 0, 1 and 2 each pick a message; any other code shows no message,
				// though the heal still applies.
				if (gameManager.GetLanguage() == 0)//EN
				{
					gameManager.SetPlayerMessage("SACRIFICE!");
				}


				if (gameManager.GetLanguage() == 1)//ES
				{
					gameManager.SetPlayerMessage("SACRIFICIO!!");
				}

				if (gameManager.GetLanguage() == 2)//FR
				{
					gameManager.SetPlayerMessage("SACRIFICIO!");
				}


			}



		}
		else
		{
			//ENEMY ALIVE!
			if (typeOfCharacter == Enemies.HarpyBoss)
			{
				gameManager.SetBoss1Health(healthPoints);
			}
			if (typeOfCharacter == Enemies.DemonMastersInvoked)
			{
				gameManager.SetBoss2Health(healthPoints);
			}
			if (typeOfCharacter == Enemies.DemonMasterTheSpeller)
			{
				gameManager.SetBoss3Health(healthPoints);
			}
		}

	}



	//FADEOUT EFFECT (Shadow)
	private void DeathFadeOut(int typeOfDamage)
	{

		// Runs only from the enemy death branches in the shown code. Every death fades the shadow
		// and ends by starting FadeOutToDeath; the body animation in between depends on
		// typeOfDamage.
		LeanTween.alpha(characterShadowSprite, 0f, 0.1f);
		if (!isPlayer)
		{
			// Unlocked on every enemy death, including the dummy and bosses; the call repeats each
			// time.
			GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_FIRST_KILL_ID");
			// Types 1, 2 and 5 add to demonsKilled, types 3 and 4 to witchesKilled. Damage 1 plays
			// the kind's melee death, 2 an arrow death, 3 a knife death, and 4 to 6 an explosion
			// whose index follows the kind (0 to 4). A typeOfDamage outside 1 to 6, such as
			// terrain type 0, matches no branch and leaves only the shadow fade and
			// FadeOutToDeath.
			if (typeOfCharacter == 1)
			{
				gameManager.demonsKilled += 1;
				ES2.Save(gameManager.demonsKilled, "main.txt?tag=demonsKilled");
				// The two thresholds are checked separately, so at 100 or more kills both unlock
				// calls run on every kill.
				if (gameManager.demonsKilled >= 20)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_DEMONS_20_ID");
				}
				if (gameManager.demonsKilled >= 100)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_DEMONS_100_ID");

				}

				//DemonWarrior
				if (typeOfDamage == 1)
				{
					SetDemonWarriorDeath();
				}
				//ArrowHit
				if (typeOfDamage == 2)
				{
					// Index 0 is the warrior's arrow sprite; each kind below uses its own even/odd
					// pair.
					SetDemonWarriorArrowKniveDeath(0);
				}
				//KniveHit
				if (typeOfDamage == 3)
				{
					SetDemonWarriorArrowKniveDeath(1);
				}
				//ExplodeDeath
				if (typeOfDamage == 4)
				{
					SetDemonExplosionDeath(0);
				}


				//boss one
				if (typeOfDamage == 5)
				{
					SetDemonExplosionDeath(0);
				}

				if (typeOfDamage == 6)
				{
					SetDemonExplosionDeath(0);
				}

			}
			//Demon Archer
			if (typeOfCharacter == Enemies.Archer)
			{

				gameManager.demonsKilled += 1;
				ES2.Save(gameManager.demonsKilled, "main.txt?tag=demonsKilled");
				if (gameManager.demonsKilled >= 20)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_DEMONS_20_ID");
				}
				if (gameManager.demonsKilled >= 100)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_DEMONS_100_ID");

				}

				//DemonWarrior
				if (typeOfDamage == 1)
				{
					SetDemonArcherDeath();
				}
				//ArrowHit
				if (typeOfDamage == 2)
				{
					// The archer uses pair 2/3, continuing the two-per-kind layout of
					// warriorDemonArrowKniveSprites.
					SetDemonWarriorArrowKniveDeath(2);
				}
				//KniveHit
				if (typeOfDamage == 3)
				{
					SetDemonWarriorArrowKniveDeath(3);
				}
				//ExplodeDeath
				if (typeOfDamage == 4)
				{
					SetDemonExplosionDeath(1);
				}

				//boss one giant hit
				if (typeOfDamage == 5)
				{
					SetDemonExplosionDeath(1);
				}

				if (typeOfDamage == 6)
				{
					SetDemonExplosionDeath(1);
				}

			}

			//DemonWitch
			if (typeOfCharacter == 3)
			{
				// Witches and witch risers share the witchesKilled counter and its 20 and 100 kill
				// thresholds.
				gameManager.witchesKilled += 1;
				ES2.Save(gameManager.witchesKilled, "main.txt?tag=witchesKilled");
				if (gameManager.witchesKilled >= 20)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_WITCHES_20_ID");
				}
				if (gameManager.witchesKilled >= 100)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_WITCHES_100_ID");

				}

				//DemonWarrior
				if (typeOfDamage == 1)
				{
					SetDemonWitchDeath();
				}
				//ArrowHit
				if (typeOfDamage == 2)
				{
					SetDemonWarriorArrowKniveDeath(4);
				}
				//KniveHit
				if (typeOfDamage == 3)
				{
					SetDemonWarriorArrowKniveDeath(5);
				}
				//ExplodeDeath
				if (typeOfDamage == 4)
				{
					SetDemonExplosionDeath(2);
				}

				//boss one part2
				if (typeOfDamage == 5)
				{
					SetDemonExplosionDeath(2);
				}

				if (typeOfDamage == 6)
				{
					SetDemonExplosionDeath(2);
				}

			}

			//DemonWitchRiser
			if (typeOfCharacter == 4)
			{


				gameManager.witchesKilled += 1;
				ES2.Save(gameManager.witchesKilled, "main.txt?tag=witchesKilled");
				if (gameManager.witchesKilled >= 20)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_WITCHES_20_ID");
				}
				if (gameManager.witchesKilled >= 100)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_WITCHES_100_ID");

				}

				//DemonWarrior
				if (typeOfDamage == 1)
				{
					SetDemonWitchRiserDeath();
				}
				//ArrowHit
				if (typeOfDamage == 2)
				{
					SetDemonWarriorArrowKniveDeath(6);
				}
				//KniveHit
				if (typeOfDamage == 3)
				{
					SetDemonWarriorArrowKniveDeath(7);
				}
				//ExplodeDeath
				if (typeOfDamage == 4)
				{
					SetDemonExplosionDeath(3);
				}


				//boss one
				if (typeOfDamage == 5)
				{
					SetDemonExplosionDeath(3);
				}

				if (typeOfDamage == 6)
				{
					SetDemonExplosionDeath(3);
				}
			}

			//DemonWMaster
			if (typeOfCharacter == 5)
			{
				gameManager.demonsKilled += 1;
				ES2.Save(gameManager.demonsKilled, "main.txt?tag=demonsKilled");
				if (gameManager.demonsKilled >= 20)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_DEMONS_20_ID");
				}
				if (gameManager.demonsKilled >= 100)
				{
					GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_DEMONS_100_ID");

				}

				//DemonWarrior
				if (typeOfDamage == 1)
				{
					SetDemonMasterDeath();
				}
				//ArrowHit
				if (typeOfDamage == 2)
				{
					SetDemonWarriorArrowKniveDeath(8);
				}
				//KniveHit
				if (typeOfDamage == 3)
				{
					SetDemonWarriorArrowKniveDeath(9);
				}
				//ExplodeDeath
				if (typeOfDamage == 4)
				{
					SetDemonExplosionDeath(4);
				}


				//boss one
				if (typeOfDamage == 5)
				{
					SetDemonExplosionDeath(4);
				}

				if (typeOfDamage == 6)
				{
					SetDemonExplosionDeath(4);
				}
			}

			//BossOne
			if (typeOfCharacter == Enemies.HarpyBoss)
			{
				// Boss deaths play no body-part animation here; the named coroutine handles the
				// explosion and the ending instead.
				StartCoroutine("DemonBoss1Death");

			}

			//BossTwo
			if (typeOfCharacter == Enemies.DemonMastersInvoked)
			{
				StartCoroutine("DemonBoss2Death");

			}

			//BossThree
			if (typeOfCharacter == Enemies.DemonMasterTheSpeller)
			{
				StartCoroutine("DemonBoss3Death");

			}
		}

		// Started after the kind-specific animation has begun, so both run at the same time.
		StartCoroutine("FadeOutToDeath");

	}


	/// <summary>
	/// Shows the death explosion, waits 1.05 seconds, plays melee sound 8 and hides the body, then
	/// after another second calls InsertEndingRays. The ending appears about 2.05 seconds after
	/// death. The other two bosses follow the same timing with their own explosion objects.
	/// </summary>
	IEnumerator DemonBoss1Death()
	{
		DemonBoss1DeathExplosion.SetActive(true);

		yield return new WaitForSeconds(1.05f);

		gameManager.playerMeleeAttackAudio[8].Play();
		characterMainSprite.SetActive(false);
		yield return new WaitForSeconds(1f);
		gameGenerator.InsertEndingRays();
	}

	IEnumerator DemonBoss2Death()
	{
		DemonBoss2DeathExplosion.SetActive(true);

		yield return new WaitForSeconds(1.05f);

		gameManager.playerMeleeAttackAudio[8].Play();
		characterMainSprite.SetActive(false);
		yield return new WaitForSeconds(1f);
		gameGenerator.InsertEndingRays();
	}

	IEnumerator DemonBoss3Death()
	{
		DemonBoss3DeathExplosion.SetActive(true);

		yield return new WaitForSeconds(1.05f);

		gameManager.playerMeleeAttackAudio[8].Play();
		characterMainSprite.SetActive(false);
		yield return new WaitForSeconds(1f);
		gameGenerator.InsertEndingRays();
	}







	//	1 DemonWarriorMelee (melee)
	private void SetDemonWarriorDeath()
	{
		// The body sprite is hidden and replaced with two pieces. Random.Range with int arguments
		// excludes the upper bound, so selecter is 0 or 1, each with even chance.
		characterMainSprite.SetActive(false);
		int selecter = UnityEngine.Random.Range(0, 2);

		if (selecter == 0)
		{


			// Vertical split: part 1 flies up to y = 30 while turning 20 degrees and part 2 stays
			// put. Both start fading after 0.2 seconds over 0.3 seconds, so they are gone by 0.5
			// seconds, just after the 0.4 second move ends.
			demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[0];
			demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[1];

			// Colour, position and rotation are reset first, so a piece left faded, moved or
			// turned by an earlier run shows again from the body's position.
			demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

			// (-1.6, 2.6) is the same body offset used by the arrow and knife death sprite, so the
			// pieces start where the body was drawn.
			demonBodyPart1.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
			demonBodyPart2.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

			demonBodyPart1.transform.localRotation = Quaternion.identity;

			demonBodyPart1.SetActive(true);
			demonBodyPart2.SetActive(true);

			//explode effect..
			LeanTween.moveLocal(demonBodyPart1, new Vector3(-1.6f, 30f, 0f), 0.4f);
			LeanTween.rotateLocal(demonBodyPart1, new Vector3(0f, 0f, 20f), 0.4f);

			LeanTween.alpha(demonBodyPart1, 0f, 0.3f).setDelay(0.2f);
			LeanTween.alpha(demonBodyPart2, 0f, 0.3f).setDelay(0.2f);
		}


		if (selecter == 1)
		{

			demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[2];
			demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[3];

			demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

			demonBodyPart3.transform.localRotation = Quaternion.identity;
			demonBodyPart4.transform.localRotation = Quaternion.identity;

			demonBodyPart3.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);
			demonBodyPart4.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

			demonBodyPart3.SetActive(true);
			demonBodyPart4.SetActive(true);

			//explode effect..
			LeanTween.moveLocal(demonBodyPart3, new Vector3(-12f, 2.2f, 0f), 0.4f);
			LeanTween.moveLocal(demonBodyPart4, new Vector3(12f, 2.2f, 0f), 0.4f);
			LeanTween.rotateLocal(demonBodyPart3, new Vector3(0, 0, 10f), 0.4f);
			LeanTween.rotateLocal(demonBodyPart4, new Vector3(0, 0, -10f), 0.4f);

			LeanTween.alpha(demonBodyPart3, 0f, 0.3f).setDelay(0.2f);
			LeanTween.alpha(demonBodyPart4, 0f, 0.3f).setDelay(0.2f);
		}
	}


	private void SetDemonWarriorArrowKniveDeath(int number)
	{
		// number must be a valid index into warriorDemonArrowKniveSprites, or the array access
		// throws before the body is hidden.
		demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().sprite = warriorDemonArrowKniveSprites[number];

		characterMainSprite.SetActive(false);

		demonWarriorArrowKniveBody.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

		demonWarriorArrowKniveBody.transform.localPosition = new Vector3(-1.6f, 2.6f, 0f);

		demonWarriorArrowKniveBody.SetActive(true);

		// The single corpse sprite does not move; it stays fully visible for 0.3 seconds, then
		// fades over 0.3 seconds.
		LeanTween.alpha(demonWarriorArrowKniveBody, 0f, 0.3f).setDelay(0.3f);
	}
}

/// <summary>
/// typeOfCharacter codes compared by name: the archer and the three bosses, in order.
/// </summary>
public static class Enemies
{
	/// <summary>
	/// These names are used in the damage and death handlers alongside the literal codes 1, 3, 4
	/// and 5, which stand for the same typeOfCharacter field.
	/// </summary>
	public const int Archer = 2;
	public const int HarpyBoss = 6;
	public const int DemonMastersInvoked = 7;
	public const int DemonMasterTheSpeller = 8;
}

/// <summary>
/// typeOfCharacter code of the training dummy.
/// </summary>
public static class TypeOfCharacter
{
	/// <summary>
	/// No branch in the shown damage or death code tests for 9. A dying dummy gets the generic
	/// enemy steps, including the first-kill unlock, but no kill counter and no body animation.
	/// </summary>
	public const int Dummy = 9;
}
