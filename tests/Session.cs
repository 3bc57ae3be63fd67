using System.IO;

/// <summary>
/// Plays the start's scene from the console's commands, as a user at the console would, and
/// returns all that the console printed (echoed commands and the game's log).
/// </summary>
public static class Session
{
    public static GameConsole Console { get; private set; }
    static StringWriter output;

    public static string Start(params string[] commands_)
    {
        output = new StringWriter();
        Console = new GameConsole(output);
        SceneBuilder.Load();
        return output.ToString() + Run(commands_);
    }

    public static string Run(params string[] commands_)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands_)
        {
            Console.Execute(command);
        }
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// What `show PATH` prints.
    /// </summary>
    public static string Show(string path_)
    {
        return Run("show " + path_);
    }
}
