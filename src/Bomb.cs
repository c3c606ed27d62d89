/*
 * A bomb that sits on a Chip moves through a countdown on each turn-over event from
 * SessionAssistant. Each counted turn raises its stage by one and swaps its sprite. Reaching BOOM
 * destroys the chips in the neighbouring slots and then the bomb itself. Init sets the starting
 * stage and makes the next turn-over not count.
 */
using ELNOVO.util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class Bomb : MonoBehaviour
{
    public enum STAGE
    {
        UNLIT,
        LIT,
        BOOM,
    }

    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private SpriteRenderer bombImage;

    private bool doBlockChange = false;
    private bool haveGoneBoomBoom = false;
    private STAGE stage;

    public Chip chip { get; private set; }
    public STAGE Stage
    {
        get { return stage; }
        // The sprite array is indexed by stage, so entry 0 is UNLIT and entry 1 is LIT; BOOM
        // explodes instead of showing a sprite.
        private set
        {
            stage = value;
            if (stage == STAGE.BOOM)
            {
                GoBoomBoom();
            }
            else
            {
                bombImage.sprite = sprites[(int)Stage];
            }
        }
    }

    void Awake()
    {
        chip = GetComponent<Chip>();
    }

    void OnEnable()
    {
        SessionAssistant.main.OnTurnOver += OnTurnOver;
    }

    void OnDisable()
    {
        SessionAssistant.main.OnTurnOver -= OnTurnOver;
    }

    public void Init(STAGE _stage = STAGE.UNLIT)
    {
        Stage = _stage;
        // The first OnTurnOver after Init only clears this flag, so the turn in which the bomb was
        // set up does not count.
        doBlockChange = true;
        haveGoneBoomBoom = false;
    }

    public void GoBoomBoom()
    {
        // Visits every neighbour of the Slot that is this bomb's parent and skips missing
        // neighbours.
        foreach(KeyValuePair<Side,Slot> slot in transform.parent.GetComponent<Slot>().nearSlot)
        {
            if (slot.Value == null)
                continue;

            Chip chip = slot.Value.GetChip();
            if (chip != null)
            {
                chip.DestroyChip();
            }
        }
        Destroy(gameObject);
    }

    protected IEnumerator DestroyChipFunction() // Kill Chip
    {
        yield return null;
        GoBoomBoom();
    }

    void OnTurnOver()
    {
        if (Stage == STAGE.BOOM)
            return;

        if(doBlockChange)
        {
            doBlockChange = false;
            return;
        }
        // Example: from UNLIT, the first counted turn gives LIT and the second gives BOOM, whose
        // setter explodes the bomb.
        Stage++;
    }
}
