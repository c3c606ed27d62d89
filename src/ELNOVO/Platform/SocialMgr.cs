using System.Collections;
using System.IO;
using UnityEngine;
using ELNOVO.Global;

namespace ELNOVO.Platform
{
    /// <summary>
    /// Photo mode's picture: GetPhoto reads the screen at the end of the frame into GLOBAL.ScreenShot,
    /// saves it as a PNG and opens the share sheet with it.
    /// </summary>
    public class SocialMgr : MonoBehaviour
    {
        public static SocialMgr Inst;

        void Awake()
        {
            Inst = this;
        }

        public void GetPhoto()
        {
            StartCoroutine(CoGetPhoto());
        }

        IEnumerator CoGetPhoto()
        {
            yield return new WaitForEndOfFrame();
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            GLOBAL.ScreenShot = tex;

            string path = Path.Combine(Application.persistentDataPath, "photo.png");
            File.WriteAllBytes(path, tex.EncodeToPNG());
            new NativeShare().AddFile(path).Share();
            Analytics.Inst.onShareToNative();
        }
    }
}
