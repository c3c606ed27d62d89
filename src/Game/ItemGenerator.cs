using UnityEngine;

namespace Game
{
    /// <summary>
    /// Spawns random prefabs at random intervals. The countdown speeds up while a level is playing.
    /// </summary>
    public class ItemGenerator : MonoBehaviour
    {
        /** An array of level item prefabs to spawn dynamically into the scene during level play. */
        public GameObject[] itemsToGenerate;

        public float minDelayToGenerate = 0.2f;
        public float maxDelayToGenerate = 0.5f;
        public float generationIncrementFactor = 0.03f;
        public float minSpawnX = -4;
        public float maxSpawnX = 4;

        /** Since nothing else has been initialized, first generation delay defaults to slightly longer than level start. */
        private float _generationDelay = 1;

        private float _timeMultiplier = 1f;

        /** Collect time delta and calculate dynamic variables for generation. If the
          * duration is up, generate a new item for the next cycle. */
        void FixedUpdate()
        {
            // The countdown runs even when no level is playing. Only the multiplier's growth
            // stops.
            _generationDelay -= Time.fixedDeltaTime * _timeMultiplier;

            if (GameControl.isPlaying())
            {
                // The multiplier grows linearly. With the 0.03 default, 10 s of play gives 1.3, so
                // delays elapse 30% faster.
                _timeMultiplier += generationIncrementFactor * Time.fixedDeltaTime;
            }

            if (_generationDelay <= 0)
            {
                // The next delay is between minDelayToGenerate and maxDelayToGenerate, counted in
                // scaled time.
                _generationDelay = Random.Range(minDelayToGenerate, maxDelayToGenerate);
                generateItem();
            }
        }

        /**
         * Select a random item from the list.
         * @return A random level item prefab from the array.
        */
        GameObject selectItem()
        {
            if (itemsToGenerate.Length > 0)
            {
                return itemsToGenerate[Random.Range(0, itemsToGenerate.Length)];
            }

            return null;
        }

        /**
         * Create an instance at the parent transform Y position and a random X position.
         * The item falls into the level.
         */
        void generateItem()
        {
            GameObject item = selectItem();
            if (item != null)
            {
                var spawnPosition = Vector3.zero;
                spawnPosition.x = Random.Range(minSpawnX, maxSpawnX);
                // Spawn height is always 9, whatever this object's position.
                spawnPosition.y = 9;

                Instantiate(item, spawnPosition, Quaternion.identity);
            }
        }
    }
}
