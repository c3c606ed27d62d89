using UnityEngine;
using Game.Chaser;

namespace Game.Editor.Chaser
{
    /// <summary>
    /// A line of the editor grid between two cells. A line that is on makes the two cells neighbours.
    /// </summary>
    public class EditorLineData : MonoBehaviour
    {
        [SerializeField] GameObject onImage;
        public bool IsOn { get { return onImage.activeSelf; } set { onImage.SetActive(value); } }

        [SerializeField] ChaserCellData[] adjoinedCells;
        public ChaserCellData[] AdjoinedCells { get { return adjoinedCells; } }

        /// <summary>
        /// The line's button switches it only in FREE edit mode.
        /// </summary>
        public void TouchLine()
        {
            if (LevelEditor.CanEditLine)
            {
                IsOn = !IsOn;
            }
        }
    }
}
