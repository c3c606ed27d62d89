using UnityEngine;

namespace Lobby.UI
{
    /// <summary>
    /// On/off button of the old lobby: shows onObject or offObject for its state.
    /// </summary>
    public class ToggleButton : MonoBehaviour
    {
        public GameObject onObject;
        public GameObject offObject;

        public void SetVisible(bool _bShow)
        {
            gameObject.SetActive(_bShow);
        }

        public void changeTo(bool _bOn)
        {
            onObject.SetActive(_bOn);
            offObject.SetActive(!_bOn);
        }
    }
}
