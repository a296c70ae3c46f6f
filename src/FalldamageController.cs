using _Game.Scripts.Combat;
using UnityEngine;

public class FalldamageController : MonoBehaviour
{
    Rigidbody _rb;
    Health _health;
    void Awake()
    {
        _rb = GetComponent<Rigidbody>();
        _health = GetComponent<Health>();
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.gameObject.layer != LayerMask.NameToLayer("Terrain")) return;
        // The body's velocity is already resolved here; the speed before the impact is the ground's
        // velocity relative to the body, upward for a fall.
        var velY = -other.relativeVelocity.y;
        // Only falls hitting the Terrain layer faster than 10 units per second downward hurt;
        // damage grows with the square, so -10 gives 10 and -20 gives 40.
        if (velY > -10f) return;
        Debug.Log(velY);
        _health.ApplyDamage(velY * velY * 0.1f, null);
    }
}
