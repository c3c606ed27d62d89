using DG.Tweening;
using Game.Chaser;
using UnityEngine;

namespace Game.Obstacle
{
    /// <summary>
    /// Blocks its cell until the player brings the key with the same Index.
    /// </summary>
    public class ObsLock : ChaserEntity
    {
        public int Index;

        public void Unlock(System.Action _onDone)
        {
            transform.DOScale(Vector3.zero, 0.3f).OnComplete(delegate () { _onDone(); });
        }

        public void Shake()
        {
            transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.3f, 10, 1);
        }
    }
}
