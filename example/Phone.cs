// The start: plays the Unity player's and the phone's part. It loads the game's scenes, runs their
// frames and turns typed commands into buttons, tilt, fingers and the back key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using NCMB;
using UnityEngine;
using UnityEngine.UI;

public class Phone
{
    public const float FrameStep = 0.02f;

    /// <summary>The scripts each scene holds; this source has none for ItemStoreScene.</summary>
    public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
    {
        ["TitleScene"] = new[] { typeof(AutoLoginScript), typeof(TitleScript) },
        ["GamePlayScene"] = new[] { typeof(GamePlayScript) },
        ["PracticeScene"] = new[] { typeof(PracticeScript) },
        ["RankingScene"] = new[] { typeof(RankingScript) },
        ["PrefScene"] = new[] { typeof(PrefScript) },
        ["ItemStoreScene"] = new Type[0],
    };

    private static readonly Type[] EngineTypes =
    {
        typeof(Canvas), typeof(Text), typeof(Image), typeof(Button), typeof(Slider), typeof(Toggle), typeof(InputField), typeof(AudioSource), typeof(Sprite),
    };

    public bool Quit { get; private set; }

    /// <summary>
    /// Launches the game: the phone's PlayerPrefs are kept in phoneFolder and the backend's data in
    /// backendFolder.
    /// </summary>
    public Phone(string phoneFolder, string backendFolder)
    {
        PlayerPrefs.FolderPath = phoneFolder;
        NCMBServer.DataFolder = backendFolder;
        NCMBUser.LogOutAsync(); // a new launch has no current user yet
        Application.quitting += () => Quit = true;
        PlayerLoop.SceneBuilder = MakeScene;
        PlayerLoop.Launch("TitleScene");
        PlayerLoop.Frame(FrameStep);
    }

    /// <summary>
    /// Puts each script on its own object and fills its public engine fields with objects named
    /// after them, one object for one name; an object kept from an earlier scene is found again.
    /// </summary>
    private static void MakeScene(string scene)
    {
        Console.WriteLine("Scene: " + scene);
        var sprites = new Dictionary<string, Sprite>();
        foreach (var script in Scenes[scene])
        {
            var behaviour = new GameObject(script.Name).AddComponent(script);
            foreach (var field in script.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(field => EngineTypes.Contains(field.FieldType)))
            {
                if (field.FieldType == typeof(Sprite))
                {
                    if (!sprites.ContainsKey(field.Name)) sprites[field.Name] = new Sprite { name = field.Name };
                    field.SetValue(behaviour, sprites[field.Name]);
                    continue;
                }
                var gameObject = GameObject.Find(field.Name) ?? new GameObject(field.Name);
                field.SetValue(behaviour, gameObject.GetComponent(field.FieldType) ?? gameObject.AddComponent(field.FieldType));
            }
        }
    }

    /// <summary>Carries out one command; each but show, wait and quit then runs one frame.</summary>
    public void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "call":
                var script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(behaviour => behaviour.GetType().GetMethod(words[1], Type.EmptyTypes) != null);
                if (script == null) Console.WriteLine("No " + words[1] + " in " + PlayerLoop.ActiveScene);
                else script.SendMessage(words[1]);
                break;
            case "set":
                var target = GameObject.Find(words[1]);
                var inputField = target?.GetComponent<InputField>();
                var toggle = target?.GetComponent<Toggle>();
                if (inputField != null) inputField.text = string.Join(" ", words.Skip(2));
                else if (toggle != null && toggle.enabled) toggle.isOn = words[2] == "on";
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                break;
            case "touch":
                var at = words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : new Vector2(Screen.width / 2, Screen.height / 2);
                Input.touches = Enumerable.Repeat(new Touch { position = at }, int.Parse(words[1])).ToArray();
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                break;
            case "wait":
                float seconds = Number(words[1]);
                for (float waited = 0f; waited < seconds && !Quit; waited += FrameStep) PlayerLoop.Frame(FrameStep);
                return;
            case "show":
                Console.Write(Show());
                return;
            case "quit":
                Quit = true;
                return;
            default:
                Console.WriteLine("Unknown command: " + command);
                return;
        }
        PlayerLoop.Frame(FrameStep);
    }

    /// <summary>
    /// The active scene's name, then a line for each UI object: its name, "off" if disabled, then
    /// its text, value, on or off, or sprite name.
    /// </summary>
    public string Show()
    {
        var shown = new StringBuilder(PlayerLoop.ActiveScene + "\n");
        foreach (var ui in UnityEngine.Object.FindObjectsOfType<Behaviour>())
        {
            string value;
            switch (ui)
            {
                case Text text: value = text.text; break;
                case InputField inputField: value = inputField.text; break;
                case Slider slider: value = slider.value.ToString("0.00", CultureInfo.InvariantCulture); break;
                case Toggle toggle: value = toggle.isOn ? "on" : "off"; break;
                case Image image: value = image.sprite?.name; break;
                case Canvas _:
                case Button _: value = null; break;
                default: continue;
            }
            shown.AppendLine(ui.name + (ui.enabled ? "" : " off") + (string.IsNullOrEmpty(value) ? "" : " " + value));
        }
        return shown.ToString();
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
