// Stand-in for the NGUI plug-in (widgets, tweens, Localization): widgets keep the values set on
// them, a tween sets its end value at once. Nothing is drawn or animated.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback) {
        this.callback = callback;
    }

    public static void Execute(List<EventDelegate> list) {
        if (list == null) {
            return;
        }
        foreach (EventDelegate d in list.ToArray()) {
            if (d.callback != null) {
                d.callback();
            }
        }
    }
}

public static class Localization {
    public static string language = "English";

    /// <summary>
    /// In this stub every key gives itself back, while NGUI gives the key's text in the current
    /// language and the key only when no text exists.
    /// </summary>
    public static string Get(string key) => key;
}

public static class NGUITools {
    public static GameObject AddChild(GameObject parent, GameObject prefab) {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null) {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component {
        return go == null ? null : go.GetComponentInParent<T>();
    }
}

public class UIRect : MonoBehaviour {
    public class AnchorPoint {
        public Transform target;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();

    /// <summary>
    /// Does nothing in this stub, whereas NGUI recomputes the positions anchored to the targets.
    /// </summary>
    public void ResetAndUpdateAnchors() {
    }
}

public class UIWidget : UIRect {
    public float alpha = 1;
    public Color color = new Color(1, 1, 1, 1);
    public int width = 100;
    public int height = 100;
    public int depth;

    public Vector2 localSize => new Vector2(width, height);
}

public class UILabel : UIWidget {
    public enum Overflow {
        ClampContent,
        ResizeFreely
    }

    public string text = "";
    public Overflow overflowMethod;
}

public class UISprite : UIWidget {
    public string spriteName = "";
}

public class UIPanel : UIRect {
    public float alpha = 1;
    public int depth;
}

public class UIRoot : MonoBehaviour {
    public int activeHeight = 720;
}

public class UIButton : MonoBehaviour {
    public bool isEnabled = true;
    public string normalSprite = "";
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIEventTrigger : MonoBehaviour {
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
}

public class UICamera : MonoBehaviour {
    public static GameObject hoveredObject;
    public static Camera currentCamera;
}

public class UIGrid : MonoBehaviour {
    /// <summary>
    /// Does nothing in this stub, whereas NGUI's UIGrid moves its children into rows and columns,
    /// so children stay where they were placed.
    /// </summary>
    public void Reposition() {
    }
}

public class UIScrollView : MonoBehaviour {
    public static bool scrollActive;

    public void ResetPosition() {
    }
}

public class UIProgressBar : MonoBehaviour {
    public float value;
}

public class UISlider : UIProgressBar {
}

public class UILocalize : MonoBehaviour {
    public string key;
}

// The project's own additions to its copy of NGUI: the rail being dragged.
public class UIDragDropItem : MonoBehaviour {
    public static bool stillReturn;
    public static bool disabled;
    public static bool itemActive;
    private static GameObject currentRail;

    public static GameObject getCurrentRail() => currentRail;

    public static void removeCurrentRail() {
        Object.Destroy(currentRail);
        currentRail = null;
    }

    public static IEnumerator returnCurrentRail() {
        stillReturn = false;
        yield break;
    }

    public static IEnumerator returnCurrentRail(Vector3 position) {
        if (currentRail != null) {
            currentRail.transform.localPosition = position;
        }
        stillReturn = false;
        yield break;
    }
}

public class TweenAlpha : MonoBehaviour {

    public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
        if (go == null) {
            return null;
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null) {
            widget.alpha = alpha;
        }
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null) {
            panel.alpha = alpha;
        }
        return go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
    }
}

public class TweenScale : MonoBehaviour {
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
        if (go == null) {
            return null;
        }
        go.transform.localScale = scale;
        return go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
    }
}

public class TweenPosition : MonoBehaviour {
    public static TweenPosition Begin(GameObject go, float duration, Vector3 position) {
        if (go == null) {
            return null;
        }
        go.transform.localPosition = position;
        return go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
    }
}

public class TweenRotation : MonoBehaviour {
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rotation) {
        if (go == null) {
            return null;
        }
        go.transform.localRotation = rotation;
        return go.GetComponent<TweenRotation>() ?? go.AddComponent<TweenRotation>();
    }
}
