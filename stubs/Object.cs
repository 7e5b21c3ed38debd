// Stand-in for the Unity engine, which cannot be had here: objects, components and behaviours,
// with only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {

  public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    // Converts to false when null or destroyed, as Unity's objects do.
    public static implicit operator bool(Object obj) => (object)obj != null && !obj.destroyed;

    public static GameObject Instantiate(GameObject original) {
      GameObject clone = Instantiate(original, original.transform.position, Quaternion.identity);
      clone.transform.Rotate(original.transform.eulerAngles.x, original.transform.eulerAngles.y, original.transform.eulerAngles.z);
      return clone;
    }

    // Copies each component with its fields, then calls Awake. The clone is left unrotated, as
    // the only rotation that the scripts pass is Quaternion.identity.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
      GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
      clone.SetActive(original.activeSelf);
      clone.transform.position = position;
      clone.transform.localScale = original.transform.localScale;
      // Only the original's components are copied; its children are not cloned here, whereas Unity
      // clones the whole hierarchy.
      foreach (Component component in original.components.Where(c => c is not Transform)) {
        clone.Attach(component.CopyFor(clone));
      }
      // Awake runs even on an inactive clone in this stub, whereas Unity waits until the object
      // becomes active.
      foreach (MonoBehaviour behaviour in clone.components.OfType<MonoBehaviour>()) {
        Host.Call(behaviour, "Awake");
      }
      return clone;
    }

    // Destroys at once, children too, and calls OnDestroy.
    public static void Destroy(GameObject obj) {
      // Unity delays the destruction until the end of the frame; here the object and its
      // components turn false at once.
      if (!obj) {
        return;
      }
      obj.destroyed = true;
      obj.components.ForEach(c => c.destroyed = true);
      Host.objects.Remove(obj);
      obj.transform.children.ToList().ForEach(child => Destroy(child.gameObject));
      foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>()) {
        Host.Call(behaviour, "OnDestroy");
      }
    }

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        => Host.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();

    public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();
  }

  public enum FindObjectsSortMode { None }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool kept;

    public string tag { get; set; } = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    public Scene scene => new Scene { isLoaded = kept || !Host.unloading };

    public GameObject(string name) {
      this.name = name;
      transform = Attach(new Transform());
      Host.objects.Add(this);
    }

    internal T Attach<T>(T component) where T : Component {
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    // Calls Awake at once, as Unity does.
    public T AddComponent<T>() where T : Component, new() {
      T component = Attach(new T());
      if (component is MonoBehaviour behaviour) {
        Host.Call(behaviour, "Awake");
      }
      return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value) => activeSelf = value;

    // Calls the named method on each behaviour of this object, whatever its access.
    public void SendMessage(string methodName, object value) {
      foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
        Host.Call(behaviour, methodName, value);
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CopyFor(GameObject owner) {
      Component copy = (Component)MemberwiseClone();
      copy.gameObject = owner;
      return copy;
    }
  }

  public class MonoBehaviour : Component {
    internal bool started;

    public bool enabled { get; set; } = true;

    // Runs on the frame loop, never at once.
    public void InvokeRepeating(string methodName, float time, float repeatRate)
        => Host.repeats.Add(new Host.Repeat { behaviour = this, methodName = methodName, next = Time.time + time, rate = repeatRate });
  }

  public class Transform : Component {
    internal readonly List<Transform> children = new List<Transform>();
    Transform parent;

    /// <summary>
    /// A world position only: a child keeps its own position when the parent moves, whereas in
    /// Unity it follows the parent.
    /// </summary>
    public Vector3 position { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Vector3 eulerAngles { get; private set; }
    public Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

    public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent) {
      this.parent?.children.Remove(this);
      this.parent = parent;
      parent.children.Add(this);
    }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute { }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SpaceAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class TooltipAttribute : Attribute {
    public TooltipAttribute(string tooltip) { }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute {
    public RequireComponent(Type requiredComponent) { }
  }
}
