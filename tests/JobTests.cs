/*
 * Plays each job of the game end to end. Every test launches through PhoneTest.Launch, drives the
 * phone with Phone.Run commands and reads the screen through Shown, where "off" marks a hidden
 * object and an empty string marks a shown one with no text. A second Launch in the same test
 * reuses that test's phone and backend folders. This is how tests set stored values on the backend
 * user and then check what the next launch loads.
 */
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, run from the start as a player would.</summary>
public class JobTests : PhoneTest
{
    [Fact]
    public void FirstLaunchSignsUpWithFullStocks()
    {
        Launch();

        Assert.Contains("Succeeded to registrate", Log.ToString());
        // The generated name and password are each 16 lowercase letters or digits, kept in
        // PlayerPrefs for later logins.
        Assert.Matches("^[a-z0-9]{16}$", PlayerPrefs.GetString("_user_name_"));
        Assert.Matches("^[a-z0-9]{16}$", PlayerPrefs.GetString("_pass_word_"));
        Assert.Equal(NCMBUser.CurrentUser.ObjectId, PlayerPrefs.GetString("objectId"));
        // Each of the three item stocks starts at 14.
        Assert.Equal(new[] { 14, 14, 14 }, new[] { AutoLoginScript.Instance.TSS, AutoLoginScript.Instance.DDS, AutoLoginScript.Instance.FDS });
        Assert.All(Enumerable.Range(1, 10), medal => Assert.Equal("off", Shown("Medal_" + medal)));
    }

    [Fact]
    public void LaterLaunchLogsInAndLoadsMedalsAndStocks()
    {
        Launch();
        // Changes saved on the backend user here are what the relaunch below must load.
        NCMBUser.CurrentUser["Medal3"] = true;
        NCMBUser.CurrentUser["DDStock"] = 9;
        NCMBUser.CurrentUser.SaveAsync();

        Launch();

        Assert.Contains("Succeeded to login", Log.ToString());
        Assert.Equal("", Shown("Medal_3"));
        Assert.Equal("off", Shown("Medal_4"));
        Assert.Equal(9, AutoLoginScript.Instance.DDS);
    }

    [Fact]
    public void TitleWindowsOpenCloseAndBackKeyQuits()
    {
        Launch();
        Assert.Equal("off", Shown("ItemUseWindowCanvas"));
        Assert.Equal("off", Shown("InfoWindowCanvas"));

        Phone.Run("call GameStart");
        Assert.Equal("", Shown("ItemUseWindowCanvas"));
        Phone.Run("call CloseGameWindow");
        Assert.Equal("off", Shown("ItemUseWindowCanvas"));
        Phone.Run("call OpenInfoWwindo");
        Assert.Equal("", Shown("InfoWindowCanvas"));
        // The first back only closes the open window; with nothing open, the second back quits.
        Phone.Run("back");
        Assert.Equal("off", Shown("InfoWindowCanvas"));
        Assert.False(Phone.Quit);

        Phone.Run("back");
        Assert.True(Phone.Quit);
    }

    [Fact]
    public void GameScoresThreeRoundsSpendsItemsAndSavesMedals()
    {
        Launch();
        // Two time stoppers mean the toggle covers exactly two of the three rounds.
        NCMBUser.CurrentUser["TSStock"] = 2;
        NCMBUser.CurrentUser.SaveAsync();
        Launch();
        Phone.Run("call ChangeGameScene");
        Phone.Run("set ToggleTimeStopper on");
        Phone.Run("call ChangeTimeStopperUse");
        Assert.Equal("on", Shown("ToggleTimeStopper"));
        Assert.Equal("ITS", Shown("ImageTimeStopper"));

        // Face down (z past 1) and fingers at the centre: the top posture and centring points.
        PlayRound("1.1");
        Assert.Equal("OK!!", Shown("TextJudge"));
        // The time stopper's 11 s leave more than the 5 s that time points count.
        Assert.Equal("500", Shown("TextTimePoint"));
        Assert.Equal("200", Shown("TextPositionPoint"));
        Assert.Equal("200", Shown("TextSexyPoint"));
        Phone.Run("call NextGameStart");
        // The toggle stays on into the next round, and so do its 11 s.
        PlayRound("1.1");
        Assert.Equal("500", Shown("TextTimePoint"));
        // With the last time stopper spent, the toggle is switched off and disabled.
        Phone.Run("call NextGameStart");
        Assert.Equal("off off", Shown("ToggleTimeStopper"));
        PlayRound("1.1");
        // The third round, played without the stopper, must not reach the full 500.
        Assert.NotEqual("500", Shown("Text3rdTimePoint"));

        Assert.Equal("", Shown("GamePlayResultCanvas"));
        // The total is parsed with thousands separators allowed, since Number uses
        // NumberStyles.Number.
        int total = Number(Shown("TextTotalScore"));
        Assert.Equal(Number(Shown("Text1stScore")) + Number(Shown("Text2ndScore")) + Number(Shown("Text3rdScore")), total);
        Phone.Run("call ScoreAndBack");
        Assert.Equal("TitleScene", PlayerLoop.ActiveScene);

        Launch();
        // Both time stoppers were spent and saved.
        Assert.Equal(0, AutoLoginScript.Instance.TSS);
        // One medal of the first seven follows from the total: 400 gives Medal_1, 1200 gives 1200
        // / 500 + 1 = 3, 2600 gives 6 and 3000 gives 7.
        int medal = total < 500 ? 1 : total < 2500 ? total / 500 + 1 : total < 2750 ? 6 : 7;
        Assert.All(Enumerable.Range(1, 7), m => Assert.Equal(m == medal ? "" : "off", Shown("Medal_" + m)));
        Assert.Equal("", Shown("Medal_8"));
        Assert.Equal("", Shown("Medal_9"));

        // PlayEveryArrow returns to the title after each third round, until all seven arrows have
        // been answered.
        PlayEveryArrow("ChangeGameScene");
    }

