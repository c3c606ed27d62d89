using UnityEngine;

namespace Game.Config
{
    /// <summary>
    /// Singleton created on first access, like Game.GameSetupData. It carries the chosen level
    /// number and makes that level from "KG_Levels/Levels/" + number.
    /// </summary>
    public class ChaserGameSetupData : MonoBehaviour
    {
        private static ChaserGameSetupData _instance = null;

        private string _resourceID;

        public static ChaserGameSetupData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject();
                    go.name = "ChaserGameSetupData";
                    _instance = go.AddComponent<ChaserGameSetupData>();
                }

                return _instance;
            }
        }

        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void setResource(string _id)
        {
            _resourceID = _id;
        }

        private GameObject _resourceObject;

        /// <summary>
        /// A level made at run time (the editor's test play) is played in place of the stored one
        /// until it is destroyed.
        /// </summary>
        public void setResource(GameObject _object)
        {
            _resourceObject = _object;
        }

        /// <summary>
        /// Returns null when no level exists at the path.
        /// </summary>
        public GameObject getResource(Transform _parent)
        {
            Object resource = _resourceObject != null ? _resourceObject : Resources.Load("KG_Levels/Levels/" + _resourceID);
            if (resource != null)
            {
                return Instantiate(resource, _parent) as GameObject;
            }
            return null;
        }
    }
}
