/*
 * A trap that keeps turning in timed steps and ends the game when the player touches it. Start
 * builds a DOTween sequence: each step turns toward firstSpin over spinDuration, then pauses for
 * spinInterval.
 */
using DG.Tweening;
using UnityEngine;

namespace Game
{
    public class SpinTrap : MonoBehaviour
    {
        private readonly Vector3 firstSpin = new Vector3(0, 0, 270);
        private readonly Vector3 secondSpin = new Vector3(0, 0, 90);

        [SerializeField] private float spinDuration = 0.5f;
        [SerializeField] private float spinInterval = 2f;
        
        void Start()
        {
            Spin();
        }

        private void Spin()
        {
            var sequence = DOTween.Sequence();
            // -1 loops the sequence forever. Incremental looping makes each cycle continue from
            // where the last one ended instead of starting from the original rotation.
            sequence.SetLoops(-1, LoopType.Incremental);

            sequence.Append(transform.DORotate(firstSpin, spinDuration));
            sequence.AppendInterval(spinInterval);
            sequence.Play();
        }
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                var playerBehavior = other.GetComponent<PlayerBehavior>();
                // The colliding player must carry a PlayerBehavior.
                GameControl.gameOver(playerBehavior, true);
            }
        }
    }
}
