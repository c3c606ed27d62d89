namespace Chaser
{
    /// <summary>
    /// A grid position, column x from the left and row y from the top.
    /// </summary>
    public class ChaserCell
    {
        public int x;
        public int y;
    }
}
