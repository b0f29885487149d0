/*
 * Drives one game run from text: Boot resets the engine, points it at the Resources folder beside
 * the executable, optionally seeds UnityEngine.Random, registers the pop-up prefabs and both
 * scenes, loads scene 0 and advances one frame. Execute splits a line into a command word and the
 * rest, hands it to Click, TapTile, Type, Show or a direct engine call, and returns the text to
 * print, empty on silent success. Most commands end with one EngineHost.Step, so each line moves
 * the game on a frame; wait runs for its seconds instead, and a bad key name or bad wait number
 * returns without advancing.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
    // One run of the game as a player drives it: Boot starts it, Execute runs one command and returns what it prints.
    public static class Session
    {
        const string Usage = "commands: click PATH | tile ID | type PATH TEXT | key NAME | wait SECONDS | pause | resume | show PATH";

        public static void Boot(int? seed = null)
        {
            // Reset comes first so a second Boot starts from an empty engine before anything is
            // registered.
            EngineHost.Reset();
            EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            LobbyScreens.RegisterPrefabs();
            TableScene.RegisterPrefabs();
            EngineHost.RegisterScene(0, Scenes.BuildLoading);
            EngineHost.RegisterScene(1, Scenes.BuildMain);
            EngineHost.LoadScene(0);
            EngineHost.Step();
        }

        public static string Execute(string line)
        {
            // Splitting into at most two words keeps the argument whole, so in "type Root/Input
            // hello world" the text keeps its space; with RemoveEmptyEntries a blank line gives no
            // words and falls to the usage text, and the argument is trimmed again because spaces
            // can remain at its start.
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "click":
                        return Click(arg);
                    case "tile":
                        return TapTile(arg);
                    case "type":
                        return Type(arg);
                    case "key":
                        KeyCode key;
                        // Enum.TryParse here is case-sensitive and also accepts a number, so key
                        // names must match KeyCode spelling, e.g. "key Escape".
                        if (!Enum.TryParse(arg, out key))
                        {
                            return "no key " + arg + "\n";
                        }
                        EngineHost.PressKey(key);
                        EngineHost.Step();
                        return "";
                    case "wait":
                        float seconds;
                        // Invariant culture fixes the decimal point as '.', e.g. "wait 1.5",
                        // whatever the machine's locale.
                        if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                        {
                            return "wait needs a number of seconds\n";
                        }
                        EngineHost.Run(seconds);
                        return "";
                    case "pause":
                    case "resume":
                        // One case serves both words; the flag is true only for pause.
                        EngineHost.Pause(words[0] == "pause");
                        EngineHost.Step();
                        return "";
                    case "show":
                        return Show(arg);
                    default:
                        EngineHost.Step();
                        return Usage + "\n";
                }
            }
            catch (Exception e)
            {
                // Any exception becomes printed text, so a failing command does not end Program's
                // read loop.
                return "error: " + e + "\n";
            }
        }

        static string Click(string path)
        {
            GameObject go = Find(path);
            // UICamera.Click is asked only when the object exists; its false result is what
            // produces the "does not take taps now" message, distinct from a missing object.
            bool delivered = go != null && UICamera.Click(go);
            EngineHost.Step();
            return go == null ? "no active object " + path + "\n" : delivered ? "" : path + " does not take taps now\n";
        }

        static string TapTile(string arg)
        {
            int id;
            // GameObject.Find returns only active objects, so while Game is switched off this
            // reports "no table"; a missing table is reported before a bad number.
            GameObject game = GameObject.Find("Game");
            if (!int.TryParse(arg, out id) || game == null)
            {
                EngineHost.Step();
                return game == null ? "no table\n" : "tile needs a number\n";
            }
            // The first Tile whose ID matches gets the pointer-down; later matches are never
            // reached.
            foreach (Tile tile in game.GetComponentsInChildren<Tile>())
            {
                if (tile.ID == id)
                {
                    EngineHost.PointerDown(tile.gameObject);
                    EngineHost.Step();
                    return "";
                }
            }
            EngineHost.Step();
            return "no tile " + id + " on the table\n";
        }

        static string Type(string arg)
        {
            // Only the first space splits, so the path cannot contain spaces but the text can;
            // "type Root/Input" with no text sets the input to an empty string.
            string[] parts = arg.Split(new[] { ' ' }, 2);
            GameObject go = Find(parts[0]);
            // Get is used so a path to an object without UIInput reports an error instead of
            // gaining an input.
            UIInput input = go != null ? Get<UIInput>(go) : null;
            if (input != null)
            {
                input.value = parts.Length > 1 ? parts[1] : "";
            }
            EngineHost.Step();
            return input == null ? "no text input at " + parts[0] + "\n" : "";
        }

        static string Show(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                EngineHost.Step();
                return "no active object " + path + "\n";
            }
            StringBuilder sb = new StringBuilder();
            Print(go.transform, 0, sb);
            EngineHost.Step();
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            // Each depth level indents two spaces; then, per component in order, a label adds its
            // text in quotes with newlines written as \n, a sprite adds its name in brackets, and
            // a tile adds "(tile ID TypeTypeID)", the type and typeID joined without a space.
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is UILabel)
                {
                    sb.Append(" \"").Append((((UILabel)c).text ?? "").Replace("\n", "\\n")).Append('"');
                }
                else if (c is UISprite)
                {
                    sb.Append(" [").Append(((UISprite)c).spriteName).Append(']');
                }
                else if (c is Tile)
                {
                    Tile tile = (Tile)c;
                    sb.Append(" (tile ").Append(tile.ID).Append(' ').Append(tile.Type).Append(tile.TypeID).Append(')');
                }
            }
            sb.Append('\n');
            // Inactive children and their subtrees are skipped, the same rule Find uses.
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeInHierarchy)
                {
                    Print(child, depth + 1, sb);
                }
            }
        }

        // The active object at PATH, as GameObject.Find finds its first part; the rest is walked without making
        // placeholders, so a mistyped path changes nothing. A later part "NAME#N" is the N-th active child so named.
        static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            // An empty first part, as in a path starting with '/', finds nothing.
            GameObject go = parts[0].Length > 0 ? GameObject.Find(parts[0]) : null;
            for (int i = 1; i < parts.Length && go != null; i++)
            {
                string name = parts[i];
                int place;
                int mark = name.LastIndexOf('#');
                // mark > 0 keeps a name beginning with '#' literal, and a non-numeric suffix
                // leaves the name whole with place 1. "Item#3" counts matching children down from
                // 3 and takes the third; "Item#0" goes 0 to -1 and so never matches.
                if (mark > 0 && int.TryParse(name.Substring(mark + 1), out place))
                {
                    name = name.Substring(0, mark);
                }
                else
                {
                    place = 1;
                }
                Transform next = null;
                for (int c = 0; c < go.transform.childCount && next == null; c++)
                {
                    Transform child = go.transform.GetChild(c);
                    // Thanks to && short-circuiting, place is only counted down for active
                    // children with the right name.
                    if (child.name == name && child.gameObject.activeInHierarchy && --place == 0)
                    {
                        next = child;
                    }
                }
                go = next != null ? next.gameObject : null;
            }
            return go;
        }

        // The component T on go, without the placeholder rule that adds one to blank objects.
        static T Get<T>(GameObject go) where T : Component
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T)
                {
                    return (T)c;
                }
            }
            return null;
        }
    }
}
