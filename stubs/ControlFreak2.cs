// Stand-in for ControlFreak2, the touch-control asset: CF2Input answers from the engine stand-in's keyboard.
using UnityEngine;

namespace ControlFreak2 {
    public static class CF2Input {
        public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
        public static bool GetKeyUp(KeyCode key) { return Input.GetKeyUp(key); }
    }
}
