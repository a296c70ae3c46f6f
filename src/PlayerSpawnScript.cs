/*
 * Records the spawn point at start and, whenever the respawn event fires, puts the body one unit
 * above it with a small upward velocity.
 */
using UnityAtoms;
using UnityEngine;

public class PlayerSpawnScript : MonoBehaviour
{
    public Vector3Variable PlayerRespawnPosition;
    public BoolEvent PlayerRespawnTrigger;

    void Start()
    {
        PlayerRespawnPosition.Value = transform.position;
        PlayerRespawnTrigger.OnEvent += Respawn;
    }

    void OnDestroy() => PlayerRespawnTrigger.OnEvent -= Respawn;

    void Respawn(bool b) {
        transform.position = PlayerRespawnPosition.Value;
        transform.position += Vector3.up;
        GetComponent<Rigidbody>().velocity = Vector3.up * 2f;
    }
}
