// Stand-in for 2D Toolkit (tk2d): sprites keep their sprite name and colour, clipped sprites their
// clip rectangle, text meshes their text; a UI item's press is simulated by the host. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    /// <summary>The sprite shown, as last set; the host reads it.</summary>
    public string spriteName { get; private set; }
    public Color color { get; set; } = new Color(1, 1, 1, 1);
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect { get; set; } = new Rect(0, 0, 1, 1);
}

public class tk2dSpriteAnimator : MonoBehaviour { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = new Color(1, 1, 1, 1);
    public void Commit() { }
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    /// <summary>A press: reaches the target only while the item is active and its collider, if any, enabled.</summary>
    public void SimulateClick()
    {
        var box = GetComponent<Collider>();
        if (!enabled || !gameObject.activeInHierarchy || (box != null && !box.enabled) || !sendMessageTarget) return;
        sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
    }
}

namespace tk2dRuntime.TileMap
{
    internal class TileMapNamespace { }
}
