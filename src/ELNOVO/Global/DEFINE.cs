using UnityEngine;

namespace ELNOVO.Global
{
	/// <summary>
	/// Fixed game tables: screen and popup keys, game types, level counts, prices, names, Resources
	/// paths and positions. Nothing here changes at runtime.
	/// Theme tables are indexed by theme id (GLOBAL.iRoomNums[slot]), slot tables by slot number.
	/// </summary>
	public class DEFINE
	{
		#region scenes

		/// <summary>
		/// NONE is the default. The faux screens start at 1 in the order of SceneHandler.FauxScenes
		/// and popupMgrs (index = value - 1). FIRST is the first (loading) scene with the logo.
		/// </summary>
		public enum SCENE
		{
			NONE = 0,
			NEW_LOBBY = 1,
			GAME1,
			GAME2,
			GAME3,
			ACHIEVEMENT,
			COLLECTION,
			SHOP,
			FIRST,
		}

		/// <summary>
		/// Unity scene names indexed by (int)SCENE. Every faux screen lives in the lobby scene.
		/// </summary>
		public static readonly string[] SCENE_NAME = {
			"",			// NONE
			"Lobby",	// NEW_LOBBY
			"Lobby",	// GAME1
			"Lobby",	// GAME2
			"Lobby",	// GAME3
			"Lobby",	// ACHIEVEMENT
			"Lobby",	// COLLECTION
			"Lobby",	// SHOP
			"Logo",		// FIRST
		};

		#endregion

		#region games

		/// <summary>
		/// RTM, KGO and TA index the per-game arrays (GLOBAL.iGameLevel, MAX_LEVEL, GAME_NAMES...).
		/// NONE (the lobby and other screens) is never an index.
		/// </summary>
		public enum GAMETYPE
		{
			RTM = 0,	// GAME1
			KGO = 1,	// GAME2
			TA = 2,		// GAME3
			NONE,
		}

		/// <summary>
		/// Play order of the three games (R = RTM, K = KGO, T = TA). Saved as int; 1 is the default.
		/// </summary>
		public enum GAMETYPE_ORDER
		{
			R_K_T = 0,
			R_T_K = 1,
			K_R_T = 2,
			K_T_R = 3,
			T_R_K = 4,
			T_K_R = 5,
		}

		/// <summary>
		/// Game mode of the old lobby (LobbyControl); values 0..2 pick its mode panels.
		/// </summary>
		public enum MODE
		{
			CLASSIC = 0,
		}

		public static readonly string[] GAME_NAMES = { "RTM", "KGO", "TA" };

		// levels shipped in src/Resources
		public static readonly int[] MAX_LEVEL = { 5, 3, 3 };

		/// <summary>
		/// Last zero-based page of PopupLevel (25 levels a page) for each game.
		/// </summary>
		public static readonly int[] MAX_LEVEL_PAGE = {
			(MAX_LEVEL[0] - 1) / 25,
			(MAX_LEVEL[1] - 1) / 25,
			(MAX_LEVEL[2] - 1) / 25,
		};

		/// <summary>
		/// Number of 25-level zones of KGO.
		/// </summary>
		public static readonly int MAX_LEVEL_ZONE = MAX_LEVEL_PAGE[1] + 1;

		/// <summary>
		/// Stars (GLOBAL.iNewStar) that open each game. Game 0 is open from the start.
		/// </summary>
		public static readonly int[] GAME_UNLOCK_LEVEL = { 0, 10, 20 };

		/// <summary>
		/// Level button colours: _0 for a locked level, _1 for an open one.
		/// </summary>
		public static readonly Color BTN_COLOR_FRONT_0 = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static readonly Color BTN_COLOR_SHADOW_0 = new Color(0.25f, 0.25f, 0.25f, 1f);
		public static readonly Color BTN_COLOR_FRONT_1 = new Color(1f, 1f, 1f, 1f);
		public static readonly Color BTN_COLOR_SHADOW_1 = new Color(0.5f, 0.5f, 0.5f, 1f);

