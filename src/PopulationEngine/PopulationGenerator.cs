using UnityEngine;

namespace PopulationEngine {
    /// <summary>
    /// Spawns totalToSpawn copies of its prefab at its spawn point each time it is asked.
    /// </summary>
    public class PopulationGenerator : MonoBehaviour {
        public GameObject npcPrefab;
        public Transform spawnPoint;
        public int totalToSpawn = 1;

        public void ManualGeneration() {
            for (int i = 0; i < totalToSpawn; i++) {
                Instantiate(npcPrefab, spawnPoint.position, spawnPoint.rotation);
            }
        }
    }
}
