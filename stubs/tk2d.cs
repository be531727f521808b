// Stand-in for 2D Toolkit's text mesh, sprite and button components, a renderer that is not
// rebuilt here: a text mesh shows its text after Commit, a sprite keeps its sprite name and
// colour, and a button, when the player presses it, sends messageName to targetObject.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    /// <summary>The text on screen: what text held at the last Commit.</summary>
    public string shownText = "";
    public void Commit() { shownText = text; }
}

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = new Color(1, 1, 1, 1);
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName;
}
