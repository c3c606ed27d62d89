/*
 * A block that sits in a slot, switches off that slot's gravity and shows a sprite chosen by
 * index. The same index also sets the side it mirrors toward. A neighbouring slot can crush it,
 * which destroys the object, and disabling it restores the slot's gravity.
 */
using ELNOVO.util;
using UnityEngine;

public class IronChamber : BlockInterface
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite[] sprites;

    public Side MirrorSide
    {
        get;
        private set;
    }

    public override void BlockCrush()
    {
		Destroy(gameObject);
    }

    public override bool CanBeCrushedByNearSlot()
    {
        return true;
    }

    public void Init(int index)
    {
        // Gravity stays off only while this block is enabled; OnDisable turns it back on.
        slot.gravity = false;
        spriteRenderer.sprite = sprites[index];
        // Indexes 0 to 5 map to sides in turn, for example 2 gives TopLeft. Any other index leaves
        // MirrorSide unchanged.
        switch (index)
        {
            case 0:
                MirrorSide = Side.Bottom;
                break;
            case 1:
                MirrorSide = Side.BottomLeft;
                break;
            case 2:
                MirrorSide = Side.TopLeft;
                break;
            case 3:
                MirrorSide = Side.Top;
                break;
            case 4:
                MirrorSide = Side.TopRight;
                break;
            case 5:
                MirrorSide = Side.BottomRight;
                break;
            default:
                break;
        }
    }

    void OnDisable()
    {
        slot.gravity = true;
    }
}
