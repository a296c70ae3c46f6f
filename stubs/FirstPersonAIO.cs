// Stand-in for FirstPersonAIO, the first-person controller from outside the project: the stamina it uses.
using UnityEngine;

public class FirstPersonAIO : MonoBehaviour
{
    public float staminaLevel, staminaInternal;
}
