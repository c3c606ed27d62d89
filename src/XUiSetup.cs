using UnityEngine;

/// <summary>
/// Keeps this object active only on a 1125×2436 screen when bX is set, and only on any other screen
/// size when it is not. The check runs once, in Awake.
/// </summary>
public class XUiSetup : MonoBehaviour {
    public bool bX;

    void Awake() {
        if (bX) {
            if (Screen.width != 1125 || Screen.height != 2436) gameObject.SetActive(false);
        } else {
            if (Screen.width == 1125 && Screen.height == 2436) gameObject.SetActive(false);
        }
    }
}
