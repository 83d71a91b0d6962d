// Stand-in for CnControls (the outside on-screen joystick package): the axis reader the project's
// scripts call. The axes are what the host set with EngineHost.SetAxis. Written from the callers,
// not from the package.
namespace CnControls
{
    public static class CnInputManager
    {
        /// <summary>The value the host set for the axis, 0 when unset.</summary>
        public static float GetAxis(string axisName) { return UnityEngine.World.Axis(axisName); }
    }
}
