// Stands for what the Unity editor would hold (scene and prefab content), built in code: the short
// builders the content files share to make objects, widgets and blank art and sound.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    // 美术与声音占位
    public static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    public static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }

    // 3D 物体
    public static GameObject Thing(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        Place(go, parent, active);
        return go;
    }

    public static Transform Thing(string name, Transform parent, Vector3 position)
    {
        Transform t = Thing(name, parent).transform;
        t.localPosition = position;
        return t;
    }

    // A child 3D object carrying one component.
    public static T Part<T>(Transform parent, string name) where T : Component
    {
        return Thing(name, parent).AddComponent<T>();
    }

    public static AudioSource Audio(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Sound(clip);
        source.playOnAwake = false;
        return source;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    // UI 物体: its transform is a RectTransform
    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        Place(go, parent, active);
        return go;
    }

    public static Transform Node(Transform parent, string name, bool active = true)
    {
        return Ui(name, parent, active).transform;
    }

    public static T Ui<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Ui(name, parent, active).AddComponent<T>();
    }

    // A UI prefab root with its script; saved inactive unless said otherwise.
    public static T Root<T>(string name, bool active = false) where T : Component
    {
        T script = Ui(name).AddComponent<T>();
        script.gameObject.SetActive(active);
        return script;
    }

    public static Text Label(Transform parent, string name, string text = "", bool active = true)
    {
        Text label = Ui<Text>(parent, name, active);
        label.text = text;
        return label;
    }

    public static Image Picture(Transform parent, string name, bool active = true)
    {
        Image image = Ui<Image>(parent, name, active);
        image.sprite = Art(name);
        return image;
    }

    // A button wired to its handler as the editor would; code-wired buttons pass none.
    public static Button Press(Transform parent, string name, UnityAction onClick = null, bool active = true)
    {
        Button button = Ui<Button>(parent, name, active);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static Slider Bar(Transform parent, string name, UnityAction onChange = null)
    {
        Slider slider = Ui<Slider>(parent, name);
        if (onChange != null)
        {
            slider.onValueChanged.AddListener(value => onChange());
        }
        return slider;
    }

    public static Toggle Switch(Transform parent, string name, bool on)
    {
        Toggle toggle = Ui<Toggle>(parent, name);
        toggle.isOn = on;
        return toggle;
    }

    // Toggles that exclude each other, under a ToggleGroup on their common parent.
    public static void Group(params Toggle[] toggles)
    {
        ToggleGroup group = toggles[0].transform.parent.gameObject.AddComponent<ToggleGroup>();
        foreach (Toggle toggle in toggles)
        {
            toggle.group = group;
            group.Toggles.Add(toggle);
        }
    }

    static void Place(GameObject go, Transform parent, bool active)
    {
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
    }
}
