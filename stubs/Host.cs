// Stand-in for the Unity engine, which cannot be had here: the part of the host that Unity's
// player loop and scene files do in the game, for a program that plays the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

  public static class Host {
    internal sealed class Repeat {
      public MonoBehaviour behaviour;
      public string methodName;
      public float next, rate;
    }

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Repeat> repeats = new List<Repeat>();
    internal static bool unloading;

    // A prefab is an asset: it stays out of the scene.
    public static GameObject Prefab(string name) {
      GameObject prefab = new GameObject(name);
      objects.Remove(prefab);
      return prefab;
    }

    // What a scene file does: sets a serialized field, whatever its access.
    public static T Set<T>(this T target, string fieldName, object value) where T : Object {
      target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
      return target;
    }

    // One frame: Start once before a behaviour's first Update, then FixedUpdate, Update, due
    // InvokeRepeating calls and LateUpdate, for active objects only. With timeScale 0 neither
    // FixedUpdate nor InvokeRepeating runs.
    public static void Frame(float seconds) {
      Time.deltaTime = seconds * Time.timeScale;
      Time.time += Time.deltaTime;
      CallAll(false, "Start");
      if (Time.timeScale > 0) {
        CallAll(true, "FixedUpdate");
      }
      CallAll(true, "Update");
      repeats.RemoveAll(repeat => !repeat.behaviour);
      foreach (Repeat repeat in repeats.ToList()) {
        if (Time.timeScale > 0 && repeat.behaviour && Time.time >= repeat.next) {
          repeat.next += repeat.rate;
          Call(repeat.behaviour, repeat.methodName);
        }
      }
      CallAll(true, "LateUpdate");
      Input.keysDown.Clear();
    }

    // Destroys the scene's objects, those created meanwhile too. With all, it also destroys what
    // DontDestroyOnLoad kept and resets time and input, as a new start of the game does.
    public static void Unload(bool all) {
      GameObject next;
      unloading = true;
      while ((next = objects.FirstOrDefault(o => all || !o.kept)) != null) {
        Object.Destroy(next);
      }
      unloading = false;
      if (all) {
        repeats.Clear();
        Input.axes.Clear();
        Time.time = 0;
        Time.timeScale = 1f;
      }
    }

    // Calls the method on the enabled behaviours of active objects that have started or not, and
    // are not destroyed meanwhile; Start marks them started.
    static void CallAll(bool started, string methodName) {
      List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>()
          .Where(b => b.enabled && b.started == started).ToList();
      foreach (MonoBehaviour behaviour in behaviours.Where(b => b)) {
        behaviour.started = true;
        Call(behaviour, methodName);
      }
    }

    // Like Unity, prints an exception thrown inside a script's callback and goes on.
    internal static void Call(MonoBehaviour behaviour, string methodName, params object[] args) {
      MethodInfo method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
          .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
      try {
        method?.Invoke(behaviour, args);
      } catch (TargetInvocationException e) {
        Console.WriteLine($"Exception in {behaviour.GetType().Name}.{methodName}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
      }
    }
  }
}
