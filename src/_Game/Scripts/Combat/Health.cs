/*
 * Holds hit points starting at 100; each hit subtracts its amount, with no lower limit.
 */
using UnityEngine;

namespace _Game.Scripts.Combat
{
    public class Health : MonoBehaviour, ILiving
    {
        public float healthAmount = 100f;

        public void ApplyDamage(float Amount, Health damageSource)
        {
            healthAmount -= Amount;
        }
    }
}
