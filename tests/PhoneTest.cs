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
    /// Starts a round, waits out the countdown, then tilts toward the shown arrow at the depth z and
    /// holds the shown number of fingers at the centre.
    /// </summary>
    protected void PlayRound(string z = "-0.67")
    {
        Phone.Run("call GameSart");
        Phone.Run("wait 3.1");
        dynamic script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Single();
        double x = (script.AnsDirection_x_min + script.AnsDirection_x_max) / 2, y = (script.AnsDirection_y_min + script.AnsDirection_y_max) / 2;
        Phone.Run(FormattableString.Invariant($"tilt {x} {y} {z}"));
        Phone.Run("touch " + Shown("TextFingers"));
        Phone.Run("touch 0");
    }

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
