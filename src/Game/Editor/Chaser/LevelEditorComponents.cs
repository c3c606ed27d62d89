/*
 * Holds the scene references the level editors read in Awake and exposes each through a read-only
 * property. TouchModeButtons must follow the CLICK_MODE order, and GamePiecePrefabs follows it
 * starting at ENEMY.
 */
using UnityEngine;


namespace Game.Editor.Chaser
{
    public class LevelEditorComponents : MonoBehaviour
    {
        [SerializeField] TouchModeButton[] touchModeButtons;
        public TouchModeButton[] TouchModeButtons { get { return touchModeButtons; } }

        [SerializeField] GameObject[] gamePiecePrefabs;
        public GameObject[] GamePiecePrefabs { get { return gamePiecePrefabs; } }

        [SerializeField] GameObject playPrefab;
        public GameObject PlayPrefab { get { return playPrefab; } }

        [SerializeField] Transform levelParent;
        public Transform LevelParent { get { return levelParent; } }

        [SerializeField] KnightsGoLevel originalLevel;
        public KnightsGoLevel OriginalLevel { get { return originalLevel; } }

        [SerializeField] GameObject levelPrefab;
        public GameObject LevelPrefab { get { return levelPrefab; } }
    } 
}
