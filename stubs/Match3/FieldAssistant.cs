// Stand-in for the match-3 engine under the TA game: builds the field (slots, jelly) of the loaded level.
using UnityEngine;

public class Slot : MonoBehaviour { public bool gravity = true; }   // an IronChamber turns it off while it stands in the slot

public class Jelly : MonoBehaviour { }

public class FieldAssistant : MonoBehaviour
{
    public static FieldAssistant main;
    public static string[] chipTypes = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };

    GameObject field;

    void Awake() { main = this; }

    public void CreateField()
    {
        if (field != null) DestroyImmediate(field);
        field = new GameObject("Field");
        field.transform.SetParent(transform);
        for (int i = 0; i < LevelProfile.main.slotCount; i++)
        {
            var slot = new GameObject("slot_" + i);
            slot.transform.SetParent(field.transform);
            slot.AddComponent<Slot>();
            if (i < LevelProfile.main.jellyCount) slot.AddComponent<Jelly>();
        }
    }
}
