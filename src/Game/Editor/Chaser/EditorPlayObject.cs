using System;
using UnityEngine;

namespace Game.Editor.Chaser
{
    /// <summary>
    /// The test play: its ChaserGameControl plays the level when it is made. The edit button calls
    /// back with true to return to editing.
    /// </summary>
    public class EditorPlayObject : MonoBehaviour
    {
        Action<bool> callback;

        public void SetCallback(Action<bool> _callback)
        {
            callback = _callback;
        }

        public void TouchEdit()
        {
            callback(true);
        }
    }
}
