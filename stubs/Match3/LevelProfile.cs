// Stand-in for the match-3 engine under the TA game: one level's settings, read from the level prefab.
using System;

public enum FieldTarget { None, Jelly, SugarDrop, Light }

public enum Limitation { Moves }

[Serializable]
public class LevelProfile
{
    public static LevelProfile main;

    public FieldTarget target = FieldTarget.None;
    public Limitation limitation = Limitation.Moves;
    public int moveCount = 20;
    public int targetColorCount;
    public int[] countOfEachTargetCount = new int[0];   // per colour: how many to collect
    public int targetSugarDropsCount;
    public int slotCount;                               // slots of the field
    public int jellyCount;                              // slots that start under jelly
}
