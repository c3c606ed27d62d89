/*
 * Writes header texts: each setter puts its string, unchanged, into one Text field (tMoveCnt,
 * t3Star, tLevel or tObjective), and the caller does any formatting.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Chaser
{
    public class KGObjectiveSetter : MonoBehaviour
    {
        public Text tMoveCnt, t3Star, tLevel, tObjective;

        public void SetMoveCountText(string _text)
        {
            tMoveCnt.text = _text;
        }

        public void SetT3StarText(string _text)
        {
            t3Star.text = _text;
        }

        public void SetLevelText(string _text)
        {
            tLevel.text = _text;
        }

        public void SetObjectiveText(string _text)
        {
            tObjective.text = _text;
        }
    }
}