		public const string APP_VERSION_ANDROID = "1.0.0";

		#endregion

		#region popups

		/// <summary>
		/// Popup keys (PopupMgr.ShowPopup, BasePopup.type). NONE: no popup open.
		/// </summary>
		public enum POPUP
		{
			NONE = 0,
			POPUP_QUIT,
			POPUP_CONFIG,
			POPUP_NOTIFICATION,
			POPUP_NEEDCOIN2,
			POPUP_NEEDCREDIT,
			POPUPSTAR,
			POPUP_DAILYBONUS,
			POPUP_GAME0,	// PopupGame, one layout per GAMETYPE_ORDER
			POPUP_GAME1,
			POPUP_GAME2,
			POPUP_GAME3,
			POPUP_GAME4,
			POPUP_GAME5,
			POPUP_GETTHEME,
			POPUP_GETANIMAL,
			POPUP_ANIMAL,
			POPUP_FURNITURE,
			POPUP_PHOTO,
			SLIDE_LEVEL,
			SLIDE_LEVEL_CLEAR,
			SLIDE_LEVEL_FAIL,
			SLIDE_OUTOFMOVES,
		}

		/// <summary>
		/// STARTPOS parks a hidden popup off screen; POPUP_STARTPOS is where a popup shows. A popup
		/// grows from POPUP_SCALE_MIN to POPUP_SCALE_MAX in POPUP_ANI_TIME, then punches by
		/// POPUP_PUNCH_SCALE for POPUP_ANI_TIME2 seconds.
		/// </summary>
		public static readonly Vector3 STARTPOS = new Vector3(0f, 2000f, 0f);
		public static readonly Vector3 POPUP_STARTPOS = new Vector3(0f, 0f, 0f);
		public const float POPUP_SCALE_MIN = 0.5f;
		public const float POPUP_SCALE_MAX = 1f;
		public const float POPUP_PUNCH_SCALE = 0.1f;
		public const float POPUP_ANI_TIME = 0.2f;
		public const float POPUP_ANI_TIME2 = 0.2f;

		#endregion

		#region lobby

		public enum LOBBY_MODE
		{
			THEME_EDIT = 0,
			ROOM_EDIT,
			PHOTO_MODE,
		}

		/// <summary>
		/// Button group of a room slot (scTheme.gThemeTyoe index 0..2).
		/// </summary>
		public enum THEME_EDIT
		{
			THEME_BTN_ADD = 0,
			THEME_BTN_BUY = 1,
			THEME_BTN_EDIT = 2,
		}

		/// <summary>
		/// Tabs of the old housing shop (PopupHousing, PopupGetItem).
		/// </summary>
		public enum HOUSING_TYPE
		{
			HOUSING_ROOM = 0,
			HOUSING_PET = 1,
			HOUSING_FURNITURE = 2,
		}

		/// <summary>
		/// View of a housing shop slot (PopupHousingSlot.slots index).
		/// </summary>
		public enum SLOT_TYPE
		{
			SLOT_LOCK = 0,		// 잠김
			SLOT_UNLOCK = 1,	// 해금가능
			SLOT_NORMAL = 2,	// 일반
		}

		/// <summary>
		/// New-player tutorial steps (GLOBAL.iNewTutoIdx) that these buttons advance.
		/// </summary>
		public enum NEWTUTO
		{
			NEWTUTO_EDIT = 1,
			NEWTUTO_SELECT = 8,
			NEWTUTO_SELECT_END = 16,
		}

		/// <summary>
		/// Number of themes, and of room slots in the lobby.
		/// </summary>
		public const int MAX_THEME = 7;

		/// <summary>
		/// Accessories per animal.
		/// </summary>
		public const int MAX_ACC = 4;

