/*
 * A pig's state machine that steers QuadrupedsMovement's target point and the animator. Idle and
 * walk alternate on random timers, with occasional eating. Taking damage records the source as an
 * enemy and switches to Attack, or to Run at 10 health or less. Attack chases the nearest recorded
 * enemy, bites when in range and forgets all enemies beyond 20 units. OnDoDamage applies the bite.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using _Game.Scripts.Combat;
using _Game.Scripts.Utils;
using UnityAtoms;
using UnityEngine;
using UnityEngine.EventSystems;

namespace _Game.Scripts
{
    public class PigAIController : MonoBehaviour, ILiving
    {
        enum State
        {
            Idle, Eat, Walk, Attack, Run
        }

        [SerializeField] State currentAIState = State.Idle;
        /// <summary>
        /// Seconds left in the current timed state; idle, walk and eat share it.
        /// </summary>
        [SerializeField] float countdown = 0f;
        [SerializeField] Health health;
        [SerializeField] QuadrupedsMovement movement;
        [SerializeField] Animator animator;
        [SerializeField] FloatReference PigDamage;

        static readonly int Animator_Speed = Animator.StringToHash("Speed");
        static readonly int Animator_Eat = Animator.StringToHash("Eat");
        static readonly int Animator_Bite = Animator.StringToHash("Attack");

        /// <summary>
        /// Damages the first Player-layer collider within 3 units straight ahead through its
        /// ILiving handlers, and passes this pig's Health as the source.
        /// </summary>
        public void OnDoDamage()
        {
            if (Physics.Raycast(new Ray(transform.position, transform.forward), out var hitInfo, 3f, LayerMask.GetMask("Player")))
            {
                ExecuteEvents.Execute<ILiving>(hitInfo.collider.gameObject, null,
                    (x, y) => { x.ApplyDamage(PigDamage.Value, health); });
            }
        }

        void Update()
        {
            switch (currentAIState)
            {
                case State.Idle:
                    IdleUpdate();
                    break;
                case State.Eat:
                    EatUpdate();
                    break;
                case State.Walk:
                    WalkUpdate();
                    break;
                case State.Attack:
                    AttackUpdate();
                    break;

                // Run leaves the movement target and animator as they were.
                case State.Run:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        void AttackUpdate()
        {
            animator.SetBool(Animator_Eat, false);

            if (enemies.Count == 0)
            {
                currentAIState = State.Idle;
                return;
            }

            Health enemy = null;
            // Picks the enemy with the smallest squared distance; a single enemy skips the sort.
            if(enemies.Count > 1)
            enemy = enemies.OrderBy(e => (e.transform.position - transform.position).sqrMagnitude).First();
            else
            {
                enemy = enemies.First();
            }
            Vector3 target = enemy.transform.position;
            Vector3 targetDirection = target - transform.position;

            
            animator.SetFloat(Animator_Speed, 1f);
            // Beyond 20 units (400 squared) the chase is dropped and every enemy is forgotten.
            if (targetDirection.sqrMagnitude > 20f * 20f)
            {
                enemies.Clear();
                currentAIState = State.Idle;
                return;
            }

            movement.inputXY = target.XZ();
            movement.running = true;
            // 3 is a squared distance, so biting starts within about 1.73 units.
            if (targetDirection.sqrMagnitude < 3f)
            {
                movement.running = false;
                animator.SetFloat(Animator_Speed, 0f);
                animator.SetTrigger(Animator_Bite);
            }
        }

        void EatUpdate()
        {
            movement.inputXY = transform.position.XZ();
            // A timer at zero or below gets a fresh eating time of 1.3 to 2.4 seconds.
            if (countdown <= float.Epsilon)
            {
                countdown = UnityEngine.Random.Range(1.3f, 2.4f);
                
            }
            animator.SetFloat(Animator_Speed, 0f);
            animator.SetBool(Animator_Eat, true);
            
            countdown -= Time.deltaTime;
            if (countdown > 0f) return;
            animator.SetBool(Animator_Eat, false);
            // A short pause of up to 1.4 seconds before the next idle decision.
            countdown = UnityEngine.Random.Range(0.0f, 1.4f);
            currentAIState = State.Idle;
        }

        void WalkUpdate()
        {
            movement.running = false;
            animator.SetFloat(Animator_Speed, 1f);
            countdown -= Time.deltaTime;
            if (countdown > 0f) return;

            // When the walk ends, there is a 30% chance to eat; otherwise the pig goes idle.
            if (UnityEngine.Random.value < 0.3f)
            {
                countdown = UnityEngine.Random.Range(1.3f, 2.4f);
                currentAIState = State.Eat;
                return;
            }
            countdown = UnityEngine.Random.Range(0.0f, 1.4f);
            currentAIState = State.Idle;
        }

        void IdleUpdate()
        {
            animator.SetFloat(Animator_Speed, 0f);
            // Aiming at its own position keeps QuadrupedsMovement standing still.
            movement.inputXY = transform.position.XZ();
            countdown -= Time.deltaTime;
            if (countdown > 0f) return;
            if (UnityEngine.Random.value < 0.3f)
            {
                countdown = UnityEngine.Random.Range(1.3f, 2.4f);
                // The walk target is a random point within 3 times speed of the pig, for example 9
                // units with the default speed of 3.
                movement.inputXY = transform.position.XZ() + movement.speed * 3f * UnityEngine.Random.insideUnitCircle;
                currentAIState = State.Walk;
                return;
            }
            // The other 70% of the time, idle just continues for another 1.3 to 2.4 seconds.
            countdown = UnityEngine.Random.Range(1.3f, 2.4f);
        }
        
        List<Health> enemies = new List<Health>();

        public void ApplyDamage(float Amount, Health damageSource)
        {
            if (!enabled) return;
            // Each source is stored only once.
            if(!enemies.Contains(damageSource))
                enemies.Add(damageSource);
            
            // The health check comes after recording, so a pig that runs still remembers its
            // attacker.
            if (health.healthAmount <= 10)
            {
                currentAIState = State.Run;
                return;
            }
            currentAIState = State.Attack;
        }
    }
}
