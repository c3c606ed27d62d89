using ELNOVO.Global;
using ELNOVO.Manager;
using Platform;

namespace Common.Popup
{
    /// <summary>
    /// Shown when the KGO move budget is used up. A rewarded ad (AdmobMgr type 0 calls
    /// RetryForReward) continues the level with 5 more moves; giving up ends it as a loss.
    /// </summary>
    public class PopupOutofMoves : BasePopup
    {
        public void TouchRewarded()
        {
            if (!GLOBAL.bTouch)
            {
                return;
            }

            if (AdmobMgr.Inst.canShowRewardAd())
            {
                GLOBAL.bTouch = false;
                AdmobMgr.Inst.ShowRewardedVideoAd(0);
            }
            else
            {
                AdmobMgr.Inst.prepareRewardVideo();
            }
        }

        public void RetryForReward()
        {
            PopupMgr.Inst.HidePopup(false);
            Game.Chaser.ChaserGameControl.Inst.ContinueGame();
        }

        public void TouchGiveUp()
        {
            if (!GLOBAL.bTouch)
            {
                return;
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            Game.Chaser.ChaserGameControl.Inst.Gameend();
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.SLIDE_LEVEL_FAIL, false);
        }
    }
}
