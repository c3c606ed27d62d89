/*
 * Holds a level's grid of cells and connecting lines, used first for editing and then for play.
 * While editing, the grid's child hierarchy is read by name: cells sit under a Default…Cells
 * group, and lines sit under Default groups ending _H, _V or _D. Cells and lines are switched on
 * or off from such name lists, and touches on cells are forwarded to a callback. SetLevel then
 * turns the grid into play data. Each line that is on becomes a two-way neighbor link between its
 * cells, the editor components are stripped, the GameObjects of off cells and off lines are
 * destroyed, and the callback runs one frame later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using Game.Chaser;
using Data;

namespace Game.Editor.Chaser
{
    /**
     * 이 스크립트는 에디터 전용으로 제작됨.
     * 레벨 데이터는 Editor 스크립트 삭제 후 반영되도록 함.
     */
    public class KnightsGoLevel : MonoBehaviour
    {
        #region 에디터 정보

        /// <summary>
        /// The editor-side setters and the SetLevel bake read only these arrays, while GetCellNames
        /// and GetLineNames read only the child hierarchy.
        /// </summary>
        [SerializeField] private EditorChaserCellData[] editorCellDatas;
        [SerializeField] private EditorLineData[] editorLineDatas;

        public float GetCellZPos()
        {
            // Takes the depth of the first cell, so the array must not be empty; callers use it as
            // the z of the whole grid.
            return editorCellDatas[0].transform.position.z;
        }

        public void SetLevel(System.Action callback)
        {
            // Runs as a MEC coroutine so the callback can wait a frame for the queued destroys.
            Timing.RunCoroutine(CoSetLevel(callback));
        }

        public List<string> GetCellNames()
        {
            List<string> result = new List<string>();

            // Only direct children are checked, and only their own children are collected; for
            // example a child "DefaultCells" with children "C0" and "C1" adds "C0" and "C1".
            foreach (Transform child in transform)
            {
                if (child.gameObject.name.StartsWith("Default") &&
                    child.gameObject.name.EndsWith("Cells"))
                {
                    for (int i = 0; i < child.childCount; i++)
                    {
                        result.Add(child.GetChild(i).gameObject.name);
                    }
                }
            }

            return result;
        }

        public EditorChaserCellData GetClosestCell(Vector2 pos)
        {
            EditorChaserCellData closestCell = default;
            float closestDistance = float.MaxValue;
            float cellDistance = float.MaxValue;

            for (int i = 0; i < editorCellDatas.Length; i++)
            {
                // Both points convert to Vector2, so z is ignored; the strict less-than keeps the
                // earlier cell on a tie, and the result stays null for an empty array.
                cellDistance = Vector2.Distance(pos, editorCellDatas[i].transform.position);

                if (cellDistance < closestDistance)
                {
                    closestCell = editorCellDatas[i];
                    closestDistance = cellDistance;
                }
            }

            return closestCell;
        }

        public Dictionary<string, List<string>> GetLineNames()
        {
            // All three keys are always present, even with no lines, which SetLineOn relies on
            // when it indexes them.
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>
            {
                { "_H", new List<string>() },
                { "_V", new List<string>() },
                { "_D", new List<string>() }
            };

            foreach (Transform child in transform)
            {
                // A Default group ending in Cells matches none of the suffixes and is skipped; for
                // example children "L0" and "L1" of "Default_V" go to the "_V" list.
                if (child.gameObject.name.StartsWith("Default"))
                {
                    if (child.name.EndsWith("_H"))
                    {
                        for (int i = 0; i < child.childCount; i++)
                        {
                            result["_H"].Add(child.GetChild(i).gameObject.name);
                        }
                    }
                    else if (child.name.EndsWith("_V"))
                    {
                        for (int i = 0; i < child.childCount; i++)
                        {
                            result["_V"].Add(child.GetChild(i).gameObject.name);
                        }
                    }
                    else if (child.name.EndsWith("_D"))
                    {
                        for (int i = 0; i < child.childCount; i++)
                        {
                            result["_D"].Add(child.GetChild(i).gameObject.name);
                        }
                    }
                }
            }

            return result;
        }

        public void GetChildren()
        {

        }

        public void SetCellOn(List<string> names)
        {
            // Every cell is assigned, so a cell whose exact name is absent from the list is turned
            // off.
            for (int i = 0; i < editorCellDatas.Length; i++)
            {
                editorCellDatas[i].IsOn = names.Contains(editorCellDatas[i].gameObject.name);
            }
        }

        public void SetLineOn(Dictionary<string, List<string>> names)
        {
            for (int i = 0; i < editorLineDatas.Length; i++)
            {
                // The bucket is chosen by the suffix of the line's parent name; a line whose
                // parent ends in none of them keeps its current state.
                if (editorLineDatas[i].transform.parent.name.EndsWith("_H"))
                {
                    editorLineDatas[i].IsOn = names["_H"].Contains(editorLineDatas[i].gameObject.name);
                }
                else if (editorLineDatas[i].transform.parent.name.EndsWith("_V"))
                {
                    editorLineDatas[i].IsOn = names["_V"].Contains(editorLineDatas[i].gameObject.name);
                }
                else if (editorLineDatas[i].transform.parent.name.EndsWith("_D"))
                {
                    editorLineDatas[i].IsOn = names["_D"].Contains(editorLineDatas[i].gameObject.name);
                }
            }
        }

        public void SetCallbacks(Action<EditorChaserCellData> callback)
        {
            for (int i = 0; i < editorCellDatas.Length; i++)
            {
                // Adds to the event, so each call subscribes the callback once more.
                editorCellDatas[i].OnTouchCell += callback;
            }
        }

        #endregion

        #region 게임 설정

        private Dictionary<ChaserCellData, List<ChaserCellData>> cellNeighborDictionary;

        IEnumerator<float> CoSetLevel(Action callback)
        {
            List<GameObject> unusedObjects = new List<GameObject>();

            // Both steps read IsOn from components they also destroy; this works because
            // Object.Destroy only takes effect after the current update.
            unusedObjects.AddRange(SetNeighbors());

            unusedObjects.AddRange(RemoveEditorScriptFromCells());

            // Removes from the front until empty, destroying the off lines first and then the off
            // cells.
            while (unusedObjects.Count > 0)
            {
                GameObject unusedObject = unusedObjects[0];

                Destroy(unusedObject);

                unusedObjects.Remove(unusedObject);
            }

            // Waiting one frame lets the queued destroys complete, so the callback sees the grid
            // without editor components or off objects.
            yield return Timing.WaitForOneFrame;

            callback.Invoke();
        }

        List<GameObject> SetNeighbors()
        {
            List<GameObject> unusedLines = new List<GameObject>();

            cellNeighborDictionary = new Dictionary<ChaserCellData, List<ChaserCellData>>();

            // Each on line links its two cells both ways without duplicates; for example on lines
            // A–B and B–C give A:[B], B:[A,C], C:[B]. A cell on no on line gets no entry, so its
            // neighbors array is left as it was.
            for (int i = 0; i < editorLineDatas.Length; i++)
            {
                if (editorLineDatas[i].IsOn)
                {
                    if (cellNeighborDictionary.ContainsKey(editorLineDatas[i].AdjoinedCells[0]))
                    {
                        if (!cellNeighborDictionary[editorLineDatas[i].AdjoinedCells[0]].Contains(editorLineDatas[i].AdjoinedCells[1]))
                        {
                            cellNeighborDictionary[editorLineDatas[i].AdjoinedCells[0]].Add(editorLineDatas[i].AdjoinedCells[1]);
                        }
                    }
                    else
                    {
                        cellNeighborDictionary.Add(editorLineDatas[i].AdjoinedCells[0], new List<ChaserCellData>() { editorLineDatas[i].AdjoinedCells[1] });
                    }

                    if (cellNeighborDictionary.ContainsKey(editorLineDatas[i].AdjoinedCells[1]))
                    {
                        if (!cellNeighborDictionary[editorLineDatas[i].AdjoinedCells[1]].Contains(editorLineDatas[i].AdjoinedCells[0]))
                        {
                            cellNeighborDictionary[editorLineDatas[i].AdjoinedCells[1]].Add(editorLineDatas[i].AdjoinedCells[0]);
                        }
                    }
                    else
                    {
                        cellNeighborDictionary.Add(editorLineDatas[i].AdjoinedCells[1], new List<ChaserCellData>() { editorLineDatas[i].AdjoinedCells[0] });
                    }
                }
                else
                {
                    unusedLines.Add(editorLineDatas[i].gameObject);
                }

                // Only the line component is removed here, for every line; the GameObject also
                // goes only if the line was off.
                Destroy(editorLineDatas[i]);
            }

            foreach (KeyValuePair<ChaserCellData, List<ChaserCellData>> kv in cellNeighborDictionary)
            {
                kv.Key.neighbors = kv.Value.ToArray();
            }

            return unusedLines;
        }

        List<GameObject> RemoveEditorScriptFromCells()
        {
            List<GameObject> unusedCells = new List<GameObject>();

            for (int i = 0; i < editorCellDatas.Length; i++)
            {
                if (!editorCellDatas[i].IsOn)
                {
                    unusedCells.Add(editorCellDatas[i].gameObject);
                }

                // Removes the editor component from every cell; only off cells also lose their
                // GameObject, through the caller.
                Destroy(editorCellDatas[i]);
            }

            return unusedCells;
        }

        #endregion
    }
}
