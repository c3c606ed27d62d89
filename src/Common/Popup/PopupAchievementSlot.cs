/*
 * Draws one achievement row. SetSlot lights up to five stars, writes a progress text and fill, and
 * shows one of two buttons chosen by state. TouchGetReward finds the PopupAchievement under the
 * object named "Popup" and calls its SetSlots with the stored type.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using Common.NewLobby;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Popup
{
    public class PopupAchievementSlot : MonoBehaviour 
    {
        public GameObject[] gStar;
        public GameObject[] gBtns;

        public Text tInfo;
        public Text tRewardText;
        public Image imgProgress;

        int type = 0;
        int iStar = 0;
	
        public void SetSlot(bool state, int reward, int info1, int info2, int star, int _type)
        {
            type = _type;
            iStar = star;
            // Assumes gStar has at least five entries. For example, star 3 turns on gStar[0] to
            // gStar[2] and turns off gStar[3] and gStar[4].
            for(int i=0;i<5;i++)
            {
                if(i<star)
                {
                    gStar[i].SetActive(true);
                }
                else
                {
                    gStar[i].SetActive(false);
                }
            }
            // Five stars counts as finished: both buttons are hidden and the bar is full, whatever
            // state holds.
            if(star==5)
            {
                tInfo.text = "clear";
                gBtns[0].SetActive(false);
                gBtns[1].SetActive(false);
                imgProgress.fillAmount = 1;
            }
            else
            {
                tInfo.text = info1 + "/" + info2;
                if (state)
                {
                    // When state is true, gBtns[1] shows with the reward amount and the bar is
                    // drawn full even if info1 is below info2.
                    gBtns[0].SetActive(false);
                    gBtns[1].SetActive(true);
                    tRewardText.text = reward.ToString();
                    imgProgress.fillAmount = 1;
                }
                else
                {
                    gBtns[0].SetActive(true);
                    gBtns[1].SetActive(false);
                    // Float division, so 3 of 10 gives 0.3 instead of integer 0. An info2 of zero
                    // gives a ratio that is not finite.
                    imgProgress.fillAmount = (float)info1 / (float)info2;
                }
            }

        }
        public void TouchGetReward()
        {
            Debug.Log("TouchClose");
            if (!GLOBAL.bTouch)
            {
                return;
            }

            // Looks the popup up by object name on each tap, so it needs an active object named
            // "Popup" with a PopupAchievement below it.
            PopupAchievement pAcv = GameObject.Find("Popup").GetComponentInChildren<PopupAchievement>();
            pAcv.SetSlots(type);
        }
    }
}
