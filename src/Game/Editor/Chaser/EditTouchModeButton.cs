namespace Game.Editor.Chaser
{
    /// <summary>
    /// The EDIT button. Picking it again cycles FREE (a touch switches a cell or line), ADD and REMOVE
    /// (holding the button paints cells and lines on or off).
    /// </summary>
    public class EditTouchModeButton : TouchModeButton
    {
        public enum MODE { FREE, ADD, REMOVE }

        MODE mode = MODE.FREE;
        public MODE Mode { get { return mode; } }

        public override void ChangeType()
        {
            mode = (MODE)(((int)mode + 1) % 3);
        }
    }
}
