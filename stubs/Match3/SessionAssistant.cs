// Stand-in for the match-3 engine under the TA game: one level's session (targets left, moves left, its end).
using System;
using UnityEngine;

public class SessionAssistant : MonoBehaviour
{
    public static SessionAssistant main;

    public bool isEnd = true;
    public int iMoveCount;                   // moves left
    public int[] countOfEachTargetCount;     // per colour: how many are still to collect
    public int targetSugarDropsCount;        // sugar drops still to bring down

    void Awake() { main = this; }

    public void StartSession(FieldTarget target, Limitation limitation)
    {
        isEnd = false;
        iMoveCount = LevelProfile.main.moveCount;
        countOfEachTargetCount = (int[])LevelProfile.main.countOfEachTargetCount.Clone();
        targetSugarDropsCount = LevelProfile.main.targetSugarDropsCount;
    }

    public void DisableClearEffect() { }

    /// <summary>
    /// One move: a match of count chips of a colour (a chipTypes name), or count field targets
    /// cleared ("Jelly", "SugarDrop", "Light"). Ends the session when the goals are met or the
    /// moves are gone. A count below 1 or another type is no match: nothing changes, no move is spent.
    /// </summary>
    public void Match(string type, int count)
    {
        if (isEnd || count < 1) return;
        int id = Array.IndexOf(FieldAssistant.chipTypes, type);
        if (id >= 0 && id < countOfEachTargetCount.Length)
            countOfEachTargetCount[id] = Mathf.Max(0, countOfEachTargetCount[id] - count);
        else if (type == "SugarDrop")
            targetSugarDropsCount = Mathf.Max(0, targetSugarDropsCount - count);
        else if (type == "Jelly")
        {
            foreach (var jelly in FindObjectsOfType<Jelly>())
                if (count-- > 0) DestroyImmediate(jelly);
        }
        else if (type == "Light")
        {
            foreach (var slot in FindObjectsOfType<Slot>())
                if (slot.GetComponent<scLight>() == null && count-- > 0) slot.gameObject.AddComponent<scLight>();
        }
        else if (id < 0) return;
        iMoveCount--;

        var goals = ControlAssistant.main.goGoals;
        goals.CheckGoals();
        if (!goals.IsClear.Contains(false)) End(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL_CLEAR);
        else if (iMoveCount <= 0) End(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL_FAIL);
    }

    void End(ELNOVO.Global.DEFINE.POPUP popup)
    {
        isEnd = true;
        TA.Global.scGlobal.bGameEnd = true;
        Common.Popup.PopupMgr.Inst.ShowPopup(popup, false);
    }
}
