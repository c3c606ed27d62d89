using UnityEngine;

namespace Game.Chaser
{
    /// <summary>
    /// A move button on a neighbour cell. It takes the cell's name so that each button can be told
    /// apart.
    /// </summary>
    public class ChaserPlayerMoveSelection : MonoBehaviour
    {
        public ChaserGameControl controller;
        public ChaserCellData linkedCell;

        void Start()
        {
            name = "Move_" + linkedCell.name;
        }

        public void OnClick()
        {
            controller.onPlayerMoveSelected(linkedCell);
        }
    }
}
