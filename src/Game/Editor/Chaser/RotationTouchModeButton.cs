/*
 * A mode button whose ChangeType turns its image a quarter turn clockwise about z and advances its
 * stored direction clockwise, keeping the image and Direction in step. It starts at RIGHT.
 */
using UnityEngine;
using Game.Chaser;

namespace Game.Editor.Chaser
{
    public class RotationTouchModeButton : TouchModeButton
    {
        private readonly Vector3 CHANGE_ROTATION = new Vector3(0, 0, -90);

        [SerializeField] RectTransform image;

        ChaserGameControl.Direction direction = ChaserGameControl.Direction.RIGHT;
        public ChaserGameControl.Direction Direction { get { return direction; } }

        public override void ChangeType()
        {
            Rotate();
        }

        void Rotate()
        {
            image.Rotate(CHANGE_ROTATION);

            // Cycles UP, RIGHT, DOWN, LEFT and back, so four presses return to the start; any
            // other value is left as it is while the image still turns.
            switch(direction)
            {
                case ChaserGameControl.Direction.UP:
                    direction = ChaserGameControl.Direction.RIGHT;
                    break;
                case ChaserGameControl.Direction.RIGHT:
                    direction = ChaserGameControl.Direction.DOWN;
                    break;
                case ChaserGameControl.Direction.DOWN:
                    direction = ChaserGameControl.Direction.LEFT;
                    break;
                case ChaserGameControl.Direction.LEFT:
                    direction = ChaserGameControl.Direction.UP;
                    break;
            }
        }
    } 
}
