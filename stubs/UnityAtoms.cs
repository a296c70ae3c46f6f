// Stand-in for Unity Atoms (no registry here serves it): shared variables, references and events.
using System;
using UnityEngine;

namespace UnityAtoms
{
    public class AtomVariable<T> : ScriptableObject
    {
        /// <summary>
        /// A plain field, so setting it raises no change event, unlike Unity Atoms' Value.
        /// </summary>
        public T Value;
    }

    public class FloatVariable : AtomVariable<float> { }
    public class IntVariable : AtomVariable<int> { }
    public class Vector3Variable : AtomVariable<Vector3> { }

    public class FloatReference
    {
        public float Value;
    }

    public class AtomEvent<T> : ScriptableObject
    {
        public event Action<T> OnEvent;
        public void Raise(T item) => OnEvent?.Invoke(item);
    }

    public class BoolEvent : AtomEvent<bool> { }
    public class FloatEvent : AtomEvent<float> { }
}

namespace UnityAtoms.BaseAtoms
{
    public class BoolReference
    {
        public bool Value;
    }
}
