// Stand-in for the Unity engine: the player loop that the host drives, one frame at a time, in
// fixed steps of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        /// <summary>
        /// Loads a pending scene, runs Start then Update of every active behaviour, resumes the
        /// coroutines, plays the audio, then destroys what was destroyed during the frame.
        /// </summary>
        public static void RunFrame()
        {
            frame++;
            Time.deltaTime = FrameTime;
            Time.elapsed += FrameTime;
            SceneManager.BuildPendingScene();
            Input.BeginFrame();

            List<MonoBehaviour> behaviours = ActiveComponents().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.gameObject.destroyed))
            {
                Call(behaviour, "Update");
            }

            // Coroutines resume even when their object has been deactivated. In Unity,
            // deactivating the object stops its coroutines; here only destruction does.
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.Ready() && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }

            foreach (AudioSource source in ActiveComponents().OfType<AudioSource>())
            {
                source.Advance(FrameTime);
            }

            foreach (GameObject gameObject in toDestroy.ToList())
            {
                DestroyNow(gameObject);
            }
            toDestroy.Clear();
            Input.EndFrame();
        }

        private static IEnumerable<Component> ActiveComponents()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void DestroyNow(GameObject gameObject)
        {
            while (gameObject.transform.childCount > 0)
            {
                DestroyNow(gameObject.transform.GetChild(0).gameObject);
            }
            gameObject.transform.SetParent(null);
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
        }
    }

    /// <summary>
    /// A running coroutine: a stack of nested IEnumerators and what the top one waits for.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private double resumeAt;
        private int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (Engine.frame <= yieldFrame)
            {
                return false;
            }
            if (waitFor is WaitForSeconds)
            {
                return Time.elapsed >= resumeAt;
            }
            // Any other yielded object, including a Coroutine from StartCoroutine, resumes on the
            // next frame. Unity waits for end of frame, or for that coroutine to finish.
            return !(waitFor is AsyncOperation operation) || operation.isDone;
        }

        /// <summary>
        /// Runs up to the next yield; false once the coroutine has ended, or thrown.
        /// </summary>
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    return false;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = top.Current;
                yieldFrame = Engine.frame;
                if (waitFor is WaitForSeconds wait)
                {
                    resumeAt = Time.elapsed + wait.seconds;
                }
                return true;
            }
            return false;
        }
    }
}
