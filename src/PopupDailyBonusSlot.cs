using UnityEngine;

public class PopupDailyBonusSlot : MonoBehaviour
{
    //Private fields are private for reason.
    //We only need to access this object's properties, not fields.
    [SerializeField]
    private GameObject[] stateObjects;
    private STATE state = STATE.NONE;

    public STATE State
    {
        get
        {
            return state;
        }
        set
        {
            // stateObjects is indexed by the enum value, with PAST, PRESENT and FUTURE at 0 to 2.
            // Assigning NONE is out of range. The previous state's object is switched off.
            if (state != STATE.NONE)
            {
                stateObjects[(int)state].SetActive(false);
            }
            state = value;
            stateObjects[(int)state].SetActive(true);
            Debug.Log("Setting " + value);
        }
    }

    public enum STATE
    {
        NONE = -1,
        PAST,
        PRESENT,
        FUTURE
    }
}
