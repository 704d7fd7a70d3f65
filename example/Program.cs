using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: plays the engine's part. Loads the Splash scene, then runs one command a line from
// standard input until it ends: wait SECONDS, click OBJECT METHOD [ARG], stick left|right H V,
// show OBJECT, pref KEY. Names with spaces go in double quotes.
Scenes.Install();
// Install comes first, so Build already runs when Splash loads.
SceneManager.LoadScene("Splash");
string line;
while ((line = Console.ReadLine()) != null)
{
    // A quoted run becomes one word with its quotes dropped: click "Level (3)" X gives click,
    // Level (3) and X.
    string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
    if (words.Length == 0)
        continue;
    Console.WriteLine("> " + line);
    // Numbers parse with the invariant culture, so 0.5 reads the same in any locale. A malformed
    // number throws and ends the loop.
    if (words[0] == "wait" && words.Length == 2)
        Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
    else if (words[0] == "click" && words.Length >= 3)
    {
        // Find returns active objects only, hence the message below.
        GameObject target = GameObject.Find(words[1]);
        // ARG is passed as an int when it parses and as text otherwise. With no ARG the method
        // gets null.
        object value = words.Length < 4 ? null : int.TryParse(words[3], out int number) ? number : words[3];
        if (target == null)
            Console.WriteLine("No active object " + words[1]);
        else
            target.SendMessage(words[2], value);
    }
    else if (words[0] == "stick" && words.Length == 4)
    {
        myJoystickManager manager = GameObject.Find("myJoysticks")?.GetComponent<myJoystickManager>();
        // Any side other than left picks the right stick.
        UltimateJoystick stick = manager == null ? null : words[1] == "left" ? manager.myScriptJoystick_Left : manager.myScriptJoystick_Right;
        if (stick == null)
            Console.WriteLine("No joysticks in this scene");
        else
        {
            stick.horizontalValue = Mathf.Clamp(float.Parse(words[2], CultureInfo.InvariantCulture), -1, 1);
            stick.verticalValue = Mathf.Clamp(float.Parse(words[3], CultureInfo.InvariantCulture), -1, 1);
        }
    }
    else if (words[0] == "show" && words.Length == 2)
    {
        GameObject shown = Engine.FindAny(words[1]);
        Console.WriteLine(shown == null ? "No object " + words[1] : words[1] + ": " + (shown.activeInHierarchy ? "active" : "inactive")
            + ", position " + shown.transform.position + ", euler angles " + shown.transform.eulerAngles);
    }
    else if (words[0] == "pref" && words.Length == 2)
        Console.WriteLine(words[1] + " = " + PlayerPrefs.GetInt(words[1]));
    else
        Console.WriteLine("Commands: wait SECONDS, click OBJECT METHOD [ARG], stick left|right H V, show OBJECT, pref KEY");
}
