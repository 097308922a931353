using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the program as a user does: the host's commands, each followed by its frames.
static class Game
{
    static string site = "unset";

    // A new start of the program in level 0; with the default site, waits (10 s at most) for the streams.
    public static void Begin(string streams = null)
    {
        Host.Setup(streams);
        site = streams;
        for (var i = 0; streams == null && i < 1000 && !Get<Streamer>("LOADER").isReady; i++)
        {
            Do("wait 0.02");
            Thread.Sleep(10);
        }
    }

    // Level 1 as it starts again through the game's own restart (Backspace).
    public static void Fresh(string streams = null)
    {
        if (site != streams || Application.loadedLevel != 1)
        {
            Begin(streams);
            Do("press mouse0");
        }
        Do("press backspace");
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Host.Run(command);
    }

    public static void Click(int first, int last)
    {
        for (var i = first; i <= last; i++)
            Do("goto kristal " + i, "press mouse0");
    }

    public static GameObject[] All(string name) => Frame.objects.Where(g => g.activeInHierarchy && g.name == name).ToArray();

    public static T Get<T>(string name, int n = 1) where T : Component => (T)All(name)[n - 1].GetComponent(typeof(T));

    public static string Aim => Get<GUITexture>("aim").texture.name;
}
