/*
 * Shared event that passes a Health, or null, to its listeners.
 */
using UnityAtoms;

namespace _Game.Scripts.Combat
{
    public class HealthEvent : AtomEvent<Health> { }
}
