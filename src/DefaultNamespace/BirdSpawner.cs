/*
 * Spawns the prefab here whenever the last spawned instance is gone, after 15 seconds and only
 * while the main camera is more than 10 units away.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class BirdSpawner : MonoBehaviour
    {
        public GameObject prefab;
        
        public GameObject alive;

        float countdown = 15f;
        public void Update()
        {
            if (alive == null)
            {
                countdown -= Time.deltaTime;
                if (countdown < 0)
                {
                    // Squared distance, so 100 means 10 units.
                    if ((Camera.main.transform.position - transform.position).sqrMagnitude > 100f)
                    {
                        countdown = 15f;
                        alive = Instantiate(prefab, transform.position, Quaternion.identity);
                    }
                }
               
            }
        }
    }
}
