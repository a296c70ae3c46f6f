/*
 * Interaction contract for event targets; an implementation sets the ref flag when it acts.
 */
using UnityEngine.EventSystems;

namespace Game.Items
{
    public interface Interactable : IEventSystemHandler
    {
        void DoInteract(ref bool interacted);
    }
}
