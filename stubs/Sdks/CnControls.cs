// Stand-in for the CnControls on-screen sticks: the host sets the axes that GetAxis reads.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour { }

    public static class CnInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;

        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
