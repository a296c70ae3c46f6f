using UnityEngine;

namespace Game.Items
{
    /// <summary>
    /// An item in the world; interacting picks it up, taking it out of the world.
    /// </summary>
    public class Item : MonoBehaviour, Interactable
    {
        public void DoInteract(ref bool interacted)
        {
            interacted = true;
            Destroy(gameObject);
        }
    }
}
