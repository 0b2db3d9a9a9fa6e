// Plain stand-in for the Unity engine: the frame loop (messages, coroutines, fixed-step physics), time, input and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        private const float FixedStep = 0.02f;
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();
        private static int FrameCount = 0;

        public static void Step(float parDeltaTime)
        {
            Time.deltaTime = parDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            ++FrameCount;

            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.Started && IsRunning(behaviour))
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (IsRunning(behaviour))
                    Send(behaviour, "Update");

            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Stopped || coroutine.Owner.gameObject.Destroyed)
                    coroutine.Stopped = true;
                else if (coroutine.Current is WaitForSeconds ? Time.time >= coroutine.ResumeTime : coroutine.Current is AsyncOperation operation ? operation.isDone : coroutine.Frame < FrameCount)
                    Advance(coroutine);
            }
            Coroutines.RemoveAll(parCoroutine => parCoroutine.Stopped);

            // Unity calls FixedUpdate on behaviours at each fixed step; this stub never sends it.
            // Bodies move by velocity alone, with no gravity or collision response, unlike
            // Unity's.
            int steps = Math.Max(1, (int)MathF.Ceiling(Time.deltaTime / FixedStep));
            for (int step = 0; step < steps; ++step)
                SimulatePhysics(Time.deltaTime / steps);

            // Held keys are cleared after every step, so GetKey is true for one frame, unlike
            // Unity, where it stays true while the key is down.
            Input.Clear();
        }

        private static bool IsRunning(MonoBehaviour parBehaviour) => parBehaviour.enabled && !parBehaviour.gameObject.Destroyed && parBehaviour.gameObject.activeInHierarchy;

        internal static void Send(MonoBehaviour parBehaviour, string parMessage, params object[] parArguments)
        {
            MethodInfo method = parBehaviour.GetType().GetMethod(parMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(parBehaviour, parArguments);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour parOwner, IEnumerator parRoutine)
        {
            Coroutine coroutine = new Coroutine { Owner = parOwner, Routine = parRoutine };
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine parCoroutine)
        {
            if (!parCoroutine.Routine.MoveNext())
            {
                parCoroutine.Stopped = true;
                return;
            }
            parCoroutine.Frame = FrameCount;
            if (parCoroutine.Current is WaitForSeconds wait)
                parCoroutine.ResumeTime = Time.time + wait.Seconds;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines)
                if (!coroutine.Owner.gameObject.activeInHierarchy)
                    coroutine.Stopped = true;
        }

        private static void SimulatePhysics(float parTime)
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                agent.Move(parTime);
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic)
                    body.transform.position += body.velocity * parTime;

            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entering = new List<(Collider, Collider)>();
            for (int first = 0; first < colliders.Length; ++first)
            {
                for (int second = first + 1; second < colliders.Length; ++second)
                {
                    (Collider, Collider) pair = (colliders[first], colliders[second]);
                    if (!(pair.Item1.isTrigger || pair.Item2.isTrigger) || pair.Item1.gameObject == pair.Item2.gameObject || !pair.Item1.Overlaps(pair.Item2))
                        continue;
                    touching.Add(pair);
                    if (!Touching.Contains(pair) && !Touching.Contains((pair.Item2, pair.Item1)))
                        entering.Add(pair);
                }
            }
            Touching = touching;
            foreach ((Collider, Collider) pair in entering)
            {
                SendTrigger(pair.Item1, pair.Item2);
                SendTrigger(pair.Item2, pair.Item1);
            }
        }

        private static void SendTrigger(Collider parReceiver, Collider parOther)
        {
            // Only OnTriggerEnter is sent, with no Rigidbody needed; Unity also sends stay and
            // exit and needs a Rigidbody on one side.
            foreach (Component component in parReceiver.gameObject.Components.ToArray())
                if (component is MonoBehaviour behaviour && !parReceiver.gameObject.Destroyed && parReceiver.gameObject.activeInHierarchy)
                    Send(behaviour, "OnTriggerEnter", parOther);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal bool Stopped;
        internal int Frame;
        internal float ResumeTime;
        internal object Current => Routine.Current;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float parSeconds) { Seconds = parSeconds; }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Always true here; in Unity it stays false until the operation finishes.
        /// </summary>
        public bool isDone => true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        Space,
        D,
        Q,
        S,
        Z
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> PressedKeys = new HashSet<KeyCode>();
        public static readonly HashSet<int> PressedMouseButtons = new HashSet<int>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode parKey) => HeldKeys.Contains(parKey);
        public static bool GetKeyDown(KeyCode parKey) => PressedKeys.Contains(parKey);
        public static bool GetMouseButtonDown(int parButton) => PressedMouseButtons.Contains(parButton);
        public static float GetAxis(string parAxisName) => Axes.TryGetValue(parAxisName, out float value) ? value : 0f;

        internal static void Clear()
        {
            HeldKeys.Clear();
            PressedKeys.Clear();
            PressedMouseButtons.Clear();
            Axes.Clear();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
    }

    /// <summary>
    /// Empty here, unlike Unity's Debug, which offers Log and related methods.
    /// </summary>
    public static class Debug { }
}
