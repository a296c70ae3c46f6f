using UnityEngine.InputSystem;

/// <summary>
/// The class the Input System generates from the project's input actions.
/// </summary>
public class MainActions
{
    public ControllsActions Controlls { get; } = new ControllsActions();

    public void Enable() => Controlls.Interact.Enable();

    public class ControllsActions
    {
        public InputAction Interact { get; } = new InputAction();
    }
}
