// Stand-in for the Unity engine: the frame loop, coroutines, triggers and scene loading, and the few
// members that the host (example/, tests/) needs: the list of scenes, one frame with keys held,
// whether Application.Quit was called, and the serialized fields of components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scenes by build index: each builds its objects.</summary>
        static List<Action> scenes = new();
        public static int scene { get; private set; }
        public static bool quit;
        internal static List<GameObject> objects = new();
        internal static List<Routine> routines = new();
        internal static List<AsyncOperation> loads = new();
        internal static int frame;
        static HashSet<(Collider, Collider)> touching = new();
        const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Empties the world and loads scene index at once.</summary>
        public static void Start(List<Action> sceneList, int index)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            routines.Clear();
            loads.Clear();
            touching.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
            scenes = sceneList;
            LoadScene(index);
        }

        static void LoadScene(int index)
        {
            objects.Where(o => !o.kept).ToList().ForEach(o => o.destroyed = true);
            Sweep();
            scene = index;
            scenes[index]();
        }

        /// <summary>Takes an object out of the scene: a prefab that only Instantiate copies.</summary>
        public static void Prefab(GameObject original) => objects.Remove(original);

        /// <summary>Sets fields by name, in pairs of name and value, as a scene file would.</summary>
        public static void Set(object target, params object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                target.GetType().GetField((string)fields[i], members).SetValue(target, fields[i + 1]);
            }
        }

        /// <summary>The components of type T on active objects in the scene.</summary>
        public static List<T> Find<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Lets keys held in the last frame go down again in the next.</summary>
        public static void ReleaseKeys() => Input.held = new();

        public static void Step(params KeyCode[] keys)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            frame++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh = Find<MonoBehaviour>().Where(b => !b.started).ToList();
            fresh.ForEach(b => Send(b, "OnEnable"));
            fresh.ForEach(b => { b.started = true; Send(b, "Start"); });
            if (Time.timeScale > 0)
            {
                Live().ForEach(b => Send(b, "FixedUpdate"));
                Triggers();
            }
            Live().ForEach(b => Send(b, "Update"));
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.Ready) routine.Next();
            }
            Sweep();
            foreach (AsyncOperation operation in loads.ToList())
            {
                operation.progress = 0.9f;
                if (!operation.allowSceneActivation) continue;
                loads.Remove(operation);
                LoadScene(operation.scene);
                operation.isDone = true;
            }
        }

        static List<MonoBehaviour> Live() => Find<MonoBehaviour>().Where(b => b.started).ToList();

        internal static List<Collider> Colliders() => Find<Collider>();

        static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
        }

        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            target.GetType().GetMethod(message, members)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Enter, then Stay each step, then Exit, for each overlapping pair with a trigger.</summary>
        static void Triggers()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].gameObject != all[j].gameObject && (all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
                }
            }
            foreach ((Collider, Collider) pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider, Collider) pair in touching.Except(now)) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            pair.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, pair.b));
            pair.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, pair.a));
        }

        /// <summary>A copy in the scene with its components' fields; behaviours start anew.</summary>
        internal static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.forward = original.transform.forward;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    /// <summary>A coroutine: waits for null (next frame), WaitForSeconds (scaled time) or an AsyncOperation.</summary>
    class Routine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator body;
        object wait;
        float until;
        int frame;

        internal Routine(MonoBehaviour owner, IEnumerator body)
        {
            this.owner = owner;
            this.body = body;
            Engine.routines.Add(this);
        }

        internal bool Ready => wait switch
        {
            WaitForSeconds => Time.time >= until,
            AsyncOperation operation => operation.isDone,
            _ => Engine.frame > frame,
        };

        internal void Next()
        {
            if (!body.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            wait = body.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds seconds) until = Time.time + seconds.seconds;
        }
    }
}
