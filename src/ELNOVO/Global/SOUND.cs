/*
 * Holds, as static strings, the asset names that sound and effect code looks up by name:
 * background music tracks, button and popup sound effects, in-game sound effects, and effect and
 * popup names. None of the fields are readonly, so any code can reassign them at run time.
 */
using ELNOVO.Manager;
using UnityEngine;

namespace ELNOVO.Global
{
    public class SOUND
    {
        /// <summary>
        /// scIntro passes this name to SoundMgr.PlayBGM when it starts, so renaming the lobby track
        /// means changing this string to match.
        /// </summary>
        public static string BGM_LOBBY = "Tri_lobby";
        public static string BGM_GAME1 = "bgm";
        public static string BGM_GAME2 = "bgm2";
        public static string BGM_GAME3 = "Tri_lnplay";

        public static string SFX_BTN0 = "ui_click";
        public static string SFX_BTN1 = string.Empty;
        public static string SFX_POPUP0 = "5_Popup_Slide_In";
        public static string SFX_POPUP1 = "6_Popup_Slide_Out";

        public static string SFX_TRAP = "trap";
        public static string SFX_WARP = "warp";
        public static string SFX_STAR1 = "star1";
        public static string SFX_STAR2 = "star2";
        public static string SFX_STAR3 = "star3";
        public static string SFX_ADD = "add2";
        public static string SFX_MOVE = "move";
        public static string SFX_OVER = "over";
        public static string SFX_CLEAR = "clear";
        public static string SFX_COIN = "coin";
        public static string SFX_GET = "get";

        public static string EFF_Move = "EFF_Move";
        public static string EFF_StarEnd = "EFF_StarEnd";
        public static string EFF_UnlockAnimal = "EFF_UnlockAnimal";
        public static string EFF_UnlockLight_SP = "EFF_UnlockLight_SP";
        public static string EFF_UnlockLight = "EFF_UnlockLight";
        public static string EFF_UnlockRoom = "EFF_UnlockRoom";

        public static string Popup_GetAnimal = "Popup_GetAnimal";
        public static string Popup_GetTheme = "Popup_GetTheme";
        public static string EFFCoin_01 = "EFFCoin_01";

    }
}
