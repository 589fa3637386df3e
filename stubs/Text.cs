// Stand-in of Unity's UI text (see UnityEngine.cs).
namespace UnityEngine.UI;

public class Text : Component { public string text; }
