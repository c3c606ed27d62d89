/*
 * Shows a level of the RTM game type. LoadLevel clears any shown level, waits half a second, then
 * builds the play prefab for the chosen level under the level parent. If further calls arrive
 * during the wait, only the newest one builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using ELNOVO.Global;

namespace Game.Editor.Chaser
{ 
    public class RTMLevelEditor : MonoBehaviour
    {
        public static RTMLevelEditor Inst = null;

        private const string LOAD_PATH = "RTM_MAP/r";

        public int Level;

        RTMPlaySceneHandler levelObject;

        LevelButton levelData;

        LevelEditorComponents components;

        int loadCount;

        void Awake()
        {
            components = GetComponent<LevelEditorComponents>();
            Init();
        }

        void Init()
        {
            Inst = this;

            GLOBAL.gameType = DEFINE.GAMETYPE.RTM;
        }

        IEnumerator<float> CoLoadLevel()
        {
            if(levelObject != null)
            {
                Destroy(levelObject.gameObject);
                levelObject = null;
            }

            // The counter tags this request, so a later call makes the check below stop this one.
            int load = ++loadCount;
            yield return Timing.WaitForSeconds(0.5f);

            // A LoadLevel called during the wait builds the level in place of this one.
            if (load != loadCount) yield break;

            // Level 1 selects index 0.
            GLOBAL.iSelectLevel = Level -1;

            GameSetupData.Instance.setResource(GLOBAL.iSelectLevel.ToString());

            levelObject = Instantiate(components.PlayPrefab, transform.position, Quaternion.identity, components.LevelParent).GetComponent<RTMPlaySceneHandler>();
            levelObject.gameObject.name = Level.ToString();
        }

        public void LoadLevel()
        {
            Timing.RunCoroutine(CoLoadLevel());
        }
    } 
}
