/*
 * Checks the rules and error paths the jobs rest on, using the same harness. The cases are a
 * failed login, an empty ranking, an item with no stock, a game and a practice round that time
 * out, and a language with no texts of its own falling back to English.
 */
using System.Globalization;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : PhoneTest
{
    [Fact]
    public void WrongStoredPasswordOnlyLogsTheFailedLogin()
    {
        Launch();
        // Overwriting the stored password makes the next launch's login fail.
        PlayerPrefs.SetString("_pass_word_", "wrongpassword000");

        Launch();

        Assert.Contains("Failed to login", Log.ToString());
        Assert.Null(NCMBUser.CurrentUser);
        // The item window still opens with no user logged in.
        Phone.Run("call GameStart");
        Assert.Equal("", Shown("ItemUseWindowCanvas"));
    }

    [Fact]
    public void EmptyRankingShowsNotYet()
    {
        Launch();
        Phone.Run("call Ranking");

        Assert.Equal("Not yet.", Shown("ScoreBoardText"));
        Assert.Equal("Total 0 Player", Shown("PlayerCounter"));
    }

    [Fact]
    public void ItemWithNoStockCannotBeTurnedOn()
    {
        Launch();
        NCMBUser.CurrentUser["FDStock"] = 0;
        NCMBUser.CurrentUser.SaveAsync();
        Phone.Run("call ChangeGameScene");

        Phone.Run("set ToggleFingerPrediction on");

        // With a stock of zero, the toggle stays off and is disabled, and the other toggle is left
        // alone.
        Assert.Equal("off off", Shown("ToggleFingerPrediction"));
        Assert.Equal("off", Shown("ToggleDirectPrediction"));
    }

    [Fact]
    public void TimedOutGameScoresNothingAndWinsNoMedal()
    {
        Launch();

        PlayTimedOutGame();

        Assert.Equal("0", Shown("TextTotalScore"));
        Assert.Contains("Score:0", Log.ToString());
        // A relaunch shows that a total of zero wins none of the ten medals.
        Launch();
        Assert.All(Enumerable.Range(1, 10), medal => Assert.Equal("off", Shown("Medal_" + medal)));
    }

    [Fact]
    public void PracticeTimeoutAdviceFollowsTheHeldFingers()
    {
        Launch();
        Phone.Run("call ChangePracticeScene");
        Phone.Run("call GameSart");
        Phone.Run("wait 3.1");
        // The shown fingers held, but the phone lying flat, where no arrow points.
        Phone.Run("tilt 0 0 -1");
        Phone.Run("touch " + Shown("TextFingers"));
        // Five more seconds run the round out while the fingers are still held.
        Phone.Run("wait 5");
        Assert.Equal("NG!!", Shown("TextJudge"));
        Assert.Equal("The fingers were right. Tilt the phone toward the arrow.", Shown("TextAdvice"));
        Assert.Matches("Sound: (da_me|eee|moo|Syobon|Sonna|Hitoiki)", Log.ToString());

        Phone.Run("touch 0");
        Phone.Run("call NextGameStart");
        Phone.Run("call GameSart");
        // This time no finger is held; 8.1 s covers both the countdown and the round, and the
        // advice names the fingers instead.
        Phone.Run("wait 8.1");
        Assert.Equal("Touch the screen with the shown number of fingers.", Shown("TextAdvice"));
    }

    [Fact]
    public void TextsFallBackToEnglishForAnotherLanguage()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        Launch();
        Phone.Run("call ChangeGameScene");

        Assert.Equal("Time Stopper : 14", Shown("TextTimeStopperStock"));
    }
}
