// Stand-in for the Unity engine, which cannot be had here: time, input, the application and
// scene loading, with the values that the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine {

  public static class Time {
    public static float timeScale { get; set; } = 1f;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    // The frame's time scaled by timeScale.
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
  }

  public enum KeyCode { Space = 32 }

  public static class Input {
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    // For the host: an axis keeps its value until set again.
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;

    // For the host: the key counts as pressed down during the next frame.
    public static void PressKey(KeyCode key) => keysDown.Add(key);
  }

  public static class Application {
    public static event Action quitting;

    // The stand-in has no player to close: it raises quitting.
    public static void Quit() => quitting?.Invoke();
  }
}

namespace UnityEngine.SceneManagement {

  // The scene of an object: not loaded any more while it unloads, unless DontDestroyOnLoad kept it.
  public struct Scene {
    public bool isLoaded { get; internal set; }
  }

  public static class SceneManager {
    // For the host: the scene asked for last, by name or by build index, which the host builds.
    public static string requestedScene { get; private set; }

    public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());

    // Destroys all that DontDestroyOnLoad did not keep.
    public static void LoadScene(string sceneName) {
      requestedScene = sceneName;
      Host.Unload(false);
    }
  }
}
