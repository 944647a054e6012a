using System;
using System.IO;
using System.Reflection;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh in a scene, as the example host does, and reads what it prints.
/// </summary>
static class Play
{
    public static GameManager Game => Singleton<GameManager>.Instance;
    public static StatisticsManager Statistics => Singleton<StatisticsManager>.Instance;
    public static PlayerRewardManager Rewards => Singleton<PlayerRewardManager>.Instance;

    /// <summary>A fresh install; unless it is a new player, the tutorial is done.</summary>
    public static void Start(string scene, bool newPlayer = false, Action setup = null)
    {
        Host.Reset();
        Host.BuildScene = Scenes.Build;
        if (!newPlayer)
            CustomPlayerPrefs.SetBool("TutorialDone", true);
        setup?.Invoke();
        SceneManager.LoadScene(scene);
        Program.Run(0.2f);
    }

    /// <summary>Types the host's commands, a tenth of a second apart, and returns what is printed.</summary>
    public static string Type(params string[] lines) => Log(() =>
    {
        foreach (var line in lines)
        {
            Program.Command(line.Split(' '));
            Program.Run(0.1f);
        }
    });

    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>The store answers as if paid: only tests do this.</summary>
    public static void StorePays(string productName) =>
        ((Delegate)typeof(InAppPurchasing).GetField("PurchaseCompleted", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            .DynamicInvoke(InAppPurchasing.GetIAPProductByName(productName));
}
