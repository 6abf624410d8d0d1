// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour, coroutines) and its frame loop. A plain stand-in, not a rebuild: only
// what the game's scripts call, so that they run on .NET with the host in example/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Prefabs are built by the host's builder; Awake waits until the whole prefab is built.</summary>
        public static Object Instantiate(Object a_Original, Vector3 a_Position, Quaternion a_Rotation)
        {
            GameObject.s_Held = new List<Component>();
            // Only a prefab from Resources.Load can be instantiated in this stub; Unity can also
            // clone a scene object or a component, which fails this cast here.
            GameObject gameObject = ((Prefab)a_Original).m_Build();
            List<Component> held = GameObject.s_Held;
            GameObject.s_Held = null;
            gameObject.transform.position = a_Position;
            gameObject.transform.rotation = a_Rotation;
            foreach (Component component in held)
                Engine.Call(component, "Awake");
            return gameObject;
        }

        /// <summary>
        /// This stub destroys at once and only a GameObject, so a component fails the cast; Unity
        /// can destroy a component alone and waits until after the current frame's updates.
        /// </summary>
        public static void Destroy(Object a_Object)
        {
            ((GameObject)a_Object).destroy();
        }

        public static void DontDestroyOnLoad(Object a_Object)
        {
            ((GameObject)a_Object).m_Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.s_Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>()).ToArray();
        }
    }

    /// <summary>What Resources.Load gives for a prefab the host registered.</summary>
    class Prefab : Object
    {
        public Func<GameObject> m_Build;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_Scene = new List<GameObject>();
        internal static List<Component> s_Held;

        internal List<Component> m_Components = new List<Component>();
        internal bool m_Kept;
        bool m_Active = true;
        bool m_Destroyed;

        public int layer;
        public readonly Transform transform;

        public GameObject(string a_Name = "GameObject")
        {
            name = a_Name;
            transform = new Transform { gameObject = this };
            s_Scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool a_Active)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // object's scripts.
            m_Active = a_Active;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            m_Components.Add(component);
            if (s_Held != null)
                s_Held.Add(component);
            else
                Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.m_Children)
                if (found == null && child.gameObject.activeInHierarchy)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>"A/B" finds an active B whose parent is an A.</summary>
        public static GameObject Find(string a_Path)
        {
            string[] names = a_Path.Split('/');
            foreach (GameObject gameObject in s_Scene.Where(g => g.activeInHierarchy))
            {
                Transform current = gameObject.transform;
                int i = names.Length - 1;
                while (i >= 0 && current != null && current.gameObject.name == names[i])
                {
                    current = current.parent;
                    i--;
                }
                if (i < 0)
                    return gameObject;
            }
            return null;
        }

        internal void destroy()
        {
            m_Destroyed = true;
            s_Scene.Remove(this);
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    /// <summary>Position is the parent's position plus localPosition; parent rotation and scale are ignored.</summary>
    public class Transform : Component
    {
        internal List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform a_Parent)
        {
            Vector3 world = position;
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = a_Parent;
            if (a_Parent != null)
                a_Parent.m_Children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal bool m_Started;

        /// <summary>Runs to the first yield at once, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator a_Routine)
        {
            Coroutine coroutine = new Coroutine { m_Routine = a_Routine };
            m_Coroutines.Add(coroutine);
            step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string a_Method)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), a_Method).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine a_Coroutine)
        {
            m_Coroutines.Remove(a_Coroutine);
        }

        public void StopAllCoroutines()
        {
            m_Coroutines.Clear();
        }

        /// <summary>Resumes every coroutine whose wait is over in this part of the frame.</summary>
        internal void runCoroutines(bool a_EndOfFrame)
        {
            foreach (Coroutine coroutine in m_Coroutines.ToArray())
            {
                object wait = coroutine.m_Routine.Current;
                bool ready = wait is WaitForEndOfFrame ? a_EndOfFrame
                           : !a_EndOfFrame && coroutine.m_Frame < Time.frameCount && (!(wait is YieldInstruction instruction) || instruction.ready);
                // A coroutine on an inactive object waits here and goes on once the object is
                // active again; Unity stops an object's coroutines when it is deactivated.
                if (ready && m_Coroutines.Contains(coroutine) && gameObject.activeInHierarchy)
                    step(coroutine);
            }
        }

        void step(Coroutine a_Coroutine)
        {
            a_Coroutine.m_Frame = Time.frameCount;
            bool running = false;
            Engine.Guard(() => running = a_Coroutine.m_Routine.MoveNext());
            if (!running)
                m_Coroutines.Remove(a_Coroutine);
        }
    }

    /// <summary>
    /// This Coroutine is not a YieldInstruction, so a routine that yields one goes on the next
    /// frame; in Unity it waits until that coroutine has finished.
    /// </summary>
    public sealed class Coroutine
    {
        internal IEnumerator m_Routine;
        internal int m_Frame;
    }

    public class YieldInstruction
    {
        internal virtual bool ready { get { return true; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {}

    /// <summary>Scaled time: a pause (timeScale 0) holds it.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly double m_Until;
        public WaitForSeconds(float a_Seconds) { m_Until = Time.s_Time + a_Seconds; }
        internal override bool ready { get { return Time.s_Time >= m_Until - 1e-4; } }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        readonly double m_Until;
        public WaitForSecondsRealtime(float a_Seconds) { m_Until = Time.s_Realtime + a_Seconds; }
        internal override bool ready { get { return Time.s_Realtime >= m_Until - 1e-4; } }
    }

    /// <summary>What the engine does each frame; the host calls Frame.</summary>
    public static class Engine
    {
        /// <summary>
        /// One frame of a_Seconds: Start once before an object's first Update, Update, coroutines,
        /// LateUpdate, tweens, coroutines waiting for the end of the frame, then a pending scene load.
        /// </summary>
        public static void Frame(float a_Seconds)
        {
            Time.frameCount++;
            Time.deltaTime = a_Seconds * Time.timeScale;
            Time.s_Time += Time.deltaTime;
            Time.s_Realtime += a_Seconds;

            each(b => { if (!b.m_Started) { b.m_Started = true; Call(b, "Start"); } });
            each(b => { if (b.m_Started) Call(b, "Update"); });
            each(b => b.runCoroutines(false));
            each(b => { if (b.m_Started) Call(b, "LateUpdate"); });
            LeanTween.update();
            each(b => b.runCoroutines(true));
            Input.s_Down.Clear();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Destroys every object, kept ones too, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.s_Scene.ToArray())
                gameObject.destroy();
            Time.timeScale = 1;
        }

        static void each(Action<MonoBehaviour> a_Do)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour.gameObject.activeInHierarchy)
                    a_Do(behaviour);
        }

        /// <summary>Calls a message such as Awake or Update, found by name whatever its access.</summary>
        internal static void Call(object a_Target, string a_Message)
        {
            MethodInfo method = Method(a_Target.GetType(), a_Message);
            if (method != null)
                Guard(() => method.Invoke(a_Target, null));
        }

        internal static MethodInfo Method(Type a_Type, string a_Name)
        {
            MethodInfo method = null;
            for (Type type = a_Type; type != null && method == null; type = type.BaseType)
                method = type.GetMethod(a_Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return method;
        }

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        internal static void Guard(Action a_Action)
        {
            try
            {
                a_Action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
    }
}
