// Host hooks of the Unity stand-in: what Unity does not have and the host program (or a test)
// uses to play Unity's part: register scene builders, run frames, feed input, size the screen,
// declare animator states, reset the world.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class AnimEvent
    {
        internal float time;
        internal string method;
        internal string parameter;
    }

    internal sealed class AnimCurve
    {
        internal Object target;
        internal FieldInfo field;
        internal float from, to;
    }

    public sealed class AnimState
    {
        internal string name;
        internal float length;
        internal bool loop;
        internal readonly List<AnimEvent> events = new List<AnimEvent>();
        internal readonly List<AnimCurve> curves = new List<AnimCurve>();

        // An event at a normalized time (0 start, 1 end) sends method, with parameter if given,
        // to the animator's object.
        public AnimState Event(float normalizedTime, string method, string parameter = null)
        {
            events.Add(new AnimEvent { time = normalizedTime, method = method, parameter = parameter });
            return this;
        }

        // A curve sets a float field of a component from one value to another across the state.
        public AnimState Curve(Component target, string field, float from, float to)
        {
            FieldInfo fi = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            curves.Add(new AnimCurve { target = target, field = fi, from = from, to = to });
            return this;
        }
    }

    public static class EngineHost
    {
        public static void RegisterScene(string name, Action builder)
        {
            Engine.builders[name] = builder;
        }

        // Builds a scene now; its behaviours get Awake and OnEnable when the builder is done.
        public static void LoadScene(string name)
        {
            Engine.Build(name);
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        // Runs frames for the given seconds, stopping early when the game quits.
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Engine.Frame();
        }

        public static bool QuitRequested
        {
            get { return Application.quitRequested; }
        }

        // The key counts as pressed down during the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        // Moves the mouse to a screen point with the left button held or not; a change of the
        // button shows as down or up during the next frame.
        public static void Mouse(Vector2 position, bool held)
        {
            Input.mousePos = position;
            Input.mouseDown[0] = held && !Input.mouseHeld[0];
            Input.mouseUp[0] = !held && Input.mouseHeld[0];
            Input.mouseHeld[0] = held;
        }

        public static void ScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // Declares a state of an animator; the first declared is its default state.
        public static AnimState State(Animator animator, string name, float length, bool loop = false)
        {
            var state = new AnimState { name = name, length = length, loop = loop };
            animator.states.Add(state);
            return state;
        }

        // Empties the world and puts time, input, screen, quit and the stored prefs back to their
        // start, so a test begins from nothing.
        public static void Reset()
        {
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.pendingLoads.Clear();
            SceneManager.loaded.Clear();
            Physics.inside.Clear();
            Physics.touching.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Input.keysDown.Clear();
            Input.touchList.Clear();
            Array.Clear(Input.mouseHeld);
            Array.Clear(Input.mouseDown);
            Array.Clear(Input.mouseUp);
            ScreenSize(1920, 1080);
            Application.quitRequested = false;
            Debug.logger = new Logger();
            PlayerPrefs.Reload();
        }
    }
}
