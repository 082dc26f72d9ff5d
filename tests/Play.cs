/*
 * Drives the scene for every test through static helpers that share one scene and one captured
 * console, which is why parallel test runs are disabled. Load must come first: it rebuilds the
 * scene, fixes the random seed and redirects the console into Log, which tests search for Win and
 * Lose lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene as a player does, through the host's typed commands.</summary>
static class Play
{
    public static StringWriter Log;

    public static void Load(int seed)
    {
        Scene.Load();
        UnityEngine.Random.InitState(seed);
        Console.SetOut(Log = new StringWriter());
        // A short first wait lets the fresh scene run before any command.
        Host.Run("wait 0.02");
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    public static GameObject[] All(string name) => Engine.Active().Where(g => g.name == name).ToArray();

    public static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    public static Controller Parlour => GameObject.Find("GameController").GetComponent<Controller>();

    // Starts a round the way the controller does when a client has spoken.
    public static void StartRound(string method)
    {
        // Calls the controller's non-public method by name; a wrong name makes GetMethod return
        // null and the Invoke throws.
        typeof(Controller).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Parlour, null);
        Run("wait 0.1");
    }

    public static void WaitFor(Func<bool> condition, float seconds = 20)
    {
        // Polls in 0.1-second steps, so a limit of 1 second allows at most ten waits; the final
        // assert fails the test on timeout.
        for (float waited = 0; waited < seconds && !condition(); waited += 0.1f) Run("wait 0.1");
        Assert.True(condition());
    }

    public static void Invite(string round)
    {
        Run("click ButtonInvuteClient");
        WaitFor(() => GameObject.Find(round) != null);
    }

    // Presses beside the doll until the pins are gone.
    public static void WasteThePins()
    {
        Run("move 8 4");
        // Seven presses match the seven pins a voodoo round starts with.
        for (int i = 0; i < 7; i++) Run("down", "up");
    }

    /// <summary>
    /// A missing window gives null text, which counts as no verdict yet.
    /// </summary>
    public static void WaitForVerdict() => WaitFor(() => Text("DialogWindowText")?.Length > 0, 1);

    /// <summary>
    /// Invariant formatting keeps a dot as the decimal separator, so the command reads the same
    /// under any culture.
    /// </summary>
    public static void MoveTo(GameObject target) => Run(FormattableString.Invariant($"move {target.transform.position.x} {target.transform.position.y}"));
}
