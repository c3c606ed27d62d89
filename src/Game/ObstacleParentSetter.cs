/*
 * Optionally reparents this object under the body of the active paddle so that it moves with it.
 * Paddles are searched among the children of the main camera's parent, which is found once and
 * cached for all instances.
 */
using UnityEngine;

namespace Game
{
    public class ObstacleParentSetter : MonoBehaviour
    {
        private static Transform paddleParent = null;
        private static Transform PaddleParent
        {
            get
            {
                if (paddleParent == null)
                {
                    // Looked up on first use and again only after the cached transform is
                    // destroyed.
                    paddleParent = Camera.main.transform.parent;
                }
                return paddleParent;
            }
        }

        [SerializeField] private bool doSetPaddleAsParent;

        void Start()
        {
            if (doSetPaddleAsParent)
            {
                SetPaddleAsParent();
            }
        }

        private void SetPaddleAsParent()
        {
            foreach (Transform paddle in PaddleParent)
            {
                // Only active children tagged PaddleBar are searched.
                if (paddle.tag == "PaddleBar" && paddle.gameObject.activeSelf)
                {
                    foreach (Transform paddleChild in paddle)
                    {
                        // Every child whose name ends in "Body" takes this object in turn, so the
                        // last match wins; with no match the parent is unchanged.
                        if (paddleChild.name.EndsWith("Body"))
                        {
                            transform.SetParent(paddleChild);
                        }
                    }
                }
            }
        }
    }
}
