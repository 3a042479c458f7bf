// What every test class shares: its own save folder (deleted afterwards), the session that plays
// the game on it, the start, and the helpers of the mini-games' tests.
using System;
using System.IO;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "selbevel-test-" + Guid.NewGuid().ToString("N"));
    protected readonly Session session = new Session();

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    protected static DataManager Save { get { return Singleton<DataManager>.Instance; } }
    protected static MissionManager Missions { get { return Singleton<MissionManager>.Instance; } }
    protected static int Snacks { get { return Save.GetData<int>("NumSnacks", 0); } }
    protected static PetLevelManager.PetGameStep Step { get { return PetLevelManager.Instance.CurrentGameStep; } }
    protected static float Flat(Vector3 a, Vector3 b) { return new Vector2(a.x - b.x, a.z - b.z).magnitude; }

    // Starts the game. Values given are written to the save first, over the bundled one, as a
    // returning player's device holds it.
    protected Session Start(params (string key, int value)[] saved)
    {
        if (saved.Length > 0)
        {
            JObject save = JObject.Parse(File.ReadAllText(Path.Combine(Session.RepoRoot(), "Assets", "Resources", "Data", "InternalData.json")));
            foreach (var (key, value) in saved) save[key] = value;
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "InternalData.json"), save.ToString());
        }
        session.Start(data);
        return session;
    }

    // Starts as Start does and taps the game's launcher (launchers wait 3 s after the world loads).
    protected void Launch(string game, params (string key, int value)[] saved)
    {
        Start(saved);
        session.Run("wait 3");
        session.Run("tap " + game + " Launcher");
    }

    // Runs the game in steps of 0.1 s, letting the player act on each, until the label shows.
    protected string PlayUntil(string label, float seconds, Action act)
    {
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            string shown = session.Run("show");
            if (shown.Contains(label)) return shown;
            act();
            session.Run("wait 0.1");
        }
        return session.Run("show");
    }

    // Leaves a mini-game by its button: the pet roams the world again.
    protected void BackToWorld(string button)
    {
        session.Run("click " + button);
        session.Run("wait 6");
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
    }
}
