/*
 * Plays the break-apart death animations for demon enemies and the player hero, and puts the hero
 * back together for a new game. Every death hides the main sprite and swaps in a few pre-placed
 * body-part objects. Each piece is given a sprite from a shared sheet, reset to white, placed at
 * local (-1.6, 2.6) with no rotation, and switched on. LeanTween then moves, rotates and fades the
 * pieces. DeathPlayerFadeOut picks the hero's death style by damage type and fades out whatever
 * level music is playing, and DisablePlayerBodyParts hides the hero pieces once their fades have
 * ended.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public partial class Character : MonoBehaviour {

    /// <summary>
    /// Breaks the demon into four pieces (parts 5 to 8) that scatter in four directions and fade
    /// out. demonType picks a four-sprite block from demonsMeleeDeathSprites. The rest of the
    /// animation is the same for every type.
    /// </summary>
    private void SetDemonExplosionDeath (int demonType) {

        // Each type's block starts at index 4 + 8 × demonType; for example, type 2 uses 20 to 23
        // and type 4 uses 36 to 39. A demonType outside 0 to 4 matches no branch, so the pieces
        // keep whatever sprites they had, and every step below still runs.
        if (demonType == 0) {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[4];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[5];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[6];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[7];
        }
        if (demonType == 1) {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[12];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[13];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[14];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[15];
        }
        if (demonType == 2) {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[20];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[21];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[22];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[23];
        }
        if (demonType == 3) {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[28];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[29];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[30];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[31];
        }
        if (demonType == 4) {
            demonBodyPart5.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[36];
            demonBodyPart6.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[37];
            demonBodyPart7.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[38];
            demonBodyPart8.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[39];
        }

        // The whole demon is hidden so that only the pieces are seen during the burst.
        characterMainSprite.SetActive(false);
        int randomDemonSide = Random.Range( 0, 2 );

        // The fades at the end of this method leave each piece at alpha 0, so colour must go back
        // to opaque white or a reused piece would stay invisible.
        demonBodyPart5.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        demonBodyPart6.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        demonBodyPart7.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        demonBodyPart8.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

        // All four pieces start from the same local point and fly outward from there. Resetting
        // position and rotation undoes the end pose of any earlier tween on the same objects.
        demonBodyPart5.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        demonBodyPart6.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        demonBodyPart7.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        demonBodyPart8.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

        demonBodyPart5.transform.localRotation = Quaternion.identity;
        demonBodyPart6.transform.localRotation = Quaternion.identity;
        demonBodyPart7.transform.localRotation = Quaternion.identity;
        demonBodyPart8.transform.localRotation = Quaternion.identity;

        // The pieces are switched on only after sprite, colour and pose are set, so they first
        // appear already in their starting state.
        demonBodyPart5.SetActive(true);
        demonBodyPart6.SetActive(true);
        demonBodyPart7.SetActive(true);
        demonBodyPart8.SetActive(true);

        // Over 0.4 s the pieces move to four different spots: up-left, up-right, slightly up, and
        // down-left.
        LeanTween.moveLocal ( demonBodyPart5, new Vector3 ( -29.6f, 29.8f, 0.0f ), 0.4F );
        LeanTween.moveLocal ( demonBodyPart6, new Vector3 ( 22.4f, 28.8f, 0.0f ), 0.4F );
        LeanTween.moveLocal ( demonBodyPart7, new Vector3 ( -7.6f, 13.3f, 0.0f ), 0.4F );
        LeanTween.moveLocal ( demonBodyPart8, new Vector3 ( -27.2f, -22.0f, 0.0f ), 0.4F );

        // Each piece tilts while it flies, alternating positive and negative Z angles, so they
        // spin apart.
        LeanTween.rotateLocal ( demonBodyPart5, new Vector3 ( 0.0F, 0.0F, 26.2f ), 0.4F );
        LeanTween.rotateLocal ( demonBodyPart6, new Vector3 ( 0.0F, 0.0F, -28.78f ), 0.4F );
        LeanTween.rotateLocal ( demonBodyPart7, new Vector3 ( 0.0F, 0.0F, 18.16f ), 0.4F );
        LeanTween.rotateLocal ( demonBodyPart8, new Vector3 ( 0.0F, 0.0F, -22.22f ), 0.4F );

        // Each fade waits 0.2 s and then takes 0.3 s, so it ends at 0.5 s, after the 0.4 s
        // movement is done. This method doesn't deactivate the pieces afterward; they are left
        // active at alpha 0.
        LeanTween.alpha(demonBodyPart5, 0.0f, 0.3f).setDelay(0.2f);
        LeanTween.alpha(demonBodyPart6, 0.0f, 0.3f).setDelay(0.2f);
        LeanTween.alpha(demonBodyPart7, 0.0f, 0.3f).setDelay(0.2f);
        LeanTween.alpha(demonBodyPart8, 0.0f, 0.3f).setDelay(0.2f);

    }

    /// <summary>
    /// Plays one of two death poses for this demon kind, picked at random. It uses sprites 8 and 9
    /// on parts 1 and 2, or 10 and 11 on parts 3 and 4.
    /// </summary>
    private void SetDemonArcherDeath () {

        characterMainSprite.SetActive(false);
        // Random.Range with int arguments leaves out the upper bound, so this is 0 or 1 with equal
        // odds, and exactly one of the two branches runs.
        int randomDemonSide = Random.Range( 0, 2 );

        // Pose 0: part 1 is thrown upward while part 2 stays where it starts. Only these two
        // pieces are reset and shown.
        if ( randomDemonSide == 0 ) {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[8];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[9];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            // Part 1 rises straight up from y 2.6 to y 30 and turns 20°, all in 0.4 s. Part 2 has
            // no move tween, so it fades in place.
            LeanTween.moveLocal ( demonBodyPart1, new Vector3 ( -1.6f, 30.0f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart1, new Vector3 ( 0.0F, 0.0F, 20.0F ), 0.4F );
            // Both fades start at 0.2 s and end at 0.5 s, after the motion, matching the other
            // demon deaths.
            LeanTween.alpha(demonBodyPart1, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0.0f, 0.3f).setDelay(0.2f);
        }

        // Pose 1: parts 3 and 4 split sideways. Each is reset and shown, as in pose 0.
        if ( randomDemonSide == 1 ) {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[10];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[11];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            // The two halves move out to x -12 and x +12 at the same height, and tilt 10° in
            // opposite directions, so the body looks cut down the middle.
            LeanTween.moveLocal ( demonBodyPart3, new Vector3 ( -12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.moveLocal ( demonBodyPart4, new Vector3 ( 12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart3, new Vector3 ( 0.0F, 0.0F, 10.0F ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart4, new Vector3 ( 0.0F, 0.0F, -10.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart3, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0.0f, 0.3f).setDelay(0.2f);
        }

    }

    /// <summary>
    /// Same two-pose animation as SetDemonArcherDeath, with the same timings and targets. Only the
    /// sprites differ: 16 and 17 for the upward pose, 18 and 19 for the split.
    /// </summary>
    private void SetDemonWitchDeath () {

        characterMainSprite.SetActive(false);
        int randomDemonSide = Random.Range( 0, 2 );

        if ( randomDemonSide == 0 ) {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[16];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[17];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            LeanTween.moveLocal ( demonBodyPart1, new Vector3 ( -1.6f, 30.0f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart1, new Vector3 ( 0.0F, 0.0F, 20.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart1, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0.0f, 0.3f).setDelay(0.2f);
        }
        // The split pose resets rotation before position, unlike the upward pose. Both are set
        // before activation, so the order doesn't change what appears.
        if ( randomDemonSide == 1 ) {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[18];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[19];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            LeanTween.moveLocal ( demonBodyPart3, new Vector3 ( -12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.moveLocal ( demonBodyPart4, new Vector3 ( 12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart3, new Vector3 ( 0.0F, 0.0F, 10.0F ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart4, new Vector3 ( 0.0F, 0.0F, -10.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart3, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0.0f, 0.3f).setDelay(0.2f);
        }
    }

    /// <summary>
    /// Same two-pose animation as the other demon deaths, using sprites 24 and 25 for the upward
    /// pose and 26 and 27 for the split.
    /// </summary>
    private void SetDemonWitchRiserDeath () {

        characterMainSprite.SetActive(false);
        int randomDemonSide = Random.Range( 0, 2 );

        if ( randomDemonSide == 0 ) {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[24];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[25];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            LeanTween.moveLocal ( demonBodyPart1, new Vector3 ( -1.6f, 30.0f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart1, new Vector3 ( 0.0F, 0.0F, 20.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart1, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0.0f, 0.3f).setDelay(0.2f);
        }
        if ( randomDemonSide == 1 ) {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[26];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[27];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            LeanTween.moveLocal ( demonBodyPart3, new Vector3 ( -12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.moveLocal ( demonBodyPart4, new Vector3 ( 12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart3, new Vector3 ( 0.0F, 0.0F, 10.0F ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart4, new Vector3 ( 0.0F, 0.0F, -10.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart3, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0.0f, 0.3f).setDelay(0.2f);
        }

    }

    /// <summary>
    /// Same two-pose animation again, using sprites 32 and 33 for the upward pose and 34 and 35 for
    /// the split.
    /// </summary>
    private void SetDemonMasterDeath () {

        characterMainSprite.SetActive(false);
        int randomDemonSide = Random.Range( 0, 2 );

        if ( randomDemonSide == 0 ) {
            demonBodyPart1.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[32];
            demonBodyPart2.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[33];

            demonBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart2.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart1.transform.localRotation = Quaternion.identity;

            demonBodyPart1.SetActive(true);
            demonBodyPart2.SetActive(true);

            LeanTween.moveLocal ( demonBodyPart1, new Vector3 ( -1.6f, 30.0f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart1, new Vector3 ( 0.0F, 0.0F, 20.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart1, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart2, 0.0f, 0.3f).setDelay(0.2f);
        }
        if ( randomDemonSide == 1 ) {
            demonBodyPart3.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[34];
            demonBodyPart4.GetComponent<SpriteRenderer>().sprite = demonsMeleeDeathSprites[35];

            demonBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            demonBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            demonBodyPart3.transform.localRotation = Quaternion.identity;
            demonBodyPart4.transform.localRotation = Quaternion.identity;

            demonBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            demonBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            demonBodyPart3.SetActive(true);
            demonBodyPart4.SetActive(true);

            LeanTween.moveLocal ( demonBodyPart3, new Vector3 ( -12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.moveLocal ( demonBodyPart4, new Vector3 ( 12.0f, 2.2f, 0.0f ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart3, new Vector3 ( 0.0F, 0.0F, 10.0F ), 0.4F );
            LeanTween.rotateLocal ( demonBodyPart4, new Vector3 ( 0.0F, 0.0F, -10.0F ), 0.4F );
            LeanTween.alpha(demonBodyPart3, 0.0f, 0.3f).setDelay(0.2f);
            LeanTween.alpha(demonBodyPart4, 0.0f, 0.3f).setDelay(0.2f);
        }
    }

    /// <summary>
    /// Starts the hero's death. It fades the shadow, weapon and shield sprites, hides the wings,
    /// plays the body-part animation chosen by typeOfDamage, and fades out any level music that is
    /// playing.
    /// </summary>
    private void DeathPlayerFadeOut (int typeOfDamage) {

        // These three fades last 0.1 s, which is much quicker than the body-part animations, so
        // the gear is gone almost at once.
        LeanTween.alpha(characterShadowSprite, 0.0f, 0.1f);
        LeanTween.alpha(characterWeaponSprite, 0.0f, 0.1f);
        LeanTween.alpha(characterShieldSprite, 0.0f, 0.1f);
        // The wings are switched off instantly rather than faded.
        characterWingLeft.SetActive(false);
        characterWingRight.SetActive(false);

        // Only damage types 1 (melee), 2 (arrow) and 5 (fire) have an animation. For any other
        // value the main sprite is never hidden and no pieces appear, but the gear fade and the
        // music fade below still happen.
        if ( typeOfDamage == 1 ) {
            SetDeathByMeleePlayer ();
        }
        if ( typeOfDamage == 2 ) {
            SetDeathByArrowPlayer ();
        }
        if ( typeOfDamage == 5 ) {
            SetDeathByFirePlayer ();
        }

        // Each of the three music sources is checked on its own, so any that are playing fade over
        // 0.5 s. The coroutines are started on this component, so they stop if this component's
        // GameObject is disabled or destroyed.
        if ( gameManager.normalLevelsMusic.isPlaying ) {
            StartCoroutine ( gameManager.FadeOut ( gameManager.normalLevelsMusic, 0.5f ) );
        }
        if ( gameManager.hardLevelsMusic.isPlaying ) {
            StartCoroutine ( gameManager.FadeOut ( gameManager.hardLevelsMusic, 0.5f ) );
        }
        if ( gameManager.bossLevelMusic.isPlaying ) {
            StartCoroutine ( gameManager.FadeOut ( gameManager.bossLevelMusic, 0.5f ) );
        }

    }

    /// <summary>
    /// Melee death for the hero: a random choice between part 1 thrown upward and parts 3 and 4
    /// splitting sideways. Every tween here lasts about twice as long as the demon ones.
    /// </summary>
    private void SetDeathByMeleePlayer () {

        // All four pieces are reset before the random choice, so neither pose inherits the faded,
        // moved end state of an earlier death.
        heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        heroBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        heroBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        heroBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

        heroBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        heroBodyPart2.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        heroBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        heroBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

        heroBodyPart1.transform.localRotation = Quaternion.identity;
        heroBodyPart2.transform.localRotation = Quaternion.identity;
        heroBodyPart3.transform.localRotation = Quaternion.identity;
        heroBodyPart4.transform.localRotation = Quaternion.identity;

        characterMainSprite.SetActive(false);
        // This gives 0 or 1. Pose 0 uses sprites 0 and 1, and pose 1 uses sprites 2 and 3.
        int randomPlayerSide = Random.Range( 0, 2 );

        if ( randomPlayerSide == 0 ) {
            heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[0];
            heroBodyPart2.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[1];

            heroBodyPart1.SetActive(true);
            heroBodyPart2.SetActive(true);

            // Part 1 drifts up and to the left to (-13, 30) and turns 30° over 0.8 s. Its fade
            // waits 0.4 s and runs 0.4 s, so it ends at 0.8 s, together with the movement.
            LeanTween.moveLocal ( heroBodyPart1, new Vector3 ( -13f, 30.0f, 0.0f ), 0.8F );
            LeanTween.rotateLocal ( heroBodyPart1, new Vector3 ( 0.0F, 0.0F, 30.0F ), 0.8F );
            LeanTween.alpha(heroBodyPart1, 0.0f, 0.4f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart2, 0.0f, 0.4f).setDelay(0.4f);
        }

        // Split pose: the two halves move to x ±12 and tilt ±10°.
        if ( randomPlayerSide == 1 ) {

            heroBodyPart3.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[2];
            heroBodyPart4.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[3];

            // Colour and pose for parts 3 and 4 were already reset above; setting them again here
            // gives the same values.
            heroBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            heroBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            heroBodyPart3.transform.localRotation = Quaternion.identity;
            heroBodyPart4.transform.localRotation = Quaternion.identity;

            heroBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            heroBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            heroBodyPart3.SetActive(true);
            heroBodyPart4.SetActive(true);

            LeanTween.moveLocal ( heroBodyPart3, new Vector3 ( -12.0f, 2.2f, 0.0f ), 0.8F );
            LeanTween.moveLocal ( heroBodyPart4, new Vector3 ( 12.0f, 2.2f, 0.0f ), 0.8F );
            LeanTween.rotateLocal ( heroBodyPart3, new Vector3 ( 0.0F, 0.0F, 10.0F ), 0.8F );
            LeanTween.rotateLocal ( heroBodyPart4, new Vector3 ( 0.0F, 0.0F, -10.0F ), 0.8F );
            LeanTween.alpha(heroBodyPart3, 0.0f, 0.4f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart4, 0.0f, 0.4f).setDelay(0.4f);
        }

        // Cleanup at 0.9 s comes 0.1 s after every tween in this method ends at 0.8 s, so the
        // pieces are already invisible when they are turned off.
        StartCoroutine ( DisablePlayerBodyParts ( 0.9f ) );

    }

    /// <summary>
    /// Arrow death for the hero: either a single still sprite that fades, or a four-piece burst.
    /// Either way the pieces are turned off at 0.9 s.
    /// </summary>
    private void SetDeathByArrowPlayer () {

        int randomDeathPose = Random.Range( 0, 2 );

        // Pose 0 shows only part 1 with sprite 9, with no move or rotation. The other parts are
        // not touched here.
        if ( randomDeathPose == 0 ) {

            characterMainSprite.SetActive(false);

            heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[9];
            heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            heroBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            heroBodyPart1.transform.localRotation = Quaternion.identity;
            heroBodyPart1.SetActive(true);

            // The fade runs from 0.4 s to 0.8 s, before the 0.9 s cleanup.
            LeanTween.alpha(heroBodyPart1, 0.0f, 0.4f).setDelay(0.4f);

            StartCoroutine ( DisablePlayerBodyParts ( 0.9f ) );

        }
        else {
            // Pose 1 uses all four pieces with sprites 4 to 7, so all four are fully reset first.
            characterMainSprite.SetActive(false);

            heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[4];
            heroBodyPart2.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[5];
            heroBodyPart3.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[6];
            heroBodyPart4.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[7];

            heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            heroBodyPart2.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            heroBodyPart3.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            heroBodyPart4.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

            heroBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            heroBodyPart2.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            heroBodyPart3.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
            heroBodyPart4.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);

            heroBodyPart1.transform.localRotation = Quaternion.identity;
            heroBodyPart2.transform.localRotation = Quaternion.identity;
            heroBodyPart3.transform.localRotation = Quaternion.identity;
            heroBodyPart4.transform.localRotation = Quaternion.identity;

            heroBodyPart1.SetActive(true);
            heroBodyPart2.SetActive(true);
            heroBodyPart3.SetActive(true);
            heroBodyPart4.SetActive(true);

            // Part 1 rises to y 20, and parts 2 and 3 fly left and right while tilting ±20°. Part
            // 4 gets no move or rotation, so it fades where it starts.
            LeanTween.moveLocal ( heroBodyPart1, new Vector3 ( -2.1f, 20.0f, 0.0f ), 0.8F );
            LeanTween.moveLocal ( heroBodyPart2, new Vector3 ( -25.3f, 6.0f, 0.0f ), 0.8F );
            LeanTween.moveLocal ( heroBodyPart3, new Vector3 ( 22.5f, 6.0f, 0.0f ), 0.8F );
            LeanTween.rotateLocal ( heroBodyPart2, new Vector3 ( 0.0F, 0.0F, -20.0F ), 0.8F );
            LeanTween.rotateLocal ( heroBodyPart3, new Vector3 ( 0.0F, 0.0F, 20.0F ), 0.8F );
            // All four fades end at 0.8 s, at the same time as the motion.
            LeanTween.alpha(heroBodyPart1, 0.0f, 0.4f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart2, 0.0f, 0.4f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart3, 0.0f, 0.4f).setDelay(0.4f);
            LeanTween.alpha(heroBodyPart4, 0.0f, 0.4f).setDelay(0.4f);

            StartCoroutine ( DisablePlayerBodyParts ( 0.9f ) );

        }

    }

    /// <summary>
    /// Fire death shows one sprite (index 8), upright. The fade waits 0.75 s and then takes 0.75 s,
    /// so it finishes at 1.5 s, exactly when the cleanup runs.
    /// </summary>
    private void SetDeathByFirePlayer () {

        characterMainSprite.SetActive(false);

        heroBodyPart1.GetComponent<SpriteRenderer>().sprite = heroDeathSprites[8];
        heroBodyPart1.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        heroBodyPart1.transform.localPosition = new Vector3(-1.6F, 2.6F, 0.0F);
        heroBodyPart1.transform.localRotation = Quaternion.identity;
        heroBodyPart1.SetActive(true);

        LeanTween.alpha(heroBodyPart1, 0.0f, 0.75f).setDelay(0.75f);

        StartCoroutine ( DisablePlayerBodyParts ( 1.5f ) );

    }

    /// <summary>
    /// Waits, then turns off all four hero body parts, including any that the chosen pose never
    /// used. The death methods pass a wait that is at least the end time of their own fades.
    /// </summary>
    IEnumerator DisablePlayerBodyParts ( float waitTime ) {

        // WaitForSeconds counts scaled game time, so a change to Time.timeScale lengthens or
        // shortens this delay.
        yield return new WaitForSeconds ( waitTime );

        heroBodyPart1.SetActive(false);
        heroBodyPart2.SetActive(false);
        heroBodyPart3.SetActive(false);
        heroBodyPart4.SetActive(false);

    }


    /// <summary>
    /// Hides the shadow object after 0.1 s, the same time its alpha fade in DeathPlayerFadeOut
    /// takes to reach zero.
    /// </summary>
    IEnumerator FadeOutToDeath () {

        yield return new WaitForSeconds ( 0.1f );

        characterShadowSprite.SetActive(false);

    }

    /// <summary>
    /// Restores the hero's look for a new game. It shows the main sprite and shadow, sets the
    /// weapon on and the shield, wings and magic shield off, hides every ability icon, and marks
    /// the hero as not yet damaged.
    /// </summary>
    public void ShowCharacterForNewGame () {

        characterMainSprite.SetActive(true);

        characterShadowSprite.SetActive(true);
        // The death fade leaves the shadow at alpha 0, so its colour is set back to white with a
        // partial alpha; turning it back on without this would leave it invisible.
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1.0F, 1.0F, 1.0F, 0.3764706F);
        characterWeaponSprite.SetActive(true);
        characterShieldSprite.SetActive(false);
        characterWingLeft.SetActive(false);
        characterWingRight.SetActive(false);
        characterMagicShieldSprite.SetActive(false);

        // Each ability indicator on the game manager is switched off one by one. ClearIconShows is
        // then called on the game manager as well.
        gameManager.MagicShieldCooldownShow.SetActive ( false );
        gameManager.ChargeIconShow.SetActive ( false );
        gameManager.StunOnLandIconShow.SetActive ( false );
        gameManager.LifeStealIconShow.SetActive ( false );
        gameManager.ArcAttackIconShow.SetActive ( false );
        gameManager.JumpKillerIconShow.SetActive ( false );
        gameManager.UnstoppableBoltIconShow.SetActive ( false );

        gameManager.ClearIconShows ();

        // The run starts with this flag set to true again.
        gameManager.hasNotTakeDamage = true;

    }

}
