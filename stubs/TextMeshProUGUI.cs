// Stand-in for the Unity engine's TextMeshPro text, which cannot be had here: it holds its text;
// there is no renderer.
using UnityEngine;

namespace TMPro {
  public class TextMeshProUGUI : MonoBehaviour {
    public string text { get; set; }
  }
}
