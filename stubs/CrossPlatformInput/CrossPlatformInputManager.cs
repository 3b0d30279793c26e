// Stand-in for Unity Standard Assets' CrossPlatformInputManager (UnityStandardAssets.CrossPlatformInput).
// This is a plain stand-in written for this project: named virtual axes and buttons that the game's on-screen
// controls (IOStick) and the host set, and that the game reads. Nothing falls back to UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>
        /// One virtual button. A press or release is stamped with the frame it was set in; it is seen by
        /// GetButtonDown / GetButtonUp during exactly one frame: the first frame that reads it, provided that
        /// is the frame it was set in or the next one. So an event set during a frame's updates is seen in that
        /// frame (or the next one if every reader already ran), and an event the host sets between two frames is
        /// seen in the coming frame.
        /// </summary>
        private class VirtualButton
        {
            public bool pressed;
            public FrameEvent down = new FrameEvent();
            public FrameEvent up = new FrameEvent();
        }

        private class FrameEvent
        {
            private int setFrame = -1;
            private int seenFrame = -1;

            public void Set()
            {
                setFrame = Time.frameCount;
                seenFrame = -1;
            }

            public bool Read()
            {
                if (setFrame < 0)
                {
                    return false;
                }

                int frame = Time.frameCount;
                if (seenFrame < 0)
                {
                    if (frame > setFrame + 1)
                    {
                        // Nobody read it in time: it is stale.
                        setFrame = -1;
                        return false;
                    }
                    seenFrame = frame;
                }

                return seenFrame == frame;
            }
        }

        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        // Axes

        /// <summary>
        /// The value last set for the axis; 0 for an axis nobody set.
        /// </summary>
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetAxisZero(string name)
        {
            axes[name] = 0f;
        }

        // Buttons

        /// <summary>
        /// True while the button is held (between SetButtonDown and SetButtonUp).
        /// </summary>
        public static bool GetButton(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) && button.pressed;
        }

        public static bool GetButtonDown(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) && button.down.Read();
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) && button.up.Read();
        }

        public static void SetButtonDown(string name)
        {
            VirtualButton button = GetOrAddButton(name);
            if (button.pressed)
            {
                return;
            }
            button.pressed = true;
            button.down.Set();
        }

        /// <summary>
        /// Releases the button. A release without a press still counts as a release (a tap the host sends as
        /// one "up").
        /// </summary>
        public static void SetButtonUp(string name)
        {
            VirtualButton button = GetOrAddButton(name);
            button.pressed = false;
            button.up.Set();
        }

        /// <summary>
        /// Forgets every axis and button (for tests, which start from a fresh state).
        /// </summary>
        public static void Reset()
        {
            axes.Clear();
            buttons.Clear();
        }

        private static VirtualButton GetOrAddButton(string name)
        {
            VirtualButton button;
            if (!buttons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                buttons.Add(name, button);
            }
            return button;
        }
    }
}
