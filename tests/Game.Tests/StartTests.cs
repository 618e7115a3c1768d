/*
 * Tests drive the game through a Play harness: each one builds a Play, advances it with scripted
 * commands such as waits and clicks, then checks logged output, screen text, save-file contents or
 * object state. The sort test calls QuickSort directly, and Restart checks that a choice survives
 * a new run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void IntroConnectsGooglePlayThenLoadsGameplayAfterItsTimeline()
    {
        var play = new Play("loading");
        // At 6.9 seconds the connect call is logged but no Manager exists yet; 0.3 more (7.2
        // total) must produce one, so gameplay loads between those times.
        play.Do("wait 6.9");
        Assert.Contains("GooglePlayConnection.Connect", play.Output.ToString());
        Assert.Null(play.Manager);
        play.Do("wait 0.3");
        Assert.NotNull(play.Manager);
    }

    [Fact]
    public void FpsCounterShowsTheFrameRateInGreen()
    {
        var play = new Play();
        var text = UnityEngine.SceneManagement.SceneManager.RootObjects().First(g => g.GetComponent<HUDFps>() != null).GetComponent<Text>();
        play.Do("wait 0.6");
        // After 0.6 seconds the text must read the rate with two decimals.
        Assert.Equal("60.00 FPS", text.text);
        Assert.Equal(Color.green, text.color);
    }

    [Fact]
    public void StunEffectTurnsWhileEnabledOnly()
    {
        var play = new Play();
        GameObject effect = Play.Field<System.Collections.Generic.List<GameObject>>(play.Generator, "NpcList")[0].GetComponent<Character>().characterStunEffect;
        effect.SetActive(true);
        play.Do("wait 0.5");
        Assert.True(LeanTween.isTweening(effect));
        Assert.NotEqual(0f, effect.transform.localRotation.eulerAngles.z);
        effect.SetActive(false);
        // Turning the effect off must stop its tween at once, with no further wait.
        Assert.False(LeanTween.isTweening(effect));
    }

    [Fact]
    public void QuickSortOrdersAscending()
    {
        // Duplicates, plus the single-element case below, exercise partitioning and the base case;
        // sorting happens in place.
        int[] values = { 5, 3, 9, 3, 1, 8, 1 };
        QuickSort.Ordenar(values);
        Assert.Equal(new[] { 1, 1, 3, 3, 5, 8, 9 }, values);
        int[] one = { 4 };
        QuickSort.Ordenar(one);
        Assert.Equal(new[] { 4 }, one);
    }

    [Fact]
    public void GameplayOpensOnTitleAndKeepsTheLanguage()
    {
        var play = new Play();
        string screen = play.Screen();
        Assert.Contains("ButtonNewGame", screen);
        Assert.Contains("ButtonContinue: (not interactable)", screen);
        // A fresh save holds no game, so Continue stays disabled.
        Assert.Contains("hasSavedGame=False", play.SaveFile);
        play.Do("click SetLanguage 1", "click PressNewGame", "click PressRecommendTrainingNo");
        Assert.Contains("Dungeon1BestScore: \"Pontuação: 0\"", play.Screen());
        // After a restart, New Game must still show the text in the language set by SetLanguage 1.
        play = play.Restart();
        play.Do("click PressNewGame");
        Assert.Contains("Dungeon1BestScore: \"Pontuação: 0\"", play.Screen());
    }
}