		/// <summary>
		/// Slots of the old housing lists (GLOBAL.iRoomIdx, iPetIdx, iFurnitureIdx).
		/// </summary>
		public const int MAX_HOUSING_CNT = 10;

		public static readonly string[] THEME_NAME = {
			"Theme 1", "Theme 2", "Theme 3", "Theme 4", "Theme 5", "Theme 6", "Theme 7",
		};

		/// <summary>
		/// Room prefab of each theme (full Resources path).
		/// </summary>
		public static readonly string[] THEME_PATH = {
			"NewLobby/Room/Theme0", "NewLobby/Room/Theme1", "NewLobby/Room/Theme2", "NewLobby/Room/Theme3",
			"NewLobby/Room/Theme4", "NewLobby/Room/Theme5", "NewLobby/Room/Theme6",
		};

		/// <summary>
		/// Sprite folder of each theme: + "A" is the theme picture, + "A_000".."C_009" the furniture.
		/// </summary>
		public static readonly string[] THUMBNAIL_PATH = {
			"NewLobby/Thumbnail/Theme0/", "NewLobby/Thumbnail/Theme1/", "NewLobby/Thumbnail/Theme2/", "NewLobby/Thumbnail/Theme3/",
			"NewLobby/Thumbnail/Theme4/", "NewLobby/Thumbnail/Theme5/", "NewLobby/Thumbnail/Theme6/",
		};

		public static readonly string[] COLLECTION_THEME_PATH = {
			"NewLobby/Collection/Theme0", "NewLobby/Collection/Theme1", "NewLobby/Collection/Theme2", "NewLobby/Collection/Theme3",
			"NewLobby/Collection/Theme4", "NewLobby/Collection/Theme5", "NewLobby/Collection/Theme6",
		};

		/// <summary>
		/// Coin price of the next room, indexed by GLOBAL.iOpenRoomCnt (0..MAX_THEME).
		/// </summary>
		public static readonly int[] ROOM_PRICE = { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000 };

		/// <summary>
		/// Local position of each room slot, and of a zoomed room.
		/// </summary>
		public static readonly Vector3[] ROOM_POSITIONS = new Vector3[MAX_THEME];
		public static readonly Vector3 ROOM_EDIT_POSITION = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Tooltip positions per [theme, furniture piece 0..9].
		/// </summary>
		public static readonly Vector3[,] PRICETOOLTIP_POSITION = new Vector3[MAX_THEME, 10];
		public static readonly Vector3[,] SELECTTOOLTIP_POSITION = new Vector3[MAX_THEME, 10];

		/// <summary>
		/// Effect positions: SP_FURNITURE_POSITION per slot, ANIMAL_POSITION per theme.
		/// </summary>
		public static readonly Vector3[] SP_FURNITURE_POSITION = new Vector3[MAX_THEME];
		public static readonly Vector3[] ANIMAL_POSITION = new Vector3[MAX_THEME];

		/// <summary>
		/// Furniture prices per [theme, row, piece 0..9]: rows 0 and 1 in coins (the first purchase,
		/// which opens A and B), row 2 in cash (variant C).
		/// </summary>
		public static readonly int[,,] FURNITURES_PRICE = MakeFurniturePrice();

		/// <summary>
		/// Button group of the third variant per [theme, piece]: 0 picture only, 1 cash price, 2 ad.
		/// </summary>
		public static readonly int[,] FURNITURE_TYPE = MakeFurnitureType();

		/// <summary>
		/// Furniture names per [theme, variant A/B/C, piece 0..9].
		/// </summary>
		public static readonly string[,,] FURNITURE_NAME = MakeFurnitureName();

		#endregion

		#region animals

		public static readonly string[] ANIMAL_NAME = {
			"Animal 1", "Animal 2", "Animal 3", "Animal 4", "Animal 5", "Animal 6", "Animal 7",
		};

