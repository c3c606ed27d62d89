// Stand-in for the match-3 engine under the TA game: the player's control and the goal panel it reports to.
using UnityEngine;

public class ControlAssistant : MonoBehaviour
{
    public static ControlAssistant main;
    public scGoals goGoals;

    void Awake() { main = this; }

    public void StartTutorial() { }
    public void KillTutorial() { }
}
