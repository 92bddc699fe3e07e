// The host's part, as the engine and the phone would play it: loads the scene, runs the frames, and
// delivers each command of standard input as the touch, button or collision event it stands for.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    /// <summary>
    /// Takes an optional width and height, builds the scene, runs it once, then treats each input
    /// line as one command and prints the state after it, until input ends.
    /// </summary>
    static void Main(string[] args)
    {
        // Two numbers set the screen before the first frame, as a phone's screen would.
        if (args.Length == 2)
            Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
        GameScene.Load();
        Engine.Run(2);
        PrintState();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one, so a blank or all-space line gives no words and is
            // skipped with no echo and no state print.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Echoing the line first pairs each command in the output with the state printed after
            // it.
            Console.WriteLine("> " + line);
            try
            {
                // The first word is the command, the middle word is a field only when there are
                // three or more words, and the last word is the value: "edit ring 3" gives edit,
                // ring and 3, while "hit 5" gives hit, an empty field and 5.
                Deliver(words[0], words.Length > 2 ? words[1] : "", words.Length > 1 ? words[words.Length - 1] : "");
            }
            catch (Exception e)
            {
                // As the engine does, an exception is logged and the game goes on.
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            PrintState();
        }
    }

    static void Deliver(string command, string field, string value)
    {
        switch (command)
        {
            // The invariant culture makes "0.5" parse with a dot whatever the machine's locale;
            // with no value, Parse gets an empty string and throws, and Main prints the exception.
            case "wait": Engine.Run(float.Parse(value, CultureInfo.InvariantCulture)); break;
            case "play":
                Menu.instance.EnableObj(false);
                GameManager.instance.StartGameFromMenu();
                break;
            case "hit":
                // Only active objects are found, so the hidden tower templates and any hidden
                // reward are passed over; with no gem or chest shown this is null.
                Gem gem = Object.FindObjectsOfType<Gem>().FirstOrDefault();
                if (gem == null)
                    Console.WriteLine("no gem or chest is shown");
                // One ball a frame.
                for (int i = int.Parse(value); i > 0 && gem != null; i--)
                {
                    // The loop runs value times; if a hit destroys the gem, Unity's null
                    // comparison turns true and the loop ends early.
                    gem.Hit();
                    Engine.Step();
                }
                break;
            case "stoprings": GameManager.instance.StopRings(); break;
            case "fail": GameManager.instance.LevelFail(); break;
            case "continue":
                CountinueScreen.instance.EnablePopup(false);
                GameManager.instance.ContinueGame();
                break;
            case "next": LevelClearScreen.instance.NextLevelBtn(); break;
            case "menu": LevelClearScreen.instance.MainMenuBtn(); break;
            case "rate": LevelClearScreen.instance.RateBtnClick(); break;
            case "spin": GameManager.instance.StartCameraRotation(); break;
            case "fever":
                // Acts on every active ring; any value other than "on" stops the fever.
                foreach (RingElement ring in Object.FindObjectsOfType<RingElement>())
                    if (value == "on")
                        ring.StartFever();
                    else
                        ring.StopFever();
                break;
            case "leaderboard": Leaderboard.instance.ShowLeaderboard(); break;
            case "achievements": Leaderboard.instance.ShowAchivement(); break;
            case "achieve": Leaderboard.instance.ReportAchievement(true, int.Parse(value), 0); break;
            case "reset": Leaderboard.instance.ResetAchievements(); break;
            case "edit": Edit(field, value); break;
            default: Console.WriteLine("unknown command: " + command); break;
        }
    }

    static void Edit(string field, string value)
    {
        // Takes the first active RotateInputData; with none, indexing the empty array throws and
        // Main prints the exception.
        RotateInputData data = Object.FindObjectsOfType<RotateInputData>()[0];
        if (field == "ring")
        {
            data.ringInput.text = value;
            data.SetRingNumber();
        }
        else if (field == "type")
        {
            data.rotationTypeInput.text = value;
            data.SetRotationType();
        }
        else if (field == "duration")
        {
            data.durationInput.text = value;
            data.SetDuration();
        }
        else
        {
            Console.WriteLine("unknown field: " + field);
        }
        // The three values print for any field, unknown ones included, so each edit shows the
        // current settings.
        Console.WriteLine("ring " + data.ringNumber + ", type " + data.rotationType + ", duration " + data.duration);
    }

    // The active Texts, then one line of what the screen shows beside them.
    static void PrintState()
    {
        // Each active Text is printed under its GameObject's name, such as Score or Hits.
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine(text.name + ": " + text.text);
        RingElement[] rings = Object.FindObjectsOfType<RingElement>();
        // The level comes from saved preferences, defaulting to 1, and the stage counts from 1:
        // pattern 0 of 3 prints as "stage 1 of 3".
        string state = "level " + PlayerPrefs.GetInt("CurrentLevel", 1) + ", stage " + (LevelManager.instance.currentPatternNo + 1) + " of " + LevelManager.instance.subLevelCount;
        if (Menu.instance.gameObject.activeSelf)
            state += ", menu shown";
        if (CountinueScreen.instance.gameObject.activeSelf)
            state += ", continue screen shown";
        state += ", tower " + (StackManager.instance.isStackOut ? "out" : "not out") + ", input " + (BallsManager.instance.isInputEnabled ? "on" : "off");
        state += ", " + rings.Length + " rings";
        // Only the first ring found is described: its y angle rounded to whole degrees, and "of
        // glass" when its first child's shared material is the very glass material object
        // RingsManager holds.
        if (rings.Length > 0)
            state += " at " + rings[0].transform.localEulerAngles.y.ToString("F0") + " deg" + (rings[0].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial == RingsManager.instance.ColliderGlassMat ? ", of glass" : "");
        // The camera's turn is read from its parent, the transform the scene puts the camera
        // under.
        Console.WriteLine("[" + state + ", camera turned " + GameManager.instance.CameraParent.localEulerAngles.y.ToString("F0") + " deg]");
    }
}
