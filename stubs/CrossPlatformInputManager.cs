// Replacement for the Standard Assets' cross-platform input (written from its callers): the axes hold what the
// on-screen joystick set, and the host sets them through SetAxis.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0f;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
