/*
 * Holds the player's score, size and position checks, and resets the player between runs.
 * increaseScore can enforce an order: a positive order must equal the new total, or the game ends.
 * During play, FixedUpdate ends the game if the player falls below y -9 or drifts more than 5.5
 * horizontally from the scene offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game.FX;

namespace Game
{

    public class PlayerBehavior : MonoBehaviour
    {
        [SerializeField] private List<Transform> defaultItems;
        [SerializeField] private SpriteRenderer imageObject;
        [SerializeField] private Rigidbody2D thisRigidbody;

        public Text scoreCounter;
        public Text bestScoreCounter;

        [HideInInspector]
        public int score = 0;

        public FusedObject selfFuse;
        public FusedParticle particlePart;

        private const float SIZE_SHIFT_MULTIPLIER = 1.5f;
        private readonly Vector2 VECTOR_ZERO = new Vector2(0,0);

        /// <summary>
        /// Captured in Start, so ResetPlayer restores the scale authored in the scene and undoes
        /// any Grow or Shrink.
        /// </summary>
        private Vector3 defaultScale = Vector3.one;

        /// <summary>
        /// Set through SetSceneOffset; it is zero until then. It is the horizontal centre for the
        /// out-of-bounds check.
        /// </summary>
        private Vector2 sceneOffset;

        void Start()
        {
            defaultScale = transform.localScale;
            updateScore();
        }

        public void SetSceneOffset(Vector2 sceneOffset)
        {
            this.sceneOffset = sceneOffset;
        }

        public void ResetPlayer()
        {
            // Children are collected into a separate list first and destroyed afterwards, instead
            // of inside the loop over transform. Any child not listed in defaultItems counts as
            // added during play.
            List<Transform> itemsToReset = new List<Transform>();
            
            foreach (Transform item in transform)
            {
                if (!defaultItems.Contains(item))
                {
                    itemsToReset.Add(item);
                }
            }

            while (itemsToReset.Count > 0)
            {
                var item = itemsToReset[0];
                // Removing the first entry each pass empties the list, which ends the loop.
                itemsToReset.Remove(item);
                Destroy(item.gameObject);
            }

            if (particlePart != null)
            {
                particlePart.gameObject.SetActive(true);
            }
            
            score = 0;
            imageObject.color = UnityEngine.Color.white;
            thisRigidbody.velocity = VECTOR_ZERO;
            thisRigidbody.angularVelocity = 0;
            
            transform.localScale = defaultScale;
        }

        public void Grow()
        {
            // Sizes compound: two Grow calls give 2.25 times the scale, and a Grow followed by a
            // Shrink gives back the same scale.
            transform.localScale *= SIZE_SHIFT_MULTIPLIER;
        }

        public void Shrink()
        {
            transform.localScale /= SIZE_SHIFT_MULTIPLIER;
        }

        public void SetFirstPosition(float fX, float fY)
        {
            // Only x and y change; the current z is kept.
            this.gameObject.transform.position = new Vector3(fX, fY, this.gameObject.transform.position.z);
        }

        public void updateScore()
        {

        }

        public void increaseScore(int _amount, int order)
        {
            if (GameControl.isPlaying())
            {
                this.score += _amount;
                // With order 3, a score of 2 plus 1 passes. A score of 1 plus 1 gives 2, which
                // ends the game; the score has already been incremented by then. An order of 0 or
                // below skips the check.
                if(order > 0 && this.score != order)
                {
                    GameControl.gameOver(this, false);
                    return;
                }
                updateScore();
                // The game-clear check receives the updated total.
                GameControl.checkForGameClear(this.score);
            }
        }

        public void processDeath()
        {
            // Restarts the tweens tagged "death_anim" on both the player and its image. The delay
            // is included and left unchanged.
            DOTween.Restart(this.gameObject, "death_anim", true, -1);
            DOTween.Restart(this.imageObject.gameObject, "death_anim", true, -1);

            if (particlePart != null)
            {
                particlePart.gameObject.SetActive(false);
            }
        }

        void FixedUpdate()
        {
            if (GameControl.isPlaying())
            {
                // The return keeps gameOver from being called twice in one step.
                if (transform.position.y < -9)
                {
                    GameControl.gameOver(this, false);
                    return;
                }

                // For example, with sceneOffset.x at 10, a player at x 16 is 6 away, which exceeds
                // 5.5 and ends the game.
                if (Mathf.Abs(transform.position.x - sceneOffset.x) > 5.5f)
                {
                    GameControl.gameOver(this, false);
                }
            }
        }
    }

}
