// The example host: it does the engine's part for the game's scripts on the stand-ins. It registers
// the stand-in assets, loads the title scene and reads commands from standard input until it ends.
using System;
using System.Linq;
using UnityEngine;

Scenes.Register();
Application.LoadLevel("Title");
PlayerLoop.Step(2);
Console.WriteLine("commands: tap <object>, key <KeyCode>, swipe left|right, frames <n>, show");
// ReadLine returns null at end of input, which ends the loop. A blank line splits into no words,
// so FirstOrDefault gives null and the default case reports it.
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case "tap": Console.WriteLine((Scenes.Tap(words[1]) ? "tapped " : "refused: ") + words[1]); break;
            // The key command steps one frame itself, while tap's frame is stepped inside
            // Scenes.Tap.
            case "key": Input.Key(Enum.Parse<KeyCode>(words[1])); PlayerLoop.Step(); break;
            // Any word other than left swipes right.
            case "swipe": Scenes.Swipe(words[1] == "left"); break;
            case "frames": PlayerLoop.Step(int.Parse(words[1])); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }
    catch (Exception e)
    {
        // A missing argument, a bad number or an unknown key name throws, and the error is printed
        // while the loop goes on.
        Console.WriteLine("error: " + e);
    }
}

static void Show()
{
    Console.WriteLine("scene " + Application.loadedLevelName);
    foreach (var go in PlayerLoop.objects.Where(o => o.activeInHierarchy))
    {
        string shown = "  " + go.name;
        var collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled) shown += " [collider disabled]";
        var text = go.GetComponent<tk2dTextMesh>();
        if (text != null && text.enabled && text.text != "") shown += " \"" + text.text + "\"";
        var popup = go.GetComponent<BasePopup>();
        if (popup != null) shown += " popup(" + string.Join(", ", popup.arg ?? new object[0]) + ")";
        Console.WriteLine(shown);
    }
    foreach (var entry in Debug.log) Console.WriteLine("log: " + entry);
    // The log is cleared after printing, so each entry is shown once.
    Debug.log.Clear();
}
