using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// The RTM header: remaining items and the level name, as GameControl writes them.
    /// </summary>
    public class RTMObjectiveSetter : MonoBehaviour
    {
        [SerializeField] private Text tObjective;
        [SerializeField] private Text tLevel;

        public void SetObjective(string _objective)
        {
            tObjective.text = _objective;
        }

        public void SetLevel(string _level)
        {
            tLevel.text = _level;
        }
    }
}
