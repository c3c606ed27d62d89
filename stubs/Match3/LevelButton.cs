// Stand-in for the match-3 engine under the TA game: the level prefab's holder of its profile.
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public LevelProfile profile;

    public void LoadLevel()
    {
        LevelProfile.main = profile;
    }
}
