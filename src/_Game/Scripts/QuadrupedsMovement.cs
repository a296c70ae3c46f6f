/*
 * Drives a rigidbody toward a ground target point held in inputXY as world x and z. Each physics
 * step turns the body toward the target by up to rotationSpeed degrees, keeping pitch at zero, and
 * pushes it along its flattened forward. Within half a unit of the target, it only levels out and
 * applies gravity. Other scripts steer it by writing inputXY and running.
 */
using System;
using System.Numerics;
using _Game.Scripts.Utils;
using UnityEngine;
using UnityEngine.Serialization;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace _Game.Scripts
{
    public class QuadrupedsMovement : MonoBehaviour
    {
        public Vector2 inputXY = new Vector2(0, 1);
        public bool running = false;
        public float rotationSpeed = 80f;
        public float speed = 3f;
        public float walkSpeedInternal = 2f;
        [Header("Settings")]
        public Rigidbody rb;
        public Vector3 frontLegs, rearLegs;
        public float legLength;

        void Awake()
        {
            // Starting at its own position means it stays put until given a target.
            inputXY = transform.position.XZ();
        }

        private void OnDisable()
        {
            // Disabling also freezes the body by making it kinematic.
            rb.isKinematic = true;
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(new Vector3(inputXY.x, transform.position.y, inputXY.y), Vector3.one * 0.1f);
        }

        void FixedUpdate()
        {
            Vector3 projF = Vector3.ProjectOnPlane(transform.forward, Vector3.up);
            Vector3 projR = Vector3.ProjectOnPlane(transform.right, Vector3.up);

            Vector3 toTarget = new Vector3(inputXY.x, transform.position.y, inputXY.y) - transform.position;
            if (toTarget.sqrMagnitude < 0.5f * 0.5f)
            {
                // Levels the body toward its flattened forward by up to 80 degrees per step.
                transform.rotation = Quaternion.RotateTowards(transform.rotation,
                    Quaternion.LookRotation(projF, Vector3.up), 80f);
                rb.AddForce(Physics.gravity);
                return;
            }
            float speed = running ? this.speed : walkSpeedInternal;

            Vector3 inputDirection = toTarget.normalized;
            
            Quaternion target = Quaternion.RotateTowards(transform.rotation,
                Quaternion.LookRotation(inputDirection, Vector3.up), rotationSpeed);
            Vector3 targetEuler = target.eulerAngles;
            targetEuler.x = 0f;
            transform.rotation = Quaternion.Euler(targetEuler);

            // The dot product plus one scales thrust by facing: 2 when facing the target, 1 when
            // sideways, 0 when facing away. The result is then multiplied by the walk or run
            // speed.
            float move =
                (inputDirection == Vector3.zero) ? 0 : Vector3.Dot(projF, inputDirection) + 1;
            
            move *= speed;

            rb.AddForce(move * projF, ForceMode.Impulse);
            
            rb.AddForce(Physics.gravity);
        }
    }
}
