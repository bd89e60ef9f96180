// The start: builds the first scene, runs the frame loop and reads typed commands from stdin, one a
// line: tap NAME, touch, swipe left|right|up|down, key NAME, wait SECONDS, quit. After each command
// it prints the game state and each shown text that changed.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    // Frames run after each command, so taps and state changes take effect before the print.
    const int FramesPerCommand = 10;

    static readonly Dictionary<SpriteText, string> _shownTexts = new Dictionary<SpriteText, string>();

    public static int Main(string[] args)
    {
        Start();
        Print();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            Command(line);
            Print();
        }
        // Quits as the engine does: the next frame runs OnApplicationQuit and saves the prefs.
        Application.Quit();
        Engine.Frame();
        return 0;
    }

    // Builds the first scene and runs the first frames.
    public static void Start()
    {
        Engine.SceneBuilder = SceneBuilder.BuildScene;
        Engine.BuildScene(SceneBuilder.BuildFirstScene);
        Engine.RunFrames(FramesPerCommand);
    }

    // Runs one command and the frames after it; false if it was not understood.
    public static bool Command(string line)
    {
        bool done = Run(line);
        if (done)
        {
            Engine.RunFrames(FramesPerCommand);
        }
        return done;
    }

    // Runs one command; false if it was not understood.
    static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = parts[0];
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (command)
        {
            case "tap":
                return Tap(arg);
            case "touch":
                Touch(new Vector2(Screen.width / 2f, Screen.height / 2f), Vector2.zero);
                return true;
            case "swipe":
                return Swipe(arg);
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key))
                {
                    Console.WriteLine("unknown key " + arg);
                    return false;
                }
                Input.SimulateKey(key);
                return true;
            case "wait":
                float seconds;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait needs seconds");
                    return false;
                }
                Engine.RunSeconds(seconds);
                return true;
            default:
                Console.WriteLine("unknown command " + command + " (tap NAME, touch, swipe left|right|up|down, key NAME, wait SECONDS, quit)");
                return false;
        }
    }

    static bool Tap(string name)
    {
        foreach (UIButton button in Object.FindObjectsOfType<UIButton>())
        {
            if (button.gameObject.name == name && button.gameObject.active)
            {
                button.SimulateTap();
                return true;
            }
        }
        Console.WriteLine("no button " + name + " on screen");
        return false;
    }

    static bool Swipe(string direction)
    {
        Vector2 move;
        switch (direction)
        {
            case "left": move = new Vector2(-300f, 0f); break;
            case "right": move = new Vector2(300f, 0f); break;
            case "up": move = new Vector2(0f, 300f); break;
            case "down": move = new Vector2(0f, -300f); break;
            default:
                Console.WriteLine("swipe left|right|up|down");
                return false;
        }
        Touch(new Vector2(Screen.width / 2f, Screen.height / 2f), move);
        return true;
    }

    // A finger going down at start, moving by move over a few frames, and lifting.
    static void Touch(Vector2 start, Vector2 move)
    {
        Input.SimulateTouch(start, TouchPhase.Began);
        Engine.Frame();
        if (move != Vector2.zero)
        {
            const int steps = 3;
            for (int i = 1; i <= steps; i++)
            {
                Input.SimulateTouch(start + move * ((float)i / steps), TouchPhase.Moved);
                Engine.Frame();
            }
        }
        Input.SimulateTouch(start + move, TouchPhase.Ended);
        Engine.Frame();
    }

    static void Print()
    {
        Game game = Game.Instance;
        Console.WriteLine("state: " + (game != null ? game.gameState.ToString() : "(no game)") + (game != null && game.IsPause() ? " (paused)" : ""));
        foreach (SpriteText text in Object.FindObjectsOfType<SpriteText>())
        {
            if (!text.gameObject.active || text.IsHidden())
            {
                continue;
            }
            string last;
            if (!_shownTexts.TryGetValue(text, out last) || last != text.Text)
            {
                _shownTexts[text] = text.Text;
                if (text.Text.Length > 0)
                {
                    Console.WriteLine("  " + text.gameObject.name + ": " + text.Text);
                }
            }
        }
    }
}
