using System.Collections.Generic;
using System;
using UnityEngine;
using ELNOVO.Manager;

namespace ELNOVO.Global
{
	/// <summary>
	/// Static game state shared by every scene for the whole app run; nothing here resets on a
	/// scene change.
	/// </summary>
	public class GLOBAL
	{
		//data version
		public static int iDataVersion = 10200;	//체크할 버전

		// Setting Data
		public static bool bBGM = true;					// BGM 상태
		public static bool bSFX = true;					// SFX 상태
		public static bool bNoti = true;				// 노티 상태
		public static bool bTouch = true;				// 도움말
		public static bool bFirst = true;				// 앱 실행 후 첫 접속.. 미사용
		public static bool bNotiSet;					// 노티가 설정되어 있는지
		public static bool bDailyRewardShow = true;	// 데일리 보상창을 띄울 것인가

		// Game Data
		public static long lCoin = 1000;				// 코인
		public static string sLocale;					// 지역
		public static int iNewStar = 2;					// 레벨 스타트시 갯수

		// general data
		public static bool bLoading;					// 로딩시 터치 방지
		public static bool bPopupShow;					// 일시정지
		public static bool bSlideShow;					// 슬라이드 팝업 띄움 유무
		public static bool bSlideAni;					// 슬라이드 팝업 에니메이션 유무
		public static DEFINE.SCENE CurrentSceneIdx;		// 현재 씬
		public static DEFINE.SCENE PreviousSceneIdx;	// 이전 씬
		/// <summary>
		/// Logo sets this true on start. Logo and scIntro move to the lobby only while it is true.
		/// </summary>
		public static bool bLoadEnd;					// 로딩 끝남, 사운드 로딩에 사용
		public static bool bFirstPurchase;				// 첫 결제
		public static int DailyBonusIndex;				// 데일리 보상 
		public static int iStar;						// 스타 갯수
		/// <summary>
		/// Default play order for the game types.
		/// </summary>
		public static DEFINE.GAMETYPE_ORDER gameTypeOrder = DEFINE.GAMETYPE_ORDER.R_T_K;
		public static long iCoin;						// 코인
		/// <summary>
		/// Arrays and lists in this class start as null until assigned, so index them only after
		/// they are filled.
		/// </summary>
		public static int[] iGameLevel;                 // 스테이지 클리어 레벨 저장
		public static string[] sPrice; //스토어 원화 가격
		public static DEFINE.GAMETYPE gameType;			//게임타입
		public static string sResultData;
		public static bool bAdReady;
		public static Texture2D ScreenShot;
		public static int iIapIdx;				//구매 idx
		public static int iRewardDay;
		public static int iRewardAllDay;
		public static string sNowdate;
		public static int iClientGroup;
		public static bool bFirstSession;	//델타바이 세션 처음인지
		/// <summary>
		/// DateTime fields default to DateTime.MinValue until set.
		/// </summary>
		public static DateTime tLaunchTime;		//로딩 시작 시간
		public static DateTime tStepTime;		//단계별 시간체크
		public static DateTime tLevelStartTime;	//레벨 시작 시간
		public static DateTime tLevelEndTime;	//레벨 끝난 시간
		public static DEFINE.MODE iMode;
		public static bool bRevers = false;
		public static int[] iLevel;
		public static bool[][] bLevelCleared;
		public static int[][] iLevelPlayCnt;
		public static int[][] iLevelClearCnt;
		public static int[][] iLevelFailCnt;
		public static int iSelectLevel;
		public static int iPlayCnt;
		/// <summary>
		/// Defaults to 0 until set.
		/// </summary>
		public static float UI_SCALE;

		public static int iLevelZone2;				
		public static int iLevel2;				
		public static int iSelectLevelZone2;			
		public static int iSelectLevel2;				
		public static int iPlayCnt2;						
		public static DEFINE.HOUSING_TYPE showHousingType;	//상점 타입
		public static int iShowHousingIdx;	//상점 타입 idx
		public static int iHousingLevel;
		public static int iPetLevel;		
		public static int iFurnutureLevel;	
		public static int[] iHousingHave;	
		public static List<int> iRoomIdx;
		public static List<int> iPetIdx;
		public static List<int> iFurnitureIdx;
		public static DateTime StartTime;
		public static double TotalPlayTime;
		public static double SesseionPlayTime;
		public static double SesseionPlayTimepre;
		/// <summary>
		/// Cash balance. Achievement rewards that are not coin are added here.
		/// </summary>
		public static long lCash;
		public static int[] iRoomNums;
		public static int iSelectedTheme;
		public static int iSelectedRoomNum;
		public static int iSelectFurnitureIdx;
		public static int[] iFurnitureCnt;
		public static int[] iAnimalCnt;
		public static int[] iFurnitureOpenCnt;
		public static bool[] bRoomOpened;
		public static bool[] bRoomCompeled;
		public static int[] arrRoomIdx;
		public static DEFINE.THEME_EDIT[] iRoomType;
		public static DEFINE.LOBBY_MODE LobbyMode;
		/// <summary>
		/// Jagged arrays: each inner array has to be allocated on its own before use.
		/// </summary>
		public static bool[][][] bOpenedFurniture;
		public static bool[][] bOpenedPet;
		public static int[] iSelectedPet;
		public static int iOpenRoomCnt;
		public static int iHaveFurnitureCnt;
		public static int iHaveAnimalCnt;
		public static int iHaveRoomCnt;
		public static int[] iSelectAnimalAcc;
		public static bool[][] bBuyAcc;
		public static bool bAdFree;
		public static bool bNewTuto;				
		public static int iNewTutoIdx;					
		public static int[][] iSelectedFurniture;
		public static bool bShowFurnitureFirst;
		public static bool bSHowRewarded;
		public static bool bSHowInterstitial;
		public static bool[] bGameOpened;                     // 게임 오픈 여부(샵 오픈)
		public static bool[] bGameOpenedShow;                     // 게임 오픈 여부(샵 오픈)
		public static DateTime tEditStartTime;			//편집 시작시간
		public static bool bEditEnter;					//편집진입
		public static bool bCashPurniture;					//캐시로 구매한 것들
		public static bool bAdPurniture;					//광고로 구매한것
		public static bool bChangePurniture;
		public static bool bFirstShowPurniture;					//첫 화면
		public static int iBuyIdx;					//구매할 가구 idx
		public static bool bShowIntro;					//첫 화면
	}
}
