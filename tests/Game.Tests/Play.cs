using System.IO;
using UnityEngine;

// Runs the host as a player would: its scenes and prefabs, its commands, a PlayerPrefs file of the
// test's own.
static class Play
{
    public static void Start()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
        Host.Setup(prefs);
        Random.InitState(7);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    public static GameObject Find(string path) { return Host.Find(path); }
    public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
}
