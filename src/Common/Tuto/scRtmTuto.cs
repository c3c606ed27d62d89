/*
 * Binds this object's canvas to the camera named "UI Camera_Ducky" at Start, and throws if no
 * object with that name exists.
 */
namespace Common.Tuto
{
    using UnityEngine;
    using ELNOVO.Global;
    using ELNOVO.Manager;
    using ELNOVO.Platform;
    using DG.Tweening;
    using UnityEngine.UI;
    using Common.Popup;

    public class scRtmTuto : MonoBehaviour
    {
        [SerializeField]
        private Canvas _canvas;

        void Start()
        {
            _canvas.worldCamera = GameObject.Find("UI Camera_Ducky").GetComponent<Camera>();
        }
        void Update()
        {
        }
    }
}
