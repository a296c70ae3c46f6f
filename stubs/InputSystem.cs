// Stand-in for Unity's Input System: an action that the host presses.
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        bool enabled;
        int pressedFrame = -1;
        public bool triggered => enabled && pressedFrame == Time.frameCount;
        public void Enable() => enabled = true;
        public void Press() => pressedFrame = Time.frameCount;
    }
}