    [Fact]
    public void PracticeRoundCheersAndGivesAdvice()
    {
        Launch();
        Phone.Run("call ChangePracticeScene");

        PlayRound();

        // An answered practice round earns the "Perfect!" advice, a positive score and one of the
        // cheering sounds in the log.
        Assert.Equal("Perfect!", Shown("TextAdvice"));
        Assert.True(Number(Shown("TextScore")) > 0);
        Assert.Matches("Sound: (ganbare|iiyo|mokkai|Yeah|Sasuga|Yatta|Sugoi|Erai)", Log.ToString());
        Phone.Run("call NextGameStart");
        Assert.Equal("", Shown("GamePlayGuideCanvas"));
        Phone.Run("back");
        // The short wait lets frames run, so the scene load asked for by back takes effect.
        Phone.Run("wait 0.1");
        Assert.Equal("TitleScene", PlayerLoop.ActiveScene);

        PlayEveryArrow("ChangePracticeScene");
    }

    [Fact]
    public void RankingListsSavedScoresHighestFirst()
    {
        Launch();
        Phone.Run("call ChangeGameScene");
        PlayRound();
        Phone.Run("call NextGameStart");
        PlayRound();
        Phone.Run("call NextGameStart");
        PlayRound();
        // Commas are dropped so the total matches the ranking text's form; for example, "1,200"
        // becomes "1200".
        string total = Shown("TextTotalScore").Replace(",", "");
        Phone.Run("set IF Alice");
        Phone.Run("call ScoreAndBack");
        // Another game, with the name left empty.
        PlayTimedOutGame();
        Phone.Run("call ScoreAndBack");

        Phone.Run("call Ranking");

        // Scores are listed highest first, and the game played with an empty name appears as "No
        // Name".
        Assert.Contains("1. Alice " + total + "\n2. No Name 0\n", Phone.Show());
        Assert.Equal("Total 2 Player", Shown("PlayerCounter"));
        Phone.Run("call PushBackButton");
        Assert.Equal("TitleScene", PlayerLoop.ActiveScene);
    }

    [Fact]
    public void SettingsReturnToTitleByButtonAndBackKey()
    {
        Launch();
        Phone.Run("call Setting");
        Assert.Equal("PrefScene", PlayerLoop.ActiveScene);
        Phone.Run("call PushBackButton");
        Assert.Equal("TitleScene", PlayerLoop.ActiveScene);
        Phone.Run("call Setting");
        Phone.Run("back");
        // As in the practice test, the wait gives the back key's scene load a frame to take
        // effect.
        Phone.Run("wait 0.1");
        Assert.Equal("TitleScene", PlayerLoop.ActiveScene);
    }

    [Fact]
    public void TextsFollowThePhonesLanguage()
    {
        // The UI language is set before launch; Dispose puts back the one saved at construction.
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
        Launch();
        Phone.Run("call ChangeGameScene");

        Assert.Equal("タイムストッパー : 14", Shown("TextTimeStopperStock"));
    }

    [Fact]
    public void ItemStoreLoadsAnEmptyScene()
    {
        Launch();
        Phone.Run("call ItemStore");

        Assert.Equal("ItemStoreScene", PlayerLoop.ActiveScene);
        // Loading the store leaves no script alive at all.
        Assert.Empty(Object.FindObjectsOfType<MonoBehaviour>());
    }
}
