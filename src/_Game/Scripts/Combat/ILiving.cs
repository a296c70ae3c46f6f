using UnityEngine.EventSystems;

namespace _Game.Scripts.Combat
{
    /// <summary>
    /// Anything that takes damage; hits are sent to it through ExecuteEvents.
    /// </summary>
    public interface ILiving : IEventSystemHandler
    {
        void ApplyDamage(float Amount, Health damageSource);
    }
}
