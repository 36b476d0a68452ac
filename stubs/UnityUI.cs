// Stand-in for Unity's uGUI (UnityEngine.UI), its events (UnityEngine.Events) and scene loading
// (UnityEngine.SceneManagement): the members this game calls, plus clicks and scene builders for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        // A player's click (host only): nothing happens while the button is not interactable or not active.
        public void Click()
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class Toggle : Behaviour
    {
        private bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        // A player's click (host only).
        public void Click()
        {
            if (enabled && gameObject.activeInHierarchy) isOn = !isOn;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string sceneToLoad;

        // The host registers the code that builds each scene (no scene files here).
        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        // Done at the start of the next frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            sceneToLoad = sceneName;
        }

        internal static void LoadPending()
        {
            if (sceneToLoad == null) return;
            string sceneName = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.transform.parent == null && !g.kept) Engine.Remove(g);
            }
            Engine.Compact();
            builders[sceneName]();
        }

        internal static void Clear()
        {
            sceneToLoad = null;
        }
    }
}
