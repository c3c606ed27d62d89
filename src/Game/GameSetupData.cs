/*
 * Holds the id of the level to load across scenes and turns it into an instantiated level prefab.
 * Instance creates the holder on first use, setResource stores the id, and getResource builds a
 * Resources path from it and instantiates that asset.
 */
using ELNOVO.util;
using UnityEngine;

namespace Game
{
    public class GameSetupData : MonoBehaviour
    {
        private static GameSetupData _instance = null;

        private string _resourceID;

        public static GameSetupData Instance
        {
            get
            {
                // Created on demand, so the first reader of Instance makes the holder if none
                // exists.
                if (_instance == null)
                {
                    var go = new GameObject();
                    go.name = "GameSetupData";
                    _instance = go.AddComponent<GameSetupData>();
                }

                return _instance;
            }

            private set { }
        }

        void Start()
        {
            // Keeps the holder, and with it the stored id, across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        public void setResource(string _id)
        {
            _resourceID = _id;
        }

        public GameObject getResource(Transform _2dParent, Transform _uiParent)
        {
            Debug.Log("getResource");

            string _path = string.Empty;
    #region Banana Save
            // The id must be a numeric string set by setResource first; int.Parse throws on null
            // or non-numeric text.
            _path = "RTM_MAP/r" + Utils.formatNumber5(int.Parse(_resourceID));
    #endregion Banana Save

            Debug.Log("getResource :" + _path);

            Object resource = Resources.Load(_path);
            if (resource != null)
            {
                // The level is placed under the 2D parent; null is returned when no asset exists
                // at the path.
                var go = Instantiate(resource, _2dParent) as GameObject;
                return go;
            }

            return null;
        }
    }
}
