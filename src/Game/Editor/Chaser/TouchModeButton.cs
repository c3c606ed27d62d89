/*
 * A mode button that reports its serialized CLICK_MODE through OnClickMode when ClickMode is
 * called, and shows selection by toggling a background object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Editor.Chaser
{
    public class TouchModeButton : MonoBehaviour
    {
        [SerializeField] LevelEditor.CLICK_MODE clickMode;

        [SerializeField] GameObject selectedBG;
        public bool IsSelected { get { return selectedBG.activeSelf; } set { selectedBG.SetActive(value); } }

        public Action<LevelEditor.CLICK_MODE> OnClickMode;

        public void ClickMode()
        {
            OnClickMode?.Invoke(clickMode);
        }

        /// <summary>
        /// Does nothing here; RotationTouchModeButton overrides it to rotate.
        /// </summary>
        public virtual void ChangeType()
        {
            
        }
    } 
}
