using UnityEngine;

namespace Game
{
    public class ObstacleGenerator : MonoBehaviour
    {
        /** An array of level item prefabs to spawn dynamically into the scene during level play. */
        public GameObject[] itemsToGenerate;

        public float minDelayToGenerate = 0.2f;
        public float maxDelayToGenerate = 0.5f;
        public float difficultyIncrementFactor = 0.03f;
        public float minSpawnX = -4;
        public float maxSpawnX = 4;

        /** Since nothing else has been initialized, first generation delay defaults to slightly longer than level start. */
        private float _generationDelay = 2;
        private float _timeMultiplier = 1f;

        public GameObject highlightObject;

        private int _spawnedAmount;
        private bool _isTutorialMode;

        /** Collect time delta and calculate dynamic variables for generation. If the duration is up, generate a new item for the next cycle. */
        void FixedUpdate()
        {
            // In tutorial mode the first five spawns count down at 40% speed, making those gaps
            // 2.5 times longer.
            if (_isTutorialMode && _spawnedAmount < 5)
            {
                _generationDelay -= (Time.fixedDeltaTime * _timeMultiplier) * 0.4f;
            }
            else
            {
                _generationDelay -= Time.fixedDeltaTime * _timeMultiplier;
            }

            if (GameControl.isPlaying())
            {
                _timeMultiplier += difficultyIncrementFactor * Time.fixedDeltaTime;
            }

            if (_generationDelay <= 0)
            {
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
                spawnPosition.y = 9;

                if (_isTutorialMode && _spawnedAmount < 3)
                {
                    // The first three tutorial obstacles sit at fixed x positions of -2.5, 0 and
                    // 2.5.
                    spawnPosition.x = 2.5f * (_spawnedAmount - 1);
                }

                GameObject spawnedObstacles = Instantiate(item, spawnPosition, Quaternion.identity);
                if (_isTutorialMode && _spawnedAmount < 3)
                {
                    // The speed fields are changed right after Instantiate. ItemMovement.Start has
                    // not run yet, so the slower range applies to the initial velocity.
                    Instantiate(highlightObject, spawnedObstacles.transform);

                    ItemMovement itemMovement = spawnedObstacles.GetComponent<ItemMovement>();
                    if (itemMovement != null)
                    {
                        itemMovement.minSpeed /= 3f;
                        itemMovement.maxSpeed /= 3f;
                    }
                }

                // Every spawn is counted, in tutorial mode or not.
                _spawnedAmount++;

            }
        }

        /// <summary>
        /// This only affects spawns that happen after the call.
        /// </summary>
        public void setAsTutorialMode()
        {
            _isTutorialMode = true;
        }
    }
}
