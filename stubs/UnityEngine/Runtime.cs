// Stand-in for the rest of the Unity engine the game's scripts call: Time, Debug, Input and
// KeyCode, the inspector attributes, Resources, PlayerPrefs (in memory), CanvasGroup, the UI
// components Image and Text, and SceneManager. Only the called members.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Realtime;

        public static float timeScale = 1;
        public static float deltaTime;
        public static int frameCount;
        public static float time { get { return (float)s_Time; } }
    }

    public static class Debug
    {
        public static void Log(object a_Message) { Console.WriteLine(a_Message); }
        public static void DrawRay(Vector3 a_Start, Vector3 a_Direction, Color a_Color, float a_Duration = 0) {}
    }

    public enum KeyCode { A, C, G, V, X, Z, UpArrow, DownArrow, LeftArrow, RightArrow, Return }

    /// <summary>The host presses a key; it is down for the next frame only.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static void Press(KeyCode a_Key) { s_Down.Add(a_Key); }
        public static bool GetKeyDown(KeyCode a_Key) { return s_Down.Contains(a_Key); }
    }

    public class HideInInspector : Attribute {}
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float a_Height) {} }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string a_Header) {} }
    public class RangeAttribute : Attribute { public RangeAttribute(float a_Min, float a_Max) {} }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object {}

    /// <summary>
    /// Prefabs come from the host's builders; text and sprites from files in the Resources folder
    /// beside the build. A name with neither gives null.
    /// </summary>
    public static class Resources
    {
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        public static Object Load(string a_Name) { return Load<Object>(a_Name); }

        public static T Load<T>(string a_Name) where T : Object
        {
            if (prefabs.ContainsKey(a_Name))
                return new Prefab { name = a_Name, m_Build = prefabs[a_Name] } as T;

            string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), a_Name + ".*");
            if (files.Length == 0)
                return null;
            Object loaded = files[0].EndsWith(".png") ? new Sprite() : new TextAsset { text = File.ReadAllText(files[0]) };
            loaded.name = a_Name;
            return loaded as T;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        public static int GetInt(string a_Key, int a_Default = 0) { return s_Ints.TryGetValue(a_Key, out int value) ? value : a_Default; }
        public static void SetInt(string a_Key, int a_Value) { s_Ints[a_Key] = a_Value; }
        public static void DeleteAll() { s_Ints.Clear(); }
        public static void Save() {}
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load happens at the end of the frame: every object not kept by DontDestroyOnLoad goes, and
    /// the host's builder for that name, if it has one, builds the new scene.
    /// </summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene s_Active;
        static string s_Pending;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string a_Name) { s_Pending = a_Name; }

        /// <summary>The engine calls it at the end of each frame; the host once, for the first scene.</summary>
        public static void LoadPending()
        {
            if (s_Pending == null)
                return;
            Console.WriteLine("[scene] " + s_Pending);
            foreach (GameObject gameObject in GameObject.s_Scene.ToArray())
                if (!gameObject.m_Kept && gameObject.transform.parent == null)
                    gameObject.destroy();
            s_Active.name = s_Pending;
            s_Pending = null;
            if (builders.ContainsKey(s_Active.name))
                builders[s_Active.name]();
        }
    }
}
