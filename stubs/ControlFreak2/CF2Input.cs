// Stand-in for the ControlFreak2 input package, not the package itself: the keys that the host
// holds each frame, read through CF2Input.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2.Internal
{
    public static class KeyState
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        // Called once before each frame with the keys held in it.
        public static void Hold(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }
    }
}

namespace ControlFreak2
{
    using ControlFreak2.Internal;

    public static class CF2Input
    {
        public static bool GetKey(KeyCode key) => KeyState.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !KeyState.before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !GetKey(key) && KeyState.before.Contains(key);
    }
}
