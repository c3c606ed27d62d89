/*
 * Moves a target back and forth between two marker transforms forever with DOTween, starting after
 * a delay and optionally turning at each end. The markers' sprites are hidden at start, and the
 * MEC coroutine places the target on the start marker, waits startDelay seconds, then starts the
 * tween.
 */
using DG.Tweening;
using MEC;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BackAndForthObject : MonoBehaviour
    {
        [SerializeField]
        private Transform objectToMove;
        [SerializeField]
        private Transform startPoint;
        [SerializeField]
        private Transform endPoint;
        [SerializeField]
        private float duration = 1;
        [SerializeField]
        private Ease easeType;
        [SerializeField]
        private float startDelay;
        [SerializeField]
        private bool doTurn;

        private void Start()
        {
            startPoint.GetComponent<SpriteRenderer>().enabled = false;
            endPoint.GetComponent<SpriteRenderer>().enabled = false;
            Timing.RunCoroutine(CoActivate());
        }

        private IEnumerator<float> CoActivate()
        {
            // Snapping to the start marker first makes the first leg run from start to end
            // whatever the target's scene position was.
            objectToMove.position = startPoint.position;
            yield return Timing.WaitForSeconds(startDelay);
            // Loops -1 with Yoyo repeats without end; OnStepComplete fires at each end, where a
            // 180-degree Y turn mirrors the object to face its new direction.
            objectToMove.DOMove(endPoint.position, duration)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(easeType)
                .OnStepComplete(() =>
                {
                    if (doTurn)
                    {
                        objectToMove.transform.Rotate(0, 180, 0);
                    }
                });
        }
    }
}
