using Data;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// The first-play touch tutorial: it shows until a touch has been held for holdTime, then
    /// it ends for good (SavedData.seenTutorial).
    /// </summary>
    public class TutorialControl : MonoBehaviour
    {
        public float holdTime = 1f;

        private float _held;

        void Start()
        {
            if (SavedData.Instance.seenTutorial)
            {
                gameObject.SetActive(false);
            }
        }

        public void onTouchStart(Vector2 _screenPoint)
        {
            _held = 0;
        }

        public void onTouchSustained()
        {
            _held += Time.deltaTime;
            if (_held >= holdTime && !SavedData.Instance.seenTutorial)
            {
                SavedData.Instance.seenTutorial = true;
                SavedData.Instance.save();
                gameObject.SetActive(false);
            }
        }
    }
}
