// The start: builds the five scenes, opens "Menu" and plays the commands typed on standard input,
// printing the log as it goes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Example
{
    public static void Main()
    {
        // Reset runs before Register and Open so the world, log and ad switches start empty. Prefs
        // go to PlayerPrefs.txt beside the program, so unlocked levels and cash carry over from
        // one run to the next.
        Engine.Reset(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Scenes.Register();
        Engine.Open("Menu");
        string line;
        // The loop ends at the end of input or once Application.Quit has set Engine.quit. A
        // command that throws only prints its exception type and message, and the next line is
        // still read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    /// <summary>click OBJECT METHOD [ARG], key KEYCODE, wait SECONDS, scene NAME, set TYPE.FIELD VALUE.</summary>
    public static void Do(string line)
    {
        // The split stops at four words, so a click's argument keeps any spaces it has. A blank
        // line gives no words, so FirstOrDefault is null and the null case does nothing.
        var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // Only an active object is found. A command with too few words throws
                // IndexOutOfRangeException, which Main prints.
                var target = GameObject.Find(words[1]) ?? throw new ArgumentException("no active object " + words[1]);
                // With no fourth word the argument is null, and SendMessage then passes the
                // method's default values.
                target.SendMessage(words[2], words.ElementAtOrDefault(3));
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                // The invariant culture makes "0.75" parse with a dot. Run rounds to whole 0.05 s
                // frames, so "wait 0.85" runs 17 frames.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "scene":
                // The name is the rest of the line because names such as "Level Selection" contain
                // a space that the split would cut.
                Engine.Open(line.Substring(line.IndexOf(' ') + 1).Trim());
                break;
            case "set":
                var dot = words[1].LastIndexOf('.');
                // For "GameManager.levelToLoad" the dot is at 11, so the type is "GameManager" and
                // the field is "levelToLoad". Types are matched by simple name in the engine's
                // assembly and the game's assembly, and First throws if none matches.
                var type = new[] { typeof(Engine).Assembly, typeof(GameManager).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == words[1][..dot]);
                var field = type.GetField(words[1][(dot + 1)..], BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // Enums are parsed by member name, as in "Advertisement.result Failed". Anything
                // else goes through ChangeType, so "true" becomes a bool.
                var value = field.FieldType.IsEnum ? Enum.Parse(field.FieldType, words[2]) : Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture);
                // An instance field is set on the first active object holding a component of that
                // type.
                field.SetValue(field.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type), value);
                break;
            case null:
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }
}
