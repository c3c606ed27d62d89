using System;
using UnityEngine;

namespace Game.Editor.Chaser
{
    /// <summary>
    /// A cell of the editor grid, beside the ChaserCellData that the play keeps. IsOn shows as its
    /// image; the cell's button reports the touch to the editor.
    /// </summary>
    public class EditorChaserCellData : MonoBehaviour
    {
        [SerializeField] GameObject onImage;
        public bool IsOn { get { return onImage.activeSelf; } set { onImage.SetActive(value); } }

        public Action<EditorChaserCellData> OnTouchCell;

        public void TouchCell()
        {
            OnTouchCell?.Invoke(this);
        }
    }
}
