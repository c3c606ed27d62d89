/*
 * A chip whose colour changes each turn to a random colour that differs from its current one. Each
 * change writes the colour index into chip.id and sets both block sprites. Init either sets a
 * given colour or picks a random one, then makes the next turn-over be ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlassBoxChip : SimpleChip
{
    [SerializeField]
    private SpriteRenderer blockImage;
    [SerializeField]
    private SpriteRenderer blockPressedImage;
    [SerializeField]
    private Sprite[] blockSprites;
    [SerializeField]
    private Sprite[] blockPressedSprites;

    private bool doBlockChange;
    private List<int> possibleColorIndexes = new List<int>();

    protected override void Awake()
    {
        base.Awake();
        // The candidate colours are the indexes 0 to chipCount-1 from the current level profile.
        int chipCount = LevelProfile.main.chipCount;
        for (int i = 0; i < chipCount; i++)
        {
            possibleColorIndexes.Add(i);
        }
    }

    void OnEnable()
    {
        SessionAssistant.main.OnTurnOver += OnTurnOver;
    }

    void OnDisable()
    {
        SessionAssistant.main.OnTurnOver -= OnTurnOver;
    }

    public void Init(int index = -1)
    {
        if (index == -1)
        {
            // With no index given, it reuses the turn-over path, so the random colour differs from
            // the current chip.id.
            OnTurnOver();
        }
        else
        {
            ChangeColor(index);
        }
        doBlockChange = true;
    }
    
    public void OnTurnOver()
    {
        if(doBlockChange)
        {
            doBlockChange = false;
            return;
        }
        // Removing the current id from a copy keeps the full list intact and forces a new colour.
        // For example, with chipCount 4 and id 2, the pick is made from 0, 1 and 3.
        List<int> copy = new List<int>(possibleColorIndexes);
        copy.Remove(chip.id);
        ChangeColor(copy[Random.Range(0, copy.Count)]);
    }

    private void ChangeColor(int index)
    {
        // The same index selects chip.id and the entries of both sprite arrays.
        chip.id = index;
        blockImage.sprite = blockSprites[index];
        blockPressedImage.sprite = blockPressedSprites[index];
    }
}
