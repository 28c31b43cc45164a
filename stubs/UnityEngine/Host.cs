// Plain stand-in for the Unity engine's player loop (not Unity's code): the host side that a start or a
// test drives. It steps frames, resets the world and moves the pointer.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 1f / 30f;

        static readonly List<Exception> errorList = new List<Exception>();

        internal static event Action Tick;
        internal static event Action Resetting;

        // What the game's code threw since the last reset; Unity logs these and goes on.
        public static IReadOnlyList<Exception> errors { get { return errorList; } }

        // The objects at the top of the scene, for a start to look through.
        public static GameObject[] roots
        {
            get { return Scene.objects.FindAll(go => go.transform.parent == null).ToArray(); }
        }

        internal static void Error(Exception e)
        {
            errorList.Add(e);
            Console.Error.WriteLine(e);
        }

        // Each frame: Start, Update, coroutines, invokes, then tweens.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Scene.Frame(frameTime);
                Scene.Call(() => Tick?.Invoke());
                Input.down = false;
                Input.up = false;
            }
        }

        // With realTime each frame also takes its time, as the engine's frames do (a start's wait).
        public static void Wait(float seconds, bool realTime = false)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
                if (realTime)
                    Thread.Sleep(TimeSpan.FromSeconds(frameTime));
            }
        }

        // What a start does to the game outside the frame (a click, a load): an exception is logged
        // and the session goes on, as in Unity.
        public static void Run(Action action)
        {
            Scene.Call(action);
        }

        // Destroys everything without messages, clears PlayerPrefs and sets the time back to 0.
        public static void Reset()
        {
            foreach (var go in Scene.objects.ToArray())
            {
                if (go.transform.parent == null)
                    Scene.DestroyTree(go, false);
            }
            Scene.objects.Clear();
            Scene.coroutines.Clear();
            Scene.invokes.Clear();
            Scene.time = 0;
            Scene.frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.held = Input.down = Input.up = false;
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.DeleteAll();
            Application.systemLanguage = SystemLanguage.English;
            errorList.Clear();
            Resetting?.Invoke();
        }

        public static void Press(Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.held = true;
            Input.down = true;
            Step();
        }

        public static void Move(Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Step();
        }

        public static void Release()
        {
            Input.held = false;
            Input.up = true;
            Step();
        }
    }
}
