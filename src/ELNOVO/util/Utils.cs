/*
 * Static helpers shared across the game. They cover side tables and neighbour offsets for a grid
 * whose diagonal neighbours depend on column parity, plus random ranges, list shuffling, 2D array
 * resizing and per-platform file paths. They also handle number, time and day formatting, prefab
 * loading from Resources, and a wait coroutine. The class inherits MonoBehaviour, which lets its
 * static methods call Instantiate unqualified. Nothing here keeps state between calls apart from
 * the read-only side arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using ELNOVO.Global;

namespace ELNOVO.util
{
    public class Utils : MonoBehaviour
    {
        /// <summary>
        /// All eight sides. The arrays below are subsets: the four straight sides, the two upper
        /// diagonals (oddSides), the two lower diagonals (evenSides) and the four diagonals.
        /// </summary>
        public static readonly Side[] allSides = new Side[]
        {
        Side.Top, Side.Bottom, Side.Right, Side.Left, Side.TopLeft, Side.TopRight, Side.BottomRight, Side.BottomLeft
        };

        public static readonly Side[] straightSides = new Side[]
        {
            Side.Top, Side.Bottom, Side.Right, Side.Left
        };

        public static readonly Side[] oddSides = new Side[]
        {
            Side.TopLeft, Side.TopRight
        };

        public static readonly Side[] evenSides = new Side[]
        {
            Side.BottomRight, Side.BottomLeft
        };

        public static readonly Side[] slantedSides = new Side[]
        {
            Side.TopLeft, Side.TopRight, Side.BottomRight, Side.BottomLeft
        };

        /// <summary>
        /// The six sides used as neighbours, listed in order around the cell: Top, TopRight,
        /// BottomRight, Bottom, BottomLeft, TopLeft. Left and Right are left out.
        /// </summary>
        public static readonly Side[] allSlidesInThisGame = new Side[]
        {
            Side.Top, Side.TopRight, Side.BottomRight, Side.Bottom, Side.BottomLeft, Side.TopLeft
        };

        /// <summary>
        /// Max is inclusive here, so RandomRange(0, 3) returns 0 to 3. Equal bounds return min
        /// without drawing.
        /// </summary>
        public static int RandomRange(int _min, int _max)
        {
            if (_min == _max) return _min;
            return UnityEngine.Random.Range(_min, _max + 1);
        }

        public static float RandomRange(float _min, float _max)
        {
            // The float overload passes the bounds to Unity unchanged; it does not add 1 to max.
            if (_min == _max) return _min;
            return UnityEngine.Random.Range(_min, _max);
        }

        public static void Shuffle<T>(IList<T> _list)
        {
            int n = _list.Count;
            // A fresh System.Random is made on each call, so one shuffle does not depend on
            // another.
            var provider = new System.Random();

            while (n > 1)
            {
                // k is drawn from [0, n) and then swapped with index n - 1. For three items: n =
                // 3, so k is 0 to 2 and is swapped with index 2; then n = 2, so k is 0 or 1 and is
                // swapped with index 1. Lists of zero or one item are left unchanged.
                int k = (provider.Next(0, n) % n);
                n--;
                T value = _list[k];
                _list[k] = _list[n];
                _list[n] = value;
            }
        }

        public static T[,] ResizeArray<T>(T[,] original, int rows, int cols)
        {
            // Copies only the overlapping top-left block; new cells keep the default value of T.
            // Resizing a 3x4 array to 2x5 copies 2x4 values and leaves column 4 at default.
            var newArray = new T[rows, cols];
            int minRows = Math.Min(rows, original.GetLength(0));
            int minCols = Math.Min(cols, original.GetLength(1));
            for (int i = 0; i < minRows; i++)
                for (int j = 0; j < minCols; j++)
                    newArray[i, j] = original[i, j];
            return newArray;
        }

        #region String

        public static string GetFilePath(string filename)
        {
            // On iOS, the last five characters of dataPath are dropped, then everything from the
            // last '/'. The file then goes into a Documents folder under what is left.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // return the iCloud enabled Document directory
                var path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
                // Strip "Data" from path
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(Path.Combine(path, "Documents"), filename);
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android, the file goes into the parent folder of persistentDataPath, not
                // persistentDataPath itself.
                var path = Application.persistentDataPath;
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(path, filename);
            }
            // Every other platform uses persistentDataPath directly.
            return Path.Combine(Application.persistentDataPath, filename);
        }

        /// <summary>
        /// Cuts the name to cipher characters and appends "..". For example ("abcdef", 4) gives
        /// "abcd..". A name of exactly cipher characters is returned unchanged.
        /// </summary>
        public static string formatName(string name, int cipher)
        {
            string retStr = null;

            if (name.Length > cipher)
            {
                retStr = name.Substring(0, cipher) + "..";
            }
            else
            {
                retStr = name;
            }

            return retStr;
        }

        /// <summary>
        /// N uses the current culture's separators and its default decimals. Under an en-US
        /// culture, 1234.5 gives "1,234.50".
        /// </summary>
        public static string formatNumber(float num)
        {
            // 숫자 세자리마다 콤마
            return string.Format("{0:N}", num);
        }

        /// <summary>
        /// Rounds to a whole number. Under an en-US culture, 1234.4 gives "1,234".
        /// </summary>
        public static string formatNumber2(float num)
        {
            // 숫자 세자리마다 콤마, 소숫점 아래는 표시 안함
            return string.Format("{0:n0}", num);
        }

        public static string formatNumber3(float num)
        {
            // k, m, 단위로 변경
            string ret;

            // Each unit truncates rather than rounds: 1500 gives "1k" and 2999999 gives "2m".
            // Values below 1000, including negatives, keep their decimals, so 12.5 gives "12.5".
            if (num >= 1000000000000)
                ret = ((int)(num / 1000000000000)).ToString() + "t";
            else if (num >= 1000000000)
                ret = ((int)(num / 1000000000)).ToString() + "b";//b == bilion == 10억
            else if (num >= 1000000)
                ret = ((int)(num / 1000000)).ToString() + "m";//m == million == 백만
            else if (num >= 1000)
                ret = ((int)(num / 1000.0f)).ToString() + "k";
            else
                ret = num.ToString();

            return ret;
        }

        public static string formatNumber4(float num)
        {
            // Pads to at least three digits, so 7 gives "007". LoadHousingPrefab uses this for
            // asset names.
            return string.Format("{0:000}", num);
        }

        public static string formatNumber5(float num)
        {
            // Pads to at least two digits, so 7 gives "07". GetNowTime uses this.
            return string.Format("{0:00}", num);
        }

        public static string formatTimeMS(int sec)
        {
            // 받은 초를 분으로 계산해서 남는 초까지 반환해서 '분:초' 표시형식으로 변경
            var m = string.Format("{0:D2}", (sec / 60));
            // Minutes are not capped at 60: 3725 seconds gives "62:05".
            var s = string.Format("{0:D2}", (sec % 60));

            return m + ":" + s;
        }

        public static string formatTimeHMS(int sec)
        {
            // 받은 초를 시간으로 계산해서 남는 초, 분까지 '시:분:초' 표시형식으로 변경        
            var h = string.Format("{0:D2}", (sec / 3600));
            // Hours take whole 3600s, minutes take what is left over. 3725 seconds gives
            // "01:02:05".
            var m = string.Format("{0:D2}", (sec % 3600 / 60));
            var s = string.Format("{0:D2}", (sec % 60));

            return h + ":" + m + ":" + s;
        }

        public static string format4(int val)
        {
            // Pads to four digits, so 42 gives "0042".
            return string.Format("{0:D4}", val);
        }

        public static string getHour(int sec)
        {
            int val = sec / 3600;
            string str = null;
            // val / 10 is 0 only for values 0 to 9 (and small negatives), and only those get a
            // leading zero. 100000 seconds gives hour 27, shown as "27". getMin and getSec below
            // follow the same rule.
            if ((val / 10) == 0)
                str = "0" + val.ToString();
            else
                str = val.ToString();

            return str;
        }

        public static string getMin(int sec)
        {
            int val = ((sec % 3600) / 60);
            string str = null;
            if ((val / 10) == 0)
                str = "0" + val.ToString();
            else
                str = val.ToString();

            return str;
        }
        public static string getSec(int sec)
        {
            int val = (sec % 60);
            string str = null;
            if ((val / 10) == 0)
                str = "0" + val.ToString();
            else
                str = val.ToString();

            return str;
        }

        public static string formatDayOfWeek(DayOfWeek dow)
        {
            // All seven DayOfWeek values are handled, so the empty default is returned only for a
            // value outside the enum.
            string ret = string.Empty;

            switch (dow)
            {
                case DayOfWeek.Monday: ret = "MON"; break;
                case DayOfWeek.Tuesday: ret = "TUE"; break;
                case DayOfWeek.Wednesday: ret = "WED"; break;
                case DayOfWeek.Thursday: ret = "THU"; break;
                case DayOfWeek.Friday: ret = "FRI"; break;
                case DayOfWeek.Saturday: ret = "SAT"; break;
                case DayOfWeek.Sunday: ret = "SUN"; break;
            }

            return ret;
        }

        public static string GetNowTime()
        {
            string retString = string.Empty;

            int min = System.DateTime.Now.Minute;

            // Rounds the current time down to the half hour: 14:47 gives "14:30" and 14:12 gives
            // "14:00".
            if (min < 30)
            {
                min = 0;
            }
            else
            {
                min = 30;
            }

            retString = formatNumber5(System.DateTime.Now.Hour) + ":" + formatNumber5(min);

            return retString;
        }
        #endregion

        #region LoadPerfab

        /// <summary>
        /// The prefab loaders differ only in their Resources folder prefix and in how the copy is
        /// placed. A path with no asset makes Resources.Load return null, and Instantiate then
        /// fails.
        /// </summary>
        public static GameObject LoadPrefabTuto(string objName)
        {
            GameObject obj = null;

            obj = (GameObject)Instantiate(Resources.Load("Tutorial/" + objName, typeof(GameObject)));
            return obj;
        }

        public static GameObject LoadPrefabTA(string objName)
        {
            GameObject obj = null;

            obj = (GameObject)Instantiate(Resources.Load("TA/Prefabs/" + objName, typeof(GameObject)));
            return obj;
        }

        public static GameObject LoadPrefab(string objName)
        {
            GameObject obj = null;

            obj = (GameObject)Instantiate(Resources.Load("Prefabs/" + objName, typeof(GameObject)));
            return obj;
        }

        public static GameObject LoadPrefab(string objName, Vector3 v)
        {
            GameObject obj = null;

            obj = (GameObject)Instantiate(Resources.Load("Prefabs/" + objName, typeof(GameObject)));
            // v is a world position, since it is set on position and not localPosition.
            obj.transform.position = v;
            return obj;
        }

        public static GameObject LoadPrefab(string parentName, string objName, Vector3 v)
        {
            GameObject obj = null;

            obj = (GameObject)Instantiate(Resources.Load("Prefabs/" + objName, typeof(GameObject)));
            // The parent is looked up by name with GameObject.Find, which only finds active
            // objects. Scale is reset to 1, and v is still applied as a world position after
            // parenting.
            obj.transform.SetParent(GameObject.Find(parentName).transform);
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            obj.transform.position = v;
            return obj;
        }

        public static GameObject LoadPrefab(GameObject parent, string objName, Vector3 v)
        {
            GameObject obj = null;

            // objName here is a full Resources path with no prefix, and v is used as a local
            // position.
            obj = (GameObject)Instantiate(Resources.Load(objName, typeof(GameObject)));
            obj.transform.SetParent(parent.transform);
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            obj.transform.localPosition = v;

            return obj;
        }

        public static GameObject LoadPrefab(GameObject parent, string objName)
        {
            GameObject obj = null;

            obj = (GameObject)Instantiate(Resources.Load(objName, typeof(GameObject)));
            obj.transform.SetParent(parent.transform);
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            return obj;
        }

        public static GameObject LoadPopupPrefab(GameObject parent, string objName)
        {
            GameObject obj = null;

            // Popups start at POPUP_SCALE_MIN and at STARTPOS, the same spot the popups return to
            // when hidden.
            obj = (GameObject)Instantiate(Resources.Load("Popup/" + objName, typeof(GameObject)));
            obj.transform.SetParent(parent.transform);
            obj.transform.localScale = new Vector3(DEFINE.POPUP_SCALE_MIN, DEFINE.POPUP_SCALE_MIN, DEFINE.POPUP_SCALE_MIN);
            obj.transform.localPosition = DEFINE.STARTPOS;

            return obj;
        }

        public static GameObject LoadHousingPrefab(DEFINE.HOUSING_TYPE type, int idx)
        {
            GameObject obj = null;
            string path = string.Empty;

            // Builds the asset name from a prefix and a three-digit index, so HOUSING_ROOM with 5
            // loads "Housing/Prefabs/Room/r005". A type not listed leaves the prefix empty, and
            // the name becomes just "005".
            switch (type)
            {
                case DEFINE.HOUSING_TYPE.HOUSING_ROOM:
                    path = "Housing/Prefabs/Room/r";
                    break;

                case DEFINE.HOUSING_TYPE.HOUSING_PET:
                    path = "Housing/Prefabs/Cha/c";
                    break;

                case DEFINE.HOUSING_TYPE.HOUSING_FURNITURE:
                    path = "Housing/Prefabs/Funiture/f";
                    break;
            }

            obj = (GameObject)Instantiate(Resources.Load(path + Utils.formatNumber4(idx), typeof(GameObject)));
            return obj;
        }

        public static GameObject LoadHousingEffPrefab(DEFINE.HOUSING_TYPE type, GameObject _go)
        {
            GameObject obj = null;
            string path = string.Empty;
            Vector3 pos;

            // Pets and furniture share the Eff_Pet effect but get different local offsets. Any
            // other type uses Eff_Room at the parent's origin.
            switch (type)
            {
                case DEFINE.HOUSING_TYPE.HOUSING_PET:
                    path = "Effect/Eff_Pet";
                    pos = new Vector3(-7f, 0f, -5f);
                    break;

                case DEFINE.HOUSING_TYPE.HOUSING_FURNITURE:
                    path = "Effect/Eff_Pet";
                    pos = new Vector3(9f, 0f, 5f);
                    break;

                default:
                    path = "Effect/Eff_Room";
                    pos = new Vector3(0f, 0f, 0f);
                    break;
            }

            obj = (GameObject)Instantiate(Resources.Load(path, typeof(GameObject)));
            obj.transform.parent = _go.transform;
            // All three axes are divided by the parent's x scale, so the effect keeps its own size
            // under a uniformly scaled parent. A parent x scale of 2 gives the effect a scale of
            // 0.5.
            obj.transform.localScale = new Vector3(1f / _go.transform.localScale.x, 1f / _go.transform.localScale.x, 1f / _go.transform.localScale.x);

            obj.transform.rotation = new Quaternion(0, 0, 0, 0);
            obj.transform.localPosition = pos;

            return obj;
        }
        #endregion

        #region Other
        /// <summary>
        /// Returns the opposite side. Null and any other value give Side.Null.
        /// </summary>
        public static Side MirrorSide(Side s)
        {
            switch (s)
            {
                case Side.Bottom: return Side.Top;
                case Side.Top: return Side.Bottom;
                case Side.Left: return Side.Right;
                case Side.Right: return Side.Left;
                case Side.BottomLeft: return Side.TopRight;
                case Side.BottomRight: return Side.TopLeft;
                case Side.TopLeft: return Side.BottomRight;
                case Side.TopRight: return Side.BottomLeft;
            }
            return Side.Null;
        }

        /// <summary>
        /// Left-leaning sides step x by -1 and right-leaning sides by +1. Top, Bottom and any other
        /// value give 0.
        /// </summary>
        public static int SideOffsetX(Side s)
        {
            switch (s)
            {
                case Side.Top:
                case Side.Bottom:
                    return 0;
                case Side.Left:
                case Side.TopLeft:
                case Side.BottomLeft:
                    return -1;
                case Side.Right:
                case Side.TopRight:
                case Side.BottomRight:
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// For diagonal sides, the y step depends on whether the current column index is even. From
        /// even column (2, 5), TopRight leads to (3, 5) and BottomRight to (3, 4). From odd column
        /// (3, 5), TopRight leads to (4, 6) and BottomRight to (4, 5). Adding SideOffsetX and this
        /// value to a cell gives its neighbour.
        /// </summary>
        public static int SideOffsetY(Side s, bool isXIndexEven)
        {
            switch (s)
            {
                case Side.Right:
                case Side.Left:
                    return 0;
                case Side.Bottom:
                    return -1;
                case Side.BottomRight:
                case Side.BottomLeft:
                    return isXIndexEven ? -1 : 0;
                case Side.TopRight:
                case Side.TopLeft:
                    return isXIndexEven ? 0 : 1;
                case Side.Top:
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Keeps only the left or right part of a side. Top, Bottom and Null give Null.
        /// </summary>
        public static Side SideHorizontal(Side s)
        {
            switch (s)
            {
                case Side.Left:
                case Side.TopLeft:
                case Side.BottomLeft:
                    return Side.Left;
                case Side.Right:
                case Side.TopRight:
                case Side.BottomRight:
                    return Side.Right;
                default: return Side.Null;
            }
        }

        /// <summary>
        /// Keeps only the top or bottom part of a side. Left, Right and Null give Null.
        /// </summary>
        public static Side SideVertical(Side s)
        {
            switch (s)
            {
                case Side.Top:
                case Side.TopRight:
                case Side.TopLeft:
                    return Side.Top;
                case Side.Bottom:
                case Side.BottomRight:
                case Side.BottomLeft:
                    return Side.Bottom;
                default: return Side.Null;
            }
        }
        #endregion

        public static string StringReplaceAt(string value, int index, char newchar)
        {
            // Only the upper bound is checked: an index at or past the end returns the string
            // unchanged, and a negative index reaches the StringBuilder indexer as it is.
            if (value.Length <= index)
                return value;
            StringBuilder sb = new StringBuilder(value);
            sb[index] = newchar;
            return sb.ToString();
        }

        /// <summary>
        /// A coroutine that ends once Action has returned true on consecutive frames for more than
        /// delay seconds. Any false result resets the count to zero. Unscaled time is used, so it
        /// keeps counting while timeScale is 0. With delay 0, one true frame is enough.
        /// </summary>
        public static IEnumerator WaitFor(System.Func<bool> Action, float delay)
        {
            float time = 0f;
            while (time <= delay)
            {
                if (Action())
                    time += Time.unscaledDeltaTime;
                else
                    time = 0;
                yield return 0;
            }
            yield break;
        }
    }
}
