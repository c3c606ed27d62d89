/*
 * Declares a MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using ELNOVO.Global;
using ELNOVO.Manager;
using Common.Eff;

using DG.Tweening;

namespace Common.NewLobby
{
    public class scFurnitureTouchEvt : MonoBehaviour
    {   
    }
}
