/*
 * A bird that sits still until a player body enters its trigger. It then faces away from the
 * player horizontally, flies off with forward impulses and upward lift, and destroys itself 15
 * seconds later. While fleeing, each physics step casts a ray down onto terrain to set the
 * animator's in-air flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _Game.Scripts.DialogSystem
{
    public class BirdAIController : MonoBehaviour
    {
        static readonly int Animator_InAir = Animator.StringToHash("InAir");

        [SerializeField] Collider sensorTrigger;

        [SerializeField] Animator animator;

        [SerializeField] Rigidbody rigidbody;
        [SerializeField] float FlyingSpeed;

        Vector3 targetDirection = Vector3.zero;
        bool flyAway = false;

        void Awake()
        {
        }

        void FixedUpdate()
        {
            var pos = transform.position;
            Debug.DrawRay(pos, Vector3.down * 0.5f,Color.blue,3);
            Physics.Raycast(new Ray(pos, Vector3.down), out var rayResult, 15, LayerMask.GetMask("Terrain"));
            // A missed ray leaves a distance of 0, which counts as grounded.
            bool inAir = rayResult.distance > 0.5f;
            if (targetDirection == Vector3.zero)
            {
                return;
            }

            transform.rotation = Quaternion.LookRotation(targetDirection.normalized, Vector3.up);

            if (!flyAway)
            {
                rigidbody.drag = 300;
            }
            else
            {
                rigidbody.drag = 10;

                // Lift grows as the ground gets closer: 10/distance, clamped to 1..10, negated so
                // it works against gravity. For example, 2 units up gives 5 times gravity upward
                // and 10 or more units gives 1 time; a miss (distance 0) divides to infinity and
                // clamps to 10.
                var multiplier = -Mathf.Clamp(1 / (rayResult.distance / 10f), 1, 10);

                rigidbody.AddForce(multiplier * Physics.gravity, ForceMode.Acceleration);
                rigidbody.AddForce(transform.forward * FlyingSpeed, ForceMode.Impulse);
            }


            animator.SetBool(Animator_InAir, inAir);
        }

        void Despawn()
        {
            if (!enabled) return;
            Destroy(gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.attachedRigidbody == null) return;
            if (other.attachedRigidbody.gameObject.layer != LayerMask.NameToLayer("Player")) return;

            var hitPoint = other.transform.position;

            Debug.DrawRay(transform.position, transform.position - hitPoint, Color.red, 3);

            flyAway = true;

            var targetDir = transform.position - hitPoint;
            targetDir.y = 0;
            targetDirection = targetDir.normalized;

            // Each player collider that enters schedules another Despawn, and the first one to run
            // destroys the bird.
            Invoke(nameof(Despawn),15f);
        }
    }
}
