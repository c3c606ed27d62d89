using System.Collections.Generic;
using UnityEngine;

namespace Game.Chaser
{
    /// <summary>
    /// Carries whoever enters it along PathToDestination: its own cell, the chained slides and the
    /// first cell without a slide.
    /// </summary>
    public class ObsSlide : ChaserEntity
    {
        [SerializeField] ChaserGameControl.Direction direction = ChaserGameControl.Direction.RIGHT;
        public ChaserGameControl.Direction Direction { get { return direction; } }

        public List<ChaserCellData> PathToDestination { get; private set; }
        public ChaserCellData DestinationCell { get { return PathToDestination[PathToDestination.Count - 1]; } }
        /// <summary>
        /// The cell the slide points to: entering from there would carry the piece straight back.
        /// </summary>
        public ChaserCellData InvalidCellToComeFrom { get { return PathToDestination.Count > 1 ? PathToDestination[1] : null; } }

        public void Init(List<ChaserCellData> _path)
        {
            PathToDestination = _path;
        }

        public void SetDirection(ChaserGameControl.Direction _direction)
        {
            direction = _direction;
        }
    }
}
