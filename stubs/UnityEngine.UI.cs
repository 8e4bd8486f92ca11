// Stand-in for Unity's UI, event-system and scene-management namespaces: widgets that keep the
// values set on them. Nothing is drawn or clicked.
namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
    }

    /// <summary>
    /// Unity's Button has an onClick event; this stub has none.
    /// </summary>
    public class Button : Selectable {
    }

    public class InputField : Selectable {
        public string text = "";
    }

    public class GraphicRaycaster : MonoBehaviour {
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
    }

    public class EventTrigger : MonoBehaviour {
    }
}

namespace UnityEngine.SceneManagement {
    internal class Placeholder {
    }
}
