// Stand-in for the Unity engine: the player loop, coroutines and scene loading. Not the engine
// itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs the loaded scenes' scripts frame by frame, as the engine does. Whoever runs the player
    /// (the start) makes each scene's objects through SceneBuilder.
    /// </summary>
    public static class PlayerLoop
    {
        public static Action<string> SceneBuilder;
        public static string ActiveScene { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static string nextScene;

        /// <summary>A new launch: nothing is loaded, time runs, and the first scene loads at the first frame.</summary>
        public static void Launch(string firstScene)
        {
            foreach (var gameObject in objects.ToArray()) Object.Destroy(gameObject);
            coroutines.Clear();
            Time.timeScale = 1f;
            Input.acceleration = default;
            Input.touches = new Touch[0];
            nextScene = firstScene;
        }

        internal static void LoadScene(string sceneName) => nextScene = sceneName;

        public static void Frame(float step)
        {
            if (nextScene != null)
            {
                foreach (var gameObject in objects.ToArray())
                {
                    if (!gameObject.kept) Object.Destroy(gameObject);
                }
                ActiveScene = nextScene;
                nextScene = null;
                SceneBuilder(ActiveScene);
                foreach (var behaviour in Behaviours().Where(behaviour => !behaviour.awoken))
                {
                    behaviour.awoken = true;
                    behaviour.SendMessage("Awake");
                }
            }

            Time.deltaTime = step * Time.timeScale;
            foreach (var behaviour in Behaviours().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                behaviour.SendMessage("Start");
            }
            foreach (var behaviour in Behaviours().Where(behaviour => behaviour.enabled))
            {
                behaviour.SendMessage("Update");
            }
            foreach (var coroutine in coroutines.ToArray()) coroutine.Resume();
            coroutines.RemoveAll(coroutine => coroutine.done);
            Input.EndFrame();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        /// <summary>The live scripts, each checked again as it comes: an earlier one may destroy it.</summary>
        private static IEnumerable<MonoBehaviour> Behaviours() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => !behaviour.destroyed);
    }

    /// <summary>
    /// A running coroutine. It runs at once up to its first yield, then resumes each frame after
    /// Update once what it yielded (null, WaitForSeconds, WaitWhile, a Coroutine) lets it.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private float secondsLeft;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Resume()
        {
            if (owner.destroyed)
            {
                done = true;
                return;
            }
            switch (routine.Current)
            {
                case WaitForSeconds _:
                    secondsLeft -= Time.deltaTime;
                    if (secondsLeft > 0f) return;
                    break;
                case WaitWhile wait:
                    if (wait.predicate()) return;
                    break;
                case Coroutine inner:
                    if (!inner.done) return;
                    break;
            }
            MoveNext();
        }

        internal void MoveNext()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (!done && routine.Current is WaitForSeconds wait) secondsLeft = wait.seconds;
        }
    }

    /// <summary>Waits for that many seconds of scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the next frame.</summary>
        public static void LoadScene(string sceneName) => PlayerLoop.LoadScene(sceneName);
    }
}
