/*
 * Fills one collection slot for a theme index, as furniture when type is 0 and as an animal
 * otherwise. It reads the owned count from GLOBAL and shows a 1-based number and a count. When
 * anything is owned it also shows the name and loads a sprite from Resources; otherwise the name
 * is "?" and the image stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using ELNOVO.Global;
using ELNOVO.util;

namespace Common.Collection
{
    public class scCollectionSlot : MonoBehaviour
    {
        [SerializeField] protected int type;

        [SerializeField] protected Text tNum;
        [SerializeField] protected Text tName;
        [SerializeField] protected Text tCount;
        [SerializeField] protected GameObject img;

        public void SetSlot(int _ThemeNum)
        {
            // Hidden first so an uncollected theme never keeps an image from an earlier fill.
            if(img.activeSelf)
                img.SetActive(false);

            if(type == 0)
            {
                if(GLOBAL.iFurnitureCnt[_ThemeNum] != 0)
                {
                    tName.text = DEFINE.THEME_NAME[_ThemeNum];
                    // Display numbers are 1-based: theme 0 shows "No. 1".
                    tNum.text = "No. " + (_ThemeNum+1).ToString();
                    tCount.text = GLOBAL.iFurnitureCnt[_ThemeNum] + " / 30";

                    string themeImgPath = DEFINE.COLLECTION_THEME_PATH[_ThemeNum];

                    img.SetActive(true);
                    img.GetComponent<Image>().sprite = Resources.Load<Sprite>(themeImgPath);

                }
                else
                {
                    // Empty space
                    tName.text = "?";
                    tNum.text = "No. " + (_ThemeNum+1).ToString();
                    tCount.text = GLOBAL.iFurnitureCnt[_ThemeNum] + " / 30";
                }
            }
            else
            {
                // The number and the "n / 1" count are shown whether or not the animal is owned.
                tNum.text = "No. " + (_ThemeNum+1).ToString();
                tCount.text = GLOBAL.iAnimalCnt[_ThemeNum] + " / 1";
                if(GLOBAL.iAnimalCnt[_ThemeNum] != 0)
                {
                    tName.text = DEFINE.ANIMAL_NAME[_ThemeNum];
                    string themeImgPath = DEFINE.COLLECTION_ANIMAL_THUMBNAIL_PATH[_ThemeNum];

                    img.SetActive(true);
                    img.GetComponent<Image>().sprite = Resources.Load<Sprite>(themeImgPath);
                }
                else
                {
                    tName.text = "?";
                }
            }

        }
    }
}
