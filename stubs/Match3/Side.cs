// Stand-in for the match-3 engine under the TA game: the sides of a hex cell.
public enum Side
{
    Null, Top, Bottom, Right, Left, TopLeft, TopRight, BottomRight, BottomLeft
}
