using System.IO;
using System.Text;
using Host;
using UnityEngine;

// Starts the game as the host does, with a save folder of its own, and plays the player's commands.
static class Play
{
    // A new game in a new save folder (or in `data`, to start again on the same saves), run until the lobby.
    public static void Boot(string data = null, int seed = 1)
    {
        // A new temporary folder for each boot keeps one test's saves out of the next; passing
        // `data` starts again on an earlier folder.
        EngineHost.PersistentDataPath = data ?? Directory.CreateTempSubdirectory("mahjong").FullName;
        Session.Boot(seed);
        Session.Execute("wait 6");
    }

    /// <summary>
    /// Runs the commands in order and joins what each returns; with no commands the result is an
    /// empty string.
    /// </summary>
    public static string Do(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands)
        {
            output.Append(Session.Execute(command));
        }
        return output.ToString();
    }

    // The text of the label at `path`, or null when it is not shown.
    public static string Label(string path)
    {
        GameObject go = GameObject.Find(path);
        // The object is expected to carry a UILabel; only the first one's text is read.
        return go == null ? null : go.GetComponents<UILabel>()[0].text;
    }
}
