// Stand-in for Standard Assets' CrossPlatformInput: the on-screen stick, which the host holds.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }

    public class Joystick : MonoBehaviour { }
}