		/// <summary>
		/// Pet prefab of each theme (full Resources path).
		/// </summary>
		public static readonly string[] ANIMAL_PATH = {
			"NewLobby/Animal/Animal0", "NewLobby/Animal/Animal1", "NewLobby/Animal/Animal2", "NewLobby/Animal/Animal3",
			"NewLobby/Animal/Animal4", "NewLobby/Animal/Animal5", "NewLobby/Animal/Animal6",
		};

		public static readonly string[] ANIMAL_THUMBNAIL_PATH = {
			"NewLobby/Thumbnail/Animal0", "NewLobby/Thumbnail/Animal1", "NewLobby/Thumbnail/Animal2", "NewLobby/Thumbnail/Animal3",
			"NewLobby/Thumbnail/Animal4", "NewLobby/Thumbnail/Animal5", "NewLobby/Thumbnail/Animal6",
		};

		public static readonly string[] COLLECTION_ANIMAL_THUMBNAIL_PATH = {
			"NewLobby/Collection/Animal0", "NewLobby/Collection/Animal1", "NewLobby/Collection/Animal2", "NewLobby/Collection/Animal3",
			"NewLobby/Collection/Animal4", "NewLobby/Collection/Animal5", "NewLobby/Collection/Animal6",
		};

		/// <summary>
		/// Accessory sprites, the same for every animal.
		/// </summary>
		public static readonly string[] ACC_THUMBNAIL_PATH = {
			"NewLobby/Thumbnail/Acc0", "NewLobby/Thumbnail/Acc1", "NewLobby/Thumbnail/Acc2", "NewLobby/Thumbnail/Acc3",
		};

		/// <summary>
		/// Cash price per [animal, accessory].
		/// </summary>
		public static readonly int[,] ACC_PRICE = {
			{ 10, 20, 30, 40 },
			{ 10, 20, 30, 40 },
			{ 10, 20, 30, 40 },
			{ 10, 20, 30, 40 },
			{ 10, 20, 30, 40 },
			{ 10, 20, 30, 40 },
			{ 10, 20, 30, 40 },
		};

		#endregion

		#region old housing shop

