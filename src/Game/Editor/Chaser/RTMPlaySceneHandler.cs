/*
 * Exposes a serialized parent transform through a read-only property.
 */
using UnityEngine;
using DG.Tweening;
using ELNOVO.Global;

namespace Game.Editor.Chaser
{
    public class RTMPlaySceneHandler : MonoBehaviour
    {
        [SerializeField] Transform levelParent;
        public Transform LevelParent { get { return levelParent; } }
    } 
}
