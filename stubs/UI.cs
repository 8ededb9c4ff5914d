// Stand-in for the Unity engine's UI, event system and scene manager (not to be had here), with
// the members the game's scripts call. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action listener) => listeners.Add(listener);

            /// <summary>A click: calls the listeners.</summary>
            public void Invoke() => listeners.ToList().ForEach(listener => listener());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>Set by the start: whether the pointer is over the UI.</summary>
        public bool pointerOverUI;
        public static EventSystem current => FindObjectOfType<EventSystem>();
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // A load happens at the end of the frame.
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        public static void LoadScene(string name) => Engine.pendingScene = Engine.scenes.FindIndex(s => s.name == name);
    }
}
