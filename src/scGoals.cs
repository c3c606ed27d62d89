/*
 * Shows up to four level goals in the objective panel and tracks progress toward them. reset hides
 * all four slots, destroys spawned goal icons and replaces the per-slot lists and the global
 * iInGameGoals dictionary. init then builds one slot per colour target and one more for a field
 * target, capped at four. It places the slots, spawns icon prefabs and records the starting
 * progress under each goal type in iInGameGoals. CheckGoals recomputes progress for each slot,
 * refreshes the text and the global dictionary, and on first completion shows a check mark with a
 * sound and scale animation. init depends on reset having run first, and CheckGoals depends on the
 * lists init builds.
 */
using ELNOVO.util;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class scGoals : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Awake, reset and init index this array, _gCheck and _gText from 0 to 3, so each needs at
    /// least four entries.
    /// </summary>
    public GameObject[] _gGoals;

    public int vColorCount;
    public int vGoalCount;
    /// <summary>
    /// Slot 0 is placed at the entry for the goal count minus one; later slots take only their y
    /// and z from their own index.
    /// </summary>
    public Vector3[] vStartPosition;
    /// <summary>
    /// Horizontal gap between slots, chosen by goal count minus one.
    /// </summary>
    public float[] vSpace;

    /// <summary>
    /// Colour indices that have a nonzero target, in ascending order. Slot i shows a colour goal
    /// while i is below this list's count.
    /// </summary>
    public List<int> vColorID;
    /// <summary>
    /// Goal type for each slot; it is also the slot's key in the global iInGameGoals dictionary.
    /// </summary>
    public List<string> strGoalType;
    /// <summary>
    /// Stops the completion sound and check animation from repeating after a slot first clears.
    /// </summary>
    public List<bool> IsClear;
    public GameObject[] _gCheck;
    public GoalBlockHandler[] _gImage;
    public Text[] _gText;

    public int JellyTotalCount;
    public int LightTotalCount;
    #endregion


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        reset();
    }

    void Awake()
    {
        for (int i = 0; i < 4; ++i)
        {
            _gGoals[i].SetActive(false);
            _gCheck[i].SetActive(false);
            _gText[i].gameObject.SetActive(false);
        }
        // Replaces any array set in the inspector, so every icon here is one that init spawned.
        _gImage = new GoalBlockHandler[4];

        vColorID = new List<int>();
        strGoalType = new List<string>();
        IsClear = new List<bool>();

        TA.Global.scGlobal.iInGameGoals = new Dictionary<string, int>();
    }

    public void reset()
    {
        vGoalCount = 0;

        for (int i = 0; i < 4; ++i)
        {
            _gGoals[i].SetActive(false);
            _gCheck[i].SetActive(false);
            _gText[i].gameObject.SetActive(false);
        }

        if (_gImage != null)
        {
            for (int i = 0; i < _gImage.Length; ++i)
            {
                if (_gImage[i] != null)
                    Destroy(_gImage[i].gameObject);
            }
        }
        _gImage = new GoalBlockHandler[4];

        if (vColorID != null)
            vColorID.Clear();
        vColorID = new List<int>();

        if (strGoalType != null)
            strGoalType.Clear();
        strGoalType = new List<string>();

        if (IsClear != null)
            IsClear.Clear();
        IsClear = new List<bool>();
        // With these zeros, the first CheckGoals call that finds progress in a slot plays that
        // slot's icon effect.
        lastCounts = new int[4];

        // init uses Add on this dictionary, so running init twice without this reset would throw
        // on the repeated key.
        if (TA.Global.scGlobal.iInGameGoals != null)
            TA.Global.scGlobal.iInGameGoals.Clear();
        TA.Global.scGlobal.iInGameGoals = new Dictionary<string, int>();
    }

    public void init()
    {
        vColorCount = LevelProfile.main.targetColorCount;

        if (LevelProfile.main.target == FieldTarget.Jelly)
        {
            JellyTotalCount = FindObjectsOfType<Jelly>().Length;
        }

        if (LevelProfile.main.target == FieldTarget.Light)
        {
            LightTotalCount = FindObjectsOfType<Slot>().Length;
        }

        // Example: counts of 5, 0 and 3 for colours 0 to 2 give vColorID {0, 2}, and a Jelly
        // target then makes vGoalCount 3.
        for (int i = 0; i < vColorCount; ++i)
        {
            if (LevelProfile.main.countOfEachTargetCount[i] > 0)
            {
                vGoalCount++;
                vColorID.Add(i);
            }
        }

        Debug.Log("LevelProfile.main.target 0 : " + LevelProfile.main.target);
        if (LevelProfile.main.target != FieldTarget.None)
        {
            vGoalCount++;
        }

        // With four colour targets plus a field target, the count of 5 is capped to 4. All four
        // slots then fall below vColorID.Count, so the field target gets no slot.
        if (vGoalCount > 4) vGoalCount = 4;

        Debug.Log(" vGoalCount " + vGoalCount + "  vSpace[vGoalCount-1] = " + vSpace[vGoalCount - 1]);
     

        for (int i = 0; i < vGoalCount; ++i)
        {
            int iChipCount = 0;
            _gGoals[i].SetActive(true);
            _gText[i].gameObject.SetActive(true);
            IsClear.Add(false);

            Debug.Log("LevelProfile.main.target 1 : " + LevelProfile.main.target);
            if (i == 0)
            {
                // Example with 3 goals: slot 0 sits at vStartPosition[2], and slot 1's x is slot
                // 0's x plus vSpace[2].
                _gGoals[i].transform.localPosition = vStartPosition[vGoalCount - 1];
            }
            else
            {
                _gGoals[i].transform.localPosition = new Vector3(_gGoals[i - 1].transform.localPosition.x + vSpace[vGoalCount - 1], vStartPosition[i].y, vStartPosition[i].z);
            }


            if (i < vColorID.Count)// 각각 블럭 파괴
            {
                _gImage[i] = Utils.LoadPrefabTA("ingame/goals/block_" + FieldAssistant.chipTypes[vColorID[i]]).GetComponent<GoalBlockHandler>();
                _gImage[i].transform.parent = _gGoals[i].transform;
                _gImage[i].transform.localPosition = Vector2.zero;
                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                _gImage[i].gameObject.name = "goals_" + FieldAssistant.chipTypes[vColorID[i]];

                // Progress is the level target minus what the session still needs; a target of 10
                // with 4 remaining shows 6 / 10.
                iChipCount = LevelProfile.main.countOfEachTargetCount[vColorID[i]] - SessionAssistant.main.countOfEachTargetCount[vColorID[i]];
                _gText[i].text = (iChipCount).ToString() + " / " + LevelProfile.main.countOfEachTargetCount[vColorID[i]].ToString();
                strGoalType.Add(FieldAssistant.chipTypes[vColorID[i]]);
            }
            else if (LevelProfile.main.target == FieldTarget.Jelly)
            {
                _gImage[i] = Utils.LoadPrefabTA("ingame/goals/tile_pollution").GetComponent<GoalBlockHandler>();
                _gImage[i].transform.parent = _gGoals[i].transform;
                _gImage[i].transform.localPosition = Vector2.zero;
                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                _gImage[i].gameObject.name = "goals_pollution";

                // Progress is the stored jelly total minus the Jelly objects still in the scene.
                iChipCount = ControlAssistant.main.goGoals.JellyTotalCount - FindObjectsOfType<Jelly>().Length;
                _gText[i].text = (iChipCount).ToString() + " / " + ControlAssistant.main.goGoals.JellyTotalCount.ToString();
                strGoalType.Add("Jelly");
            }
            else if (LevelProfile.main.target == FieldTarget.SugarDrop)
            {
                _gImage[i] = Utils.LoadPrefabTA("ingame/goals/block_bringDown").GetComponent<GoalBlockHandler>();
                _gImage[i].transform.parent = _gGoals[i].transform;
                _gImage[i].transform.localPosition = new Vector2(0f, -8f);
                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                _gImage[i].gameObject.name = "goals_bringDown";

                iChipCount = LevelProfile.main.targetSugarDropsCount - SessionAssistant.main.targetSugarDropsCount;
                _gText[i].text = (iChipCount).ToString() + " / " + LevelProfile.main.targetSugarDropsCount.ToString();
                strGoalType.Add("SugarDrop");
            }
            else if (LevelProfile.main.target == FieldTarget.Light)
            {
                _gImage[i] = Utils.LoadPrefabTA("ingame/goals/tile_light").GetComponent<GoalBlockHandler>();
                _gImage[i].transform.parent = _gGoals[i].transform;
                _gImage[i].transform.localPosition = new Vector2(0f, 4f);
                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                _gImage[i].gameObject.name = "goals_light";

                // Shows the number of scLight objects currently present against the Slot count
                // taken at init.
                iChipCount = FindObjectsOfType<scLight>().Length;
                _gText[i].text = (iChipCount).ToString() + " / " + LightTotalCount.ToString();
                strGoalType.Add("Light");
            }

            // Records the starting progress under the type this slot just added.
            TA.Global.scGlobal.iInGameGoals.Add(strGoalType[strGoalType.Count - 1], iChipCount);
        }
    }

    int[] lastCounts = new int[4];
    
    /// <summary>
    /// Uses the same progress formulas as init. A jelly level with no Jelly objects at init reads 0
    /// / 0 and counts as cleared on the first check.
    /// </summary>
    public void CheckGoals()
    {
        for (int i = 0; i < vGoalCount; ++i)
        {
            int count = 0;
            int totalCount = 0;

            if (i < vColorID.Count)
            {
                count = LevelProfile.main.countOfEachTargetCount[vColorID[i]] - SessionAssistant.main.countOfEachTargetCount[vColorID[i]];
                totalCount = LevelProfile.main.countOfEachTargetCount[vColorID[i]];
            }
            else if (LevelProfile.main.target == FieldTarget.Jelly)
            {
                count = JellyTotalCount - FindObjectsOfType<Jelly>().Length;
                totalCount = JellyTotalCount;
            }
            else if (LevelProfile.main.target == FieldTarget.SugarDrop)
            {
                count = LevelProfile.main.targetSugarDropsCount - SessionAssistant.main.targetSugarDropsCount;
                totalCount = LevelProfile.main.targetSugarDropsCount;
            }
            else if (LevelProfile.main.target == FieldTarget.Light)
            {
                count = FindObjectsOfType<scLight>().Length;
                totalCount = LightTotalCount;
            }

            // check clear count
            TA.Global.scGlobal.iInGameGoals[strGoalType[i]] = count;

            // check text
            if (_gText[i].gameObject.activeSelf)
            {
                _gText[i].text = (count).ToString() + " / " + (totalCount).ToString();
                // The effect plays only when progress rises since the last check. Once a slot
                // clears, its text is hidden, so its text and effect stop updating.
                if (lastCounts[i] < count)
                {
                    _gImage[i].ShowEffect();
                }
                lastCounts[i] = count;
            }

            // goal clear!!
            if (count >= totalCount)
            {
                _gText[i].gameObject.SetActive(false);
                _gCheck[i].SetActive(true);

                // Only the first clear of a slot plays the sound and animation.
                if (!IsClear[i])
                {
                    ELNOVO.Manager.SoundMgr.Inst.PlaySFX("34_Block_Collect_Complete");
                    CheckEffect(_gCheck[i]);
                }

                IsClear[i] = true;
            }
        }
    }

    /// <summary>
    /// Pops the object from zero to 1.2 scale in 0.2 seconds, then settles it at 0.6 over another
    /// 0.2 seconds.
    /// </summary>
    public void CheckEffect(GameObject _obj)
    {
        _obj.transform.localScale = new Vector3(0f, 0f, 0f);
        DOTween.Sequence()
               .Append(_obj.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.2f))
               .Append(_obj.transform.DOScale(new Vector3(0.6f, 0.6f, 1f), 0.2f));
    }
}
