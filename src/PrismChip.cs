/*
 * A chip that, when destroyed, first adds to the score. It then clears every chip along three
 * straight lines from its slot, chosen by which way it faces. If its colour is a goal colour, it
 * moves into that goal; otherwise it shrinks away. Afterwards it runs the session end check if
 * nothing is matching, and then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using ELNOVO.util;
using UnityEngine;
using DG.Tweening;

public class PrismChip : SimpleChip
{
    [SerializeField]
    private bool isUpFacing;
    
    public PrismChip()
    {

    }

    public bool IsUpFacing
    {
        get { return isUpFacing; }
    }


    /// <summary>
    /// The matching flag stays true for 0.1 seconds before the prism fires.
    /// </summary>
    protected override IEnumerator DestroyChipFunction() // Kill Chip
    {
        matching = true;
        bool bGoalChip = false;
        int iGoalChipID = - 1;

        // Adds 100 for each goal entry that equals chip.id, so duplicate entries score again. The
        // last matching entry decides which goal the chip flies to.
        for (int i = 0; i < ControlAssistant.main.goGoals.vColorID.Count; i++)
        {
            if (chip.id == ControlAssistant.main.goGoals.vColorID[i])
            {
                SessionAssistant.main.setScore(100);
                bGoalChip = true;
                iGoalChipID = i;
            }
        }

        if (!bGoalChip)
        {
            SessionAssistant.main.setScore(50);
        }

        yield return new WaitForSeconds(0.1f);
        matching = false;

        // Runs before ParentRemove because KillChipsInTrajectory finds the starting slot through
        // transform.parent.
        KillChipsInTrajectory();
        chip.ParentRemove();
        Vector3 impuls = new Vector3(Random.Range(-3.0f, 3.0f), Random.Range(1.0f, 5.0f), 0f);
        impuls += chip.impulse;
        chip.impulse = Vector3.zero;
        if (bGoalChip)
        {
            // Reparenting under the goal object and tweening the local position to zero moves the
            // chip onto that goal over 0.2 seconds.
            gameObject.transform.parent = ControlAssistant.main.goGoals._gGoals[iGoalChipID].transform;

            for (int i = 0; i < gameObject.GetComponentsInChildren<SpriteRenderer>().Length; i++)
            {
                // Child renderers named "up" get sorting order 115 during the flight to the goal.
                if (gameObject.GetComponentsInChildren<SpriteRenderer>()[i].name == "up")
                {
                    gameObject.GetComponentsInChildren<SpriteRenderer>()[i].sortingOrder = 115;
                }
            }

            gameObject.transform.DOLocalMove(Vector3.zero, 0.2f);
            yield return new WaitForSeconds(0.2f);

            ControlAssistant.main.goGoals.CheckGoals();
        }
        else
        {
            // A chip that is not a goal colour scales down to zero over 0.2 seconds instead.
            DG.Tweening.Sequence DieChip = DOTween.Sequence().SetEase(Ease.OutBounce);
            DieChip.Append(gameObject.transform.DOScale(new Vector3(0f, 0f, 1f), 0.2f));
            yield return new WaitForSeconds(0.2f);
        }

        // The end-of-play check runs only when the session reports no matching in progress.
        if (SessionAssistant.main.matching == 0)
        {
            SessionAssistant.main.isEndPlay();
        }
        Destroy(gameObject);
        bGoalChip = false;
    }

    private void KillChipsInTrajectory()
    {
        List<Chip> chipList = new List<Chip>();
        Side[] sides = GetSides();
        Slot parent = transform.parent.GetComponent<Slot>();

        for (int i = 0; i < sides.Length; i++)
        {
            Slot slot = parent;
            // Each ray follows nearSlot in one direction until a neighbour is missing. It destroys
            // every chip on the way, and empty slots do not stop it.
            while (true)
            {
                if (slot.nearSlot[sides[i]] != null)
                {
                    slot = slot.nearSlot[sides[i]];
                    Chip chip = slot.GetChip();
                    if (chip != null)
                    {
                        chip.DestroyChip();
                    }
                }
                else
                    break;
            }
        }
    }

    private Side[] GetSides()
    {
        // Each side in the down-facing set is the opposite of one in the up-facing set: Top and
        // Bottom, BottomRight and TopLeft, BottomLeft and TopRight.
        if (IsUpFacing)
        {
            return new Side[] { Side.Top, Side.BottomRight, Side.BottomLeft };
        }
        else
        {
            return new Side[] { Side.TopRight, Side.Bottom, Side.TopLeft };
        }
    }
}
