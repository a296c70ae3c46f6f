/*
 * Keeps a shared stamina value and the FirstPersonAIO controller in step: physics steps clamp the
 * value and push it in, and each frame reads it back and regenerates it.
 */
using UnityAtoms;
using UnityEngine;

namespace DefaultNamespace
{
    public class StaminaController : MonoBehaviour
    {
        public FloatVariable PlayerCurrentStamina;
        public FloatVariable PlayerMaxStamina;
        public FloatEvent PlayerStaminaChanged;
        public float StaminaRefreshRate = 10f;
        public FirstPersonAIO fps;
        
        void FixedUpdate()
        {
            PlayerCurrentStamina.Value = Mathf.Clamp(PlayerCurrentStamina.Value, 0, PlayerMaxStamina.Value);
            fps.staminaLevel = PlayerMaxStamina.Value;
            fps.staminaInternal = PlayerCurrentStamina.Value;
        }

        void LateUpdate()
        {
            PlayerCurrentStamina.Value = fps.staminaInternal;
            // The value may go above the maximum until the next FixedUpdate clamps it.
            PlayerCurrentStamina.Value += StaminaRefreshRate * Time.deltaTime;
        }
    }
}
