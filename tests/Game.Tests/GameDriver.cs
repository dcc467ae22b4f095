using System;
using UnityEngine;

/// <summary>
/// Drives the game as the host does: starts it, steps frames, and finds the open panel or item the player taps.
/// </summary>
public static class GameDriver
{
    public static void Step(int frames = 1)
    {
        EngineHost.Step(frames);
    }

    /// <summary>The index-th open (active) component of type T, or null.</summary>
    public static T Open<T>(int index = 0) where T : Component
    {
        UnityEngine.Object[] open = UnityEngine.Object.FindObjectsOfType(typeof(T));
        return index < open.Length ? (T)open[index] : null;
    }

    public static int OpenCount<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Length;
    }

    /// <summary>Steps frames until the condition holds; fails after the given number of frames.</summary>
    public static void StepUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return;
            EngineHost.Step();
        }
        throw new TimeoutException("condition not met after " + maxFrames + " frames");
    }

    /// <summary>Starts the game as the host does (dinosaur prefabs prepared first) and waits for the main menu.</summary>
    public static MainUIPanel StartToMainMenu()
    {
        AnimalPrefabs.Prepare();
        new GameObject("GameStart").AddComponent<GameStart>();
        StepUntil(() => Open<MainUIPanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
        return Open<MainUIPanel>();
    }

    /// <summary>From the main menu: level map, the level's briefing, start, and the game scene's first panel.</summary>
    public static StartGamePanel EnterLevel(int levelId)
    {
        Open<MainUIPanel>().SelectLevelBtnClick();
        Step();
        LevelInfoPanel.Instance.SetData(levelId);
        UIManager.Instance.ShowPanel(PanelType.LevelInfoPanel);
        Step();
        LevelInfoPanel.Instance.StartBtnClick();
        StepUntil(() => Open<StartGamePanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
        return Open<StartGamePanel>();
    }
}
