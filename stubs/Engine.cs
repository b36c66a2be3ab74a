// Stand-in for the game engine's player loop and event system: Awake, Start, Update, coroutines
// and tweens on a fixed frame time, with key presses and pointer drags from the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Unity's deltaTime follows each frame's real length; here every frame lasts exactly 1/30
        /// s.
        /// </summary>
        public const float deltaTime = 1f / 30;
        public static int frame;
        public static float time { get { return frame * deltaTime; } }
        public static bool loaded;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();

        public static IEnumerable<GameObject> Objects { get { return objects; } }

        // What the scene load does: Awake on every active object, in the order they were made.
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToList()) go.Awaken();
        }

        // Ends the scene: every object, coroutine and tween goes.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.Kill();
            routines.Clear();
            doomed.Clear();
            LeanTween.cancelAll();
            pressed.Clear();
            keysDown.Clear();
            frame = 0;
            loaded = quit = false;
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Step()
        {
            frame++;
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();
            foreach (MonoBehaviour behaviour in Running())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started) Call(behaviour, "Update");
            foreach (Coroutine routine in routines.ToList())
                if (!routine.stopped && time + 1e-4f >= routine.resumeAt && routine.frame < frame) Advance(routine);
            LeanTween.Update(deltaTime);
            foreach (KeyValuePair<Object, float> pair in doomed.ToList())
                if (time + 1e-4f >= pair.Value)
                {
                    doomed.Remove(pair);
                    Object.DestroyImmediate(pair.Key);
                }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / deltaTime) && !quit; i++) Step();
        }

        // A pointer drag released at a world point, delivered as the event system does: only to an
        // active object whose Image is a raycast target.
        public static bool Drag(GameObject go, Vector2 to)
        {
            // Unity's event system raycasts at the pointer, picks the topmost target, looks for
            // handlers up the parent chain and sends OnDrag on each pointer move. This stub sends
            // begin, one drag and end only to the given object's own components, without checking
            // what lies under the point.
            Image image = go.GetComponent<Image>();
            if (!go.activeInHierarchy || image == null || !image.raycastTarget) return false;
            PointerEventData eventData = new PointerEventData { position = go.transform.position };
            foreach (IBeginDragHandler handler in go.components.OfType<IBeginDragHandler>().ToList())
                Try(() => handler.OnBeginDrag(eventData));
            eventData.position = to;
            foreach (IDragHandler handler in go.components.OfType<IDragHandler>().ToList())
                Try(() => handler.OnDrag(eventData));
            foreach (IEndDragHandler handler in go.components.OfType<IEndDragHandler>().ToList())
                Try(() => handler.OnEndDrag(eventData));
            return true;
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(behaviour => behaviour.enabled && !behaviour.destroyed).ToList();
        }

        // An exception is logged and the loop goes on, as the engine's console does.
        public static void Try(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) return method;
            }
            return null;
        }

        internal static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Method(behaviour.GetType(), name);
            if (method != null) Try(() => method.Invoke(behaviour, null));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, name = name, frame = frame };
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine coroutine)
        {
            bool more = false;
            Try(() => more = coroutine.routine.MoveNext());
            if (!more || coroutine.stopped)
            {
                routines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = frame;
            coroutine.resumeAt = time + (wait != null ? wait.seconds : 0);
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine coroutine in routines.Where(c => c.owner == owner && c.name == name).ToList())
            {
                coroutine.stopped = true;
                routines.Remove(coroutine);
            }
        }

        // Coroutines stop when their object is deactivated or destroyed.
        internal static void StopInactiveRoutines()
        {
            foreach (Coroutine coroutine in routines.Where(c => !c.owner.gameObject.activeInHierarchy).ToList())
            {
                coroutine.stopped = true;
                routines.Remove(coroutine);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, time + t));
        }
    }
}