		/// <summary>
		/// Indexed by GLOBAL.iHousingLevel / iPetLevel / iFurnutureLevel (0..MAX_HOUSING_CNT).
		/// </summary>
		public static readonly int[] ROOM_UNLOCK_LEVEL = { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55 };
		public static readonly int[] PET_PRICE = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 };
		public static readonly int[] FURNITURE_PRICE = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 };

		#endregion

		#region achievements

		/// <summary>
		/// Subtypes per type: MINIGAME 0 any clear, 1 RTM, 2 TA, 3 KGO, 4 fail; COIN 0 earned,
		/// 1 spent; HOUSE 0 room, 1 animal, 2 FORTY.
		/// </summary>
		public enum ACHIEVEMENT_TYPE
		{
			MINIGAME = 0,
			COIN = 1,
			FURNITURE = 2,
			HOUSE = 3,
			ANIMAL = 4,
			REWARDAD = 5,
		}

		public enum ACHIEVEMENT_COIN_TYPE
		{
			FURNITURE = 1,
		}

		public enum FURNITURE
		{
			BUY = 0,
			GET = 1,
			CHANGE = 2,
		}

		public enum HOUSE
		{
			FORTY = 2,
		}

		/// <summary>
		/// Subtypes per ACHIEVEMENT_TYPE; together ACHIEVEMENT_MAX rows (AchievementMgr.GetMaxCnt).
		/// </summary>
		public static readonly int[] ACHIEVEMENT_TYPE_CNT = { 5, 2, 3, 3, 1, 1 };
		public const int ACHIEVEMENT_MAX = 15;

		/// <summary>
		/// Tiers per row (at most 11), five as the achievement slot's five stars.
		/// </summary>
		public static readonly int[] ACHIEVEMENT_MAX_CNT = { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5 };

		/// <summary>
		/// Amount that clears each [row, tier].
		/// </summary>
		public static readonly int[,] ACHIEVEMENT_CLEAR = {
			{ 1, 5, 10, 50, 100 },				// MINIGAME 0
			{ 1, 5, 10, 50, 100 },				// MINIGAME 1
			{ 1, 5, 10, 50, 100 },				// MINIGAME 2
			{ 1, 5, 10, 50, 100 },				// MINIGAME 3
			{ 1, 5, 10, 50, 100 },				// MINIGAME 4
			{ 100, 500, 1000, 5000, 10000 },	// COIN 0
			{ 100, 500, 1000, 5000, 10000 },	// COIN 1
			{ 1, 5, 10, 50, 100 },				// FURNITURE 0
			{ 1, 5, 10, 50, 100 },				// FURNITURE 1
			{ 1, 5, 10, 50, 100 },				// FURNITURE 2
			{ 1, 5, 10, 50, 100 },				// HOUSE 0
			{ 1, 5, 10, 50, 100 },				// HOUSE 1
			{ 1, 5, 10, 50, 100 },				// HOUSE 2
			{ 1, 5, 10, 50, 100 },				// ANIMAL 0
			{ 1, 5, 10, 50, 100 },				// REWARDAD 0
		};

		/// <summary>
		/// Reward currency per row: 1 coin, anything else cash.
		/// </summary>
		public static readonly int[] ACHIEVEMENT_REWARDTYPE = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

		/// <summary>
		/// Reward per [row, tier].
		/// </summary>
		public static readonly int[,] ACHIEVEMENT_REWARD = {
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
			{ 100, 200, 300, 400, 500 },
		};

		#endregion

		#region ads and reports

		/// <summary>
		/// Reward type of a rewarded ad (AdmobMgr.AdReward: 0 out of moves, 1 theme change,
		/// 2 furniture, 3 level clear, 4 daily bonus).
		/// </summary>
		public enum ADS_REWARD_TYPE
		{
			FURNITURE = 2,
		}

		/// <summary>
		/// adType of FirebaseMgr.SendAdDataReport.
		/// </summary>
		public enum ADMOB_REWARD_TYPE
		{
			INTERSTITIAL = 1,
			REWARD_VIDEO = 2,
		}

		/// <summary>
		/// action of FirebaseMgr.SendAdDataReport (1 is the start).
		/// </summary>
		public enum ADMOB_LOAD_TYPE
		{
			ENDED = 2,
			FAIL = 3,
		}

		/// <summary>
		/// action of FirebaseMgr.SendRoomDataReport. Callers also send 1-4 as numbers.
		/// </summary>
		public enum ROOM_DATA_REPORT
		{
			COIN = 1,
			END = 5,
		}

		#endregion

		#region table builders

		static int[,,] MakeFurniturePrice()
		{
			int[,,] price = new int[MAX_THEME, 3, 10];
			for (int t = 0; t < MAX_THEME; t++)
			{
				for (int i = 0; i < 10; i++)
				{
					price[t, 0, i] = 100 * (i + 1);
					price[t, 1, i] = 100 * (i + 1);
					price[t, 2, i] = 10 * (i + 1);
				}
			}
			return price;
		}

		static int[,] MakeFurnitureType()
		{
			int[,] type = new int[MAX_THEME, 10];
			for (int t = 0; t < MAX_THEME; t++)
			{
				for (int i = 0; i < 10; i++)
				{
					type[t, i] = 1;
				}
			}
			return type;
		}

		static string[,,] MakeFurnitureName()
		{
			string[] variant = { "A", "B", "C" };
			string[,,] name = new string[MAX_THEME, 3, 10];
			for (int t = 0; t < MAX_THEME; t++)
			{
				for (int v = 0; v < 3; v++)
				{
					for (int i = 0; i < 10; i++)
					{
						name[t, v, i] = "Furniture " + (i + 1) + variant[v];
					}
				}
			}
			return name;
		}

		#endregion
	}
}
