/*
 * Each frame, sphere-casts 3 units along the main camera's view on the interactable and enemy
 * layers. Hitting an interactable body sets the shared seesInteractable flag and, when the
 * Interact action fires, sends DoInteract to that object's Interactable handlers. Hitting any
 * other body reports its Health through EnemyHealthChanged. When nothing is hit, the flag clears,
 * and the reported enemy is cleared once it is more than 5 units from this object.
 */
using System;
using System.Transactions;
using _Game.Scripts.Combat;
using Game.Items;
using UnityAtoms;
using UnityAtoms.BaseAtoms;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = System.Object;

namespace _Game.Scripts.DialogSystem
{
    public class Interaktor : MonoBehaviour
    {
        MainActions Input => InputActions.Value;
        /// <summary>
        /// Lazy delays reading the shared input until its first use in Start.
        /// </summary>
        Lazy<MainActions> InputActions = new Lazy<MainActions>(()=>_Game.Scripts.Manager.Input);
        
        public BoolReference seesInteractable;
        public LayerMask EnemyLayer;
        public LayerMask interactableLayer;
        private Camera camera;

        public HealthEvent EnemyHealthChanged;
        Health _enemyHealth = null;

        // Start is called before the first frame update
        void Start()
        {
            Input.Enable();
            camera = Camera.main;
        }

        // Update is called once per frame
        void Update()
        {
            var ray = new Ray(camera.transform.position, camera.transform.forward);
            if (Physics.SphereCast(ray, 0.1f, out var result, 3f,  interactableLayer | EnemyLayer))
            {
                // A collider without a rigidbody ends the frame and leaves the flag unchanged.
                if (result.rigidbody == null)
                    return;
                // Turns the body's layer into a mask bit (layer 8 gives 256) and tests it against
                // the interactable mask.
                int hitLayer = (1 << result.rigidbody.gameObject.layer) & interactableLayer;
                if (hitLayer != 0)
                {
                    seesInteractable.Value = true;
                    if (Input.Controlls.Interact.triggered)
                    {
                        bool interacted = false;
                        if(result.rigidbody == null)
                            return;
                        if(result.rigidbody.gameObject == null)
                            return;

                        ExecuteEvents.Execute<Interactable>(result.rigidbody.gameObject, null,
                            (x, y) => x.DoInteract(ref interacted));
                    }
                }
                else
                {
                    _enemyHealth = result.rigidbody.GetComponent<Health>();
                    EnemyHealthChanged.Raise(_enemyHealth);
                }
            }
            else
            {
                seesInteractable.Value = false;
                if (_enemyHealth != null)
                {
                    if (Vector3.SqrMagnitude(_enemyHealth.transform.position - transform.position) > 5 * 5)
                    {
                        _enemyHealth = null;
                        EnemyHealthChanged.Raise(_enemyHealth);
                    }
                }
            }
        }
    }
}
