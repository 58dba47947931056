using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine, the phone and the backend stand-ins are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own empty phone and backend folders and reads what the game logs.
/// </summary>
public abstract class PhoneTest : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    private readonly TextWriter console = Console.Out;
    private readonly CultureInfo language = CultureInfo.CurrentUICulture;
    protected readonly StringWriter Log = new StringWriter();
    protected Phone Phone;

    protected PhoneTest()
    {
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = language;
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    /// <summary>A launch of this test's phone, or of another phone on the same backend.</summary>
    protected Phone Launch(string phone = "phone") => Phone = new Phone(Path.Combine(folder, phone), Path.Combine(folder, "backend"));

    /// <summary>What show prints after the UI object's name ("off", a text, ...), or null if it is not there.</summary>
    protected string Shown(string name) =>
        Phone.Show().Split('\n').Where(line => line == name || line.StartsWith(name + " ")).Select(line => line.Substring(name.Length).Trim()).FirstOrDefault();

    /// <summary>
    /// Starts a round and waits out the countdown. Holding the shown number of fingers at the centre
    /// with the phone lying flat answers no arrow; tilting toward the shown arrow at the depth z
    /// (past a lone bound, else into the window's middle) then does. Gives the arrow.
    /// </summary>
    protected string PlayRound(string z = "-0.67")
    {
        Phone.Run("call GameSart");
        Phone.Run("wait 3.1");
        string arrow = Shown("TextDirection");
        Phone.Run("tilt 0 0 -1");
        Phone.Run("touch " + Shown("TextFingers"));
        Assert.Equal(arrow, Shown("TextDirection"));
        dynamic script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Single();
        double x = Toward(script.AnsDirection_x_min, script.AnsDirection_x_max), y = Toward(script.AnsDirection_y_min, script.AnsDirection_y_max);
        Phone.Run(FormattableString.Invariant($"tilt {x} {y} {z}"));
        Assert.Equal("OK", Shown("TextDirection"));
        Phone.Run("touch 0");
        return arrow;
    }

    /// <summary>
    /// Plays rounds, three a visit from the title, until each of the seven arrows has been drawn
    /// and answered.
    /// </summary>
    protected void PlayEveryArrow(string changeScene)
    {
        var arrows = new System.Collections.Generic.HashSet<string>();
        for (int round = 0; arrows.Count < 7 && round < 300; round++)
        {
            Phone.Run(round % 3 == 0 ? "call " + changeScene : "call NextGameStart");
            arrows.Add(PlayRound());
            if (round % 3 == 2) Phone.Run("call PushBackButton");
        }
        Assert.Equal(7, arrows.Count);
    }

    private static double Toward(double min, double max) => min == max ? min * 1.2 : (min + max) / 2;

    /// <summary>Plays a whole game without answering: each round runs out of time.</summary>
    protected void PlayTimedOutGame()
    {
        Phone.Run("call ChangeGameScene");
        for (int round = 0; round < 3; round++)
        {
            Phone.Run("call NextGameStart");
            Phone.Run("call GameSart");
            Phone.Run("wait 8.1");
            Assert.Equal("NG!!", Shown("TextJudge"));
        }
    }

    protected static int Number(string shown) => int.Parse(shown, NumberStyles.Number);
}
