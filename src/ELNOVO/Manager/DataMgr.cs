/*
 * Moves game progress and options between the static fields of GLOBAL and ES2 key/value storage.
 * Start registers the singleton and calls LoadData, which first allocates every GLOBAL array and
 * list and then either reads each stored key or calls DataInit to build a new-player state. The
 * "GAMESAVEDATA" marker decides which of those two paths runs, and a saved tutorial flag of true
 * also sends loading to DataInit. Each Save method writes its own subset of keys, and those key
 * strings must match the ones LoadData reads. Otherwise the saved value is never found and the
 * load default is used instead.
 */
using UnityEngine;
using ES2Types;

namespace ELNOVO.Manager
{
	public class DataMgr : MonoBehaviour
	{
		// 데이타 매니져
		public static DataMgr Inst= null;

		void Start()
		{	// 시작
			Inst= this;

			// GLOBAL's arrays and lists are only allocated inside LoadData, so code that reads
			// them must run after this call.
			LoadData();
		}

		public void SaveOption()
		{	// 옵션 저장
			ES2.Save(ELNOVO.Global.GLOBAL.bBGM, "bBGM");					// BGM
			ES2.Save(ELNOVO.Global.GLOBAL.bSFX, "bSFX");					// SFX

			// The marker is written after both values. LoadOption checks it before it trusts the
			// two stored flags.
			ES2.Save(true, "OPTION_SAVE2");
		}

		public void LoadOption()
		{	// 옵션 로드
			// Without the marker, both sounds default to on. The defaults are saved at once so
			// that the next launch takes the load branch.
			if (ES2.Exists("OPTION_SAVE2"))
			{
				ELNOVO.Global.GLOBAL.bBGM= ES2.Load<bool>("bBGM");
				ELNOVO.Global.GLOBAL.bSFX= ES2.Load<bool>("bSFX");
			}
			else
			{
				ELNOVO.Global.GLOBAL.bBGM= true;
				ELNOVO.Global.GLOBAL.bSFX= true;

                SaveOption();
			}
		}

		/// <summary>
		/// Every container is rebuilt from scratch before either branch runs. The three lists start
		/// empty, which matters because both the load branch and DataInit fill them with Add rather
		/// than by index.
		/// </summary>
		public void LoadData(bool bReset= false)
		{	// 완전 초기화
			LoadOption(); // 옵션 로드
				
			// These two have exactly 3 entries, which matches the fixed 3-step loops in this file
			// and in the save methods.
			ELNOVO.Global.GLOBAL.iGameLevel= new int[3];					
            ELNOVO.Global.GLOBAL.iHousingHave = new int[3];

            ELNOVO.Global.GLOBAL.iRoomIdx = new System.Collections.Generic.List<int>();
            ELNOVO.Global.GLOBAL.iPetIdx = new System.Collections.Generic.List<int>();
            ELNOVO.Global.GLOBAL.iFurnitureIdx = new System.Collections.Generic.List<int>();

            ELNOVO.Global.GLOBAL.bRoomOpened = new bool[ELNOVO.Global.DEFINE.MAX_THEME];
            ELNOVO.Global.GLOBAL.bRoomCompeled = new bool[ELNOVO.Global.DEFINE.MAX_THEME];

            ELNOVO.Global.GLOBAL.iRoomType = new ELNOVO.Global.DEFINE.THEME_EDIT[ELNOVO.Global.DEFINE.MAX_THEME];
            ELNOVO.Global.GLOBAL.iRoomNums = new int[ELNOVO.Global.DEFINE.MAX_THEME];

            ELNOVO.Global.GLOBAL.arrRoomIdx = new int[ELNOVO.Global.DEFINE.MAX_THEME];

            ELNOVO.Global.GLOBAL.iFurnitureCnt = new int[ELNOVO.Global.DEFINE.MAX_THEME];
            ELNOVO.Global.GLOBAL.iFurnitureOpenCnt = new int[ELNOVO.Global.DEFINE.MAX_THEME];
            ELNOVO.Global.GLOBAL.iAnimalCnt = new int[ELNOVO.Global.DEFINE.MAX_THEME];

            // Per theme this holds 4 rows of 10 furniture flags, 10 selected furniture values and
            // 2 pet flags. The literals 4, 10 and 2 are repeated in every loop below and in
            // SaveFurnitureData, so all of them must change together.
            ELNOVO.Global.GLOBAL.bOpenedFurniture = new bool[ELNOVO.Global.DEFINE.MAX_THEME][][];
            ELNOVO.Global.GLOBAL.iSelectedFurniture = new int[ELNOVO.Global.DEFINE.MAX_THEME][];

            ELNOVO.Global.GLOBAL.bOpenedPet = new bool[ELNOVO.Global.DEFINE.MAX_THEME][];
            ELNOVO.Global.GLOBAL.iSelectedPet = new int[ELNOVO.Global.DEFINE.MAX_THEME];


            for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_THEME; ++i)
            {
                ELNOVO.Global.GLOBAL.bOpenedFurniture[i] = new bool[4][];
                ELNOVO.Global.GLOBAL.iSelectedFurniture[i] = new int[10];
                ELNOVO.Global.GLOBAL.bOpenedPet[i] = new bool[2];

                for (int j = 0; j < 4; ++j)
                {
                    ELNOVO.Global.GLOBAL.bOpenedFurniture[i][j] = new bool[10];
                }
            }

            ELNOVO.Global.GLOBAL.iSelectAnimalAcc = new int[ELNOVO.Global.DEFINE.MAX_THEME];
            ELNOVO.Global.GLOBAL.bBuyAcc = new bool[ELNOVO.Global.DEFINE.MAX_THEME][];
            for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_THEME; ++i)
            {
                ELNOVO.Global.GLOBAL.bBuyAcc[i] = new bool[ELNOVO.Global.DEFINE.MAX_ACC];
            }

            ELNOVO.Global.GLOBAL.bGameOpened = new bool[3];
            ELNOVO.Global.GLOBAL.bGameOpenedShow = new bool[3];

            // This marker is written by SaveData, SaveRoom and ClearGame. Its absence is the only
            // thing that marks a first launch.
            if (ES2.Exists("GAMESAVEDATA"))
			{	// 데이타가 있으면
                ELNOVO.Global.GLOBAL.bShowIntro = ES2.Exists("bShowIntro") ? ES2.Load<bool>("bShowIntro") : true;
                ELNOVO.Global.GLOBAL.bFirst = false;
                ELNOVO.Global.GLOBAL.bNewTuto = ES2.Exists("bNewTuto") ? ES2.Load<bool>("bNewTuto") : true;
                ELNOVO.Global.GLOBAL.iNewTutoIdx = ES2.Exists("iNewTutoIdx") ? ES2.Load<int>("iNewTutoIdx") : 0;

                // A missing key is cast from 1 into the GAMETYPE_ORDER enum.
                ELNOVO.Global.GLOBAL.gameTypeOrder = (ELNOVO.Global.DEFINE.GAMETYPE_ORDER)(ES2.Exists("gameTypeOrder") ? ES2.Load<int>("gameTypeOrder") : 1);

                // While the tutorial flag is true, saved progress is discarded and DataInit
                // rebuilds and saves the starting state. That happens on every launch until
                // SaveNewTuto stores false.
                if (ELNOVO.Global.GLOBAL.bNewTuto)
                {
                    DataInit();
                    return;
                }
                else
                {
                    // The play counters restart at 0 on each load, even though ClearGame, FailGame
                    // and SaveData write them.
                    ELNOVO.Global.GLOBAL.iPlayCnt= 0;
                    ELNOVO.Global.GLOBAL.iPlayCnt2 = 0;
                    ELNOVO.Global.GLOBAL.DailyBonusIndex = ES2.Exists("DailyBonusIndex") ? ES2.Load<int>("DailyBonusIndex") : 0;

                    ELNOVO.Global.GLOBAL.iHousingLevel = ES2.Exists("iHousingLevel") ? ES2.Load<int>("iHousingLevel") : 0;
                    ELNOVO.Global.GLOBAL.iPetLevel = ES2.Exists("iPetLevel") ? ES2.Load<int>("iPetLevel") : 0;
                    ELNOVO.Global.GLOBAL.iFurnutureLevel = ES2.Exists("iFurnutureLevel") ? ES2.Load<int>("iFurnutureLevel") : 0;
                    ELNOVO.Global.GLOBAL.iStar = ES2.Exists("iStar") ? ES2.Load<int>("iStar") : 0;

                    for (int i = 0; i < 3; ++i)
                    {
                        ELNOVO.Global.GLOBAL.iGameLevel[i] = ES2.Exists("iGameLevel" + i) ? ES2.Load<int>("iGameLevel" + i) : 0;
                        ELNOVO.Global.GLOBAL.iHousingHave[i] = ES2.Exists("iHousingHave" + i) ? ES2.Load<int>("iHousingHave" + i) : 0;
                    }

                    for (int i = 0; i < 3; ++i)
                    {
                        ELNOVO.Global.GLOBAL.bGameOpened[i] = ES2.Exists("bGameOpened_" + i) ? ES2.Load<bool>("bGameOpened_" + i) : false;
                        ELNOVO.Global.GLOBAL.bGameOpenedShow[i] = ES2.Exists("bGameOpenedShow_" + i) ? ES2.Load<bool>("bGameOpenedShow_" + i) : false;
                    }

                    // Game 0 is forced open and shown whatever the stored flags say.
                    ELNOVO.Global.GLOBAL.bGameOpened[0] = true;
                    ELNOVO.Global.GLOBAL.bGameOpenedShow[0] = true;

                    // This reads MAX_HOUSING_CNT + 1 slots. A missing key gives -1, the same fill
                    // value DataInit uses for slots after the first.
                    for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_HOUSING_CNT + 1; ++i)
                    {
                        ELNOVO.Global.GLOBAL.iRoomIdx.Add( ES2.Exists("iRoomIdx" + i)? ES2.Load<int>("iRoomIdx" + i) : -1);
                        ELNOVO.Global.GLOBAL.iPetIdx.Add( ES2.Exists("iPetIdx" + i) ? ES2.Load<int>("iPetIdx" + i) : -1);
                        ELNOVO.Global.GLOBAL.iFurnitureIdx.Add( ES2.Exists("iFurnitureIdx" + i) ? ES2.Load<int>("iFurnitureIdx" + i) : -1);
                    }

                    ELNOVO.Global.GLOBAL.bFirstPurchase = ES2.Exists("bFirstPurchase") ? ES2.Load<bool>("bFirstPurchase") : true;
                    ELNOVO.Global.GLOBAL.bAdFree = ES2.Exists("bAdFree") ? ES2.Load<bool>("bAdFree") : false;

                    ELNOVO.Global.GLOBAL.iHaveFurnitureCnt = ES2.Exists("iHaveFurnitureCnt") ? ES2.Load<int>("iHaveFurnitureCnt") : 0;
                    ELNOVO.Global.GLOBAL.iHaveAnimalCnt = ES2.Exists("iHaveAnimalCnt") ? ES2.Load<int>("iHaveAnimalCnt") : 0;
                    // The room count defaults to 1 here and in DataInit.
                    ELNOVO.Global.GLOBAL.iHaveRoomCnt = ES2.Exists("iHaveRoomCnt") ? ES2.Load<int>("iHaveRoomCnt") : 1;

                    for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_THEME; ++i)
                    {
                        // A missing selection gives -1, and every missing accessory purchase reads
                        // as false.
                        ELNOVO.Global.GLOBAL.iSelectAnimalAcc[i] = ES2.Exists("iSelectAnimalAcc" + i) ? ES2.Load<int>("iSelectAnimalAcc" + i) : -1;
                        for (int j = 0; j < ELNOVO.Global.DEFINE.MAX_ACC; ++j)
                        {
                            ELNOVO.Global.GLOBAL.bBuyAcc[i][j] = ES2.Exists("bBuyAcc" + i + "_" + j) ? ES2.Load<bool>("bBuyAcc" + i + "_" + j) : false;
                        }
                    }

                    for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_THEME; ++i)
                    {
                        ELNOVO.Global.GLOBAL.iFurnitureCnt[i] = ES2.Exists("iFurnitureCnt" + i) ? ES2.Load<int>("iFurnitureCnt" + i) : 0;
                        ELNOVO.Global.GLOBAL.iAnimalCnt[i] = ES2.Exists("iAnimalCnt" + i) ? ES2.Load<int>("iAnimalCnt" + i) : 0;
                        ELNOVO.Global.GLOBAL.iFurnitureOpenCnt[i] = ES2.Exists("iFurnitureOpenCnt" + i) ? ES2.Load<int>("iFurnitureOpenCnt" + i) : 0;

                        ELNOVO.Global.GLOBAL.bRoomCompeled[i] = ES2.Exists("bRoomCompeled" + i) ? ES2.Load<bool>("bRoomCompeled" + i) : false;
                        ELNOVO.Global.GLOBAL.bRoomOpened[i] = ES2.Exists("bRoomOpened" + i) ? ES2.Load<bool>("bRoomOpened" + i) : false;
                        ELNOVO.Global.GLOBAL.iRoomType[i] = (ELNOVO.Global.DEFINE.THEME_EDIT)(ES2.Exists("iRoomType" + i) ? ES2.Load<int>("iRoomType" + i) : 0);
                        ELNOVO.Global.GLOBAL.iRoomNums[i] = ES2.Exists("iRoomNums" + i) ? ES2.Load<int>("iRoomNums" + i) : -1;
                        // Not read from storage. The order is always rebuilt as the identity, so
                        // theme i maps to i.
                        ELNOVO.Global.GLOBAL.arrRoomIdx[i] =  i;

                        for (int j = 0; j < 10; ++j)
                        {
                            ELNOVO.Global.GLOBAL.iSelectedFurniture[i][j] = ES2.Exists("iSelectedFurniture" + i + "_" + j) ? ES2.Load<int>("iSelectedFurniture" + i + "_" + j) : 0;
                            for (int k = 0; k < 4; ++k)
                            {
                                // Row 0 of each theme's furniture flags is always true. Only rows
                                // 1 to 3 come from storage, so stored values for row 0 are
                                // ignored.
                                if (k == 0)
                                {
                                    ELNOVO.Global.GLOBAL.bOpenedFurniture[i][k][j]= true;
                                }
                                else
                                {
                                    ELNOVO.Global.GLOBAL.bOpenedFurniture[i][k][j] = ES2.Exists("bOpenedFurniture" + i + "_" + k + "_" + j) ? ES2.Load<bool>("bOpenedFurniture" + i + "_" + k + "_" + j) : false;
                                }
                            }
                        }

                        ELNOVO.Global.GLOBAL.iSelectedPet[i] = ES2.Exists("iSelectedPet" + i) ? ES2.Load<int>("iSelectedPet" + i) : -1;
                        // The pet flags are stored under "bRoomOpened{i}_0" and "_1".
                        // SaveAnimalData writes the same keys, so renaming either side breaks the
                        // pair.
                        ELNOVO.Global.GLOBAL.bOpenedPet[i][0] = ES2.Exists("bRoomOpened" + i + "_0") ? ES2.Load<bool>("bRoomOpened" + i + "_0") : false;      // 테마별, 펫 0: 동물, 1: 차량 로 구분
                        ELNOVO.Global.GLOBAL.bOpenedPet[i][1] = ES2.Exists("bRoomOpened" + i + "_1") ? ES2.Load<bool>("bRoomOpened" + i + "_1") : false;      // 테마별, 펫 0: 동물, 1: 차량 로 구분
                    }

                    // A missing coin key gives 1000 here, while DataInit starts new players at 0
                    // coins.
                    ELNOVO.Global.GLOBAL.lCoin = ES2.Exists("lCoin") ? ES2.Load<long>("lCoin") : 1000;
                    ELNOVO.Global.GLOBAL.lCash = ES2.Exists("lCash") ? ES2.Load<long>("lCash") : 0;

                    ELNOVO.Global.GLOBAL.iNewStar = ES2.Exists("iNewStar") ? ES2.Load<int>("iNewStar") : 2;

                    ELNOVO.Global.GLOBAL.iOpenRoomCnt = ES2.Exists("iOpenRoomCnt") ? ES2.Load<int>("iOpenRoomCnt") : 1;
                }
            }
			else
			{
                // No save marker means first launch, so the starting state is built and persisted.
                DataInit();
			}
		}

        /// <summary>
        /// Fills GLOBAL with the new-player state, then calls SaveData. It relies on LoadData
        /// having just allocated the arrays and emptied the lists, and calling it at any other time
        /// would append extra list entries.
        /// </summary>
        private void DataInit()
        {
            ELNOVO.Global.GLOBAL.bFirst = true;
            ELNOVO.Global.GLOBAL.iPlayCnt = 0;
            ELNOVO.Global.GLOBAL.iPlayCnt2 = 0;
            ELNOVO.Global.GLOBAL.bFirstPurchase = true;
            ELNOVO.Global.GLOBAL.DailyBonusIndex = 0;
            ELNOVO.Global.GLOBAL.iStar = 0;

            ELNOVO.Global.GLOBAL.iHousingLevel = 1;
            ELNOVO.Global.GLOBAL.iPetLevel = 1;
            ELNOVO.Global.GLOBAL.iFurnutureLevel = 1;

            for (int i = 0; i < 3; ++i)
            {
                ELNOVO.Global.GLOBAL.iGameLevel[i] = 0;
                ELNOVO.Global.GLOBAL.iHousingHave[i] = 1;
            }

            // Slot 0 gets the starting items (room 0, pet 10, furniture 0), and slots 1 to
            // MAX_HOUSING_CNT get -1. For example, with MAX_HOUSING_CNT = 5 each list ends up with
            // 6 entries.
            ELNOVO.Global.GLOBAL.iRoomIdx.Add(0);
            ELNOVO.Global.GLOBAL.iPetIdx.Add(10);
            ELNOVO.Global.GLOBAL.iFurnitureIdx.Add(0);
            for (int i = 1; i < ELNOVO.Global.DEFINE.MAX_HOUSING_CNT+1; ++i)
            {
                ELNOVO.Global.GLOBAL.iRoomIdx.Add(-1);
                ELNOVO.Global.GLOBAL.iPetIdx.Add(-1);
                ELNOVO.Global.GLOBAL.iFurnitureIdx.Add(-1);
            }

            for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_THEME; ++i)
            {
                ELNOVO.Global.GLOBAL.iFurnitureCnt[i] = 0;
                ELNOVO.Global.GLOBAL.iAnimalCnt[i] = 0;
                ELNOVO.Global.GLOBAL.iFurnitureOpenCnt[i] = 0;

                ELNOVO.Global.GLOBAL.bRoomOpened[i] = false;
                ELNOVO.Global.GLOBAL.bRoomCompeled[i] = false;
                // Every theme starts as not opened with the buy button. Theme 0 is then switched
                // to opened and editable further down.
                ELNOVO.Global.GLOBAL.iRoomType[i] = ELNOVO.Global.DEFINE.THEME_EDIT.THEME_BTN_BUY;
                ELNOVO.Global.GLOBAL.iRoomNums[i] = -1;
                ELNOVO.Global.GLOBAL.arrRoomIdx[i] = i;

                ELNOVO.Global.GLOBAL.iSelectAnimalAcc[i] = -1;
                for (int j = 0; j < ELNOVO.Global.DEFINE.MAX_ACC; ++j)
                {
                    ELNOVO.Global.GLOBAL.bBuyAcc[i][j] = false;
                }

                for (int j = 0; j < 10; ++j)
                {
                    ELNOVO.Global.GLOBAL.iSelectedFurniture[i][j] = 0;
                    for (int k = 0; k < 4; ++k)
                    {
                        if(k==0)
                            ELNOVO.Global.GLOBAL.bOpenedFurniture[i][k][j] = true;
                        else
                            ELNOVO.Global.GLOBAL.bOpenedFurniture[i][k][j] = false;
                    }
                }
                ELNOVO.Global.GLOBAL.iSelectedPet[i] = -1;
                ELNOVO.Global.GLOBAL.bOpenedPet[i][0] = false;
                ELNOVO.Global.GLOBAL.bOpenedPet[i][1] = false;
            }

            ELNOVO.Global.GLOBAL.bGameOpened[0] = true;
            ELNOVO.Global.GLOBAL.bGameOpened[1] = false;
            ELNOVO.Global.GLOBAL.bGameOpened[2] = false;

            ELNOVO.Global.GLOBAL.bGameOpenedShow[0] = true;
            ELNOVO.Global.GLOBAL.bGameOpenedShow[1] = false;
            ELNOVO.Global.GLOBAL.bGameOpenedShow[2] = false;

            // Theme 0 is the one room a new player owns, which matches iHaveRoomCnt = 1 and
            // iOpenRoomCnt = 1.
            ELNOVO.Global.GLOBAL.bRoomOpened[0] = true;
            ELNOVO.Global.GLOBAL.iRoomType[0] = ELNOVO.Global.DEFINE.THEME_EDIT.THEME_BTN_EDIT;
            ELNOVO.Global.GLOBAL.iRoomNums[0] = 1;

            // SaveData does not write bShowIntro or bNewTuto. Until SaveNewTuto runs, the next
            // load falls back to the defaults for those keys, and for bNewTuto that default is
            // true.
            ELNOVO.Global.GLOBAL.bShowIntro = false;
            ELNOVO.Global.GLOBAL.bNewTuto = true;
            ELNOVO.Global.GLOBAL.iNewTutoIdx = 0;

            ELNOVO.Global.GLOBAL.iHaveFurnitureCnt = 0;
            ELNOVO.Global.GLOBAL.iHaveAnimalCnt = 0;
            ELNOVO.Global.GLOBAL.iHaveRoomCnt = 1;
            ELNOVO.Global.GLOBAL.lCoin = 0;
            ELNOVO.Global.GLOBAL.lCash = 0;
            ELNOVO.Global.GLOBAL.iNewStar = 2;

            ELNOVO.Global.GLOBAL.iOpenRoomCnt = 1;
            ELNOVO.Global.GLOBAL.bAdFree = false;

            // Writes GAMESAVEDATA, so later launches take the load branch of LoadData.
            SaveData();
        }

        /// <summary>
        /// Persists one theme's animal state plus the shared animal total. The index must be in
        /// 0..MAX_THEME-1.
        /// </summary>
        public void SaveAnimalData(int index)
        {
            ES2.Save(ELNOVO.Global.GLOBAL.iAnimalCnt[index], "iAnimalCnt" + index);
            ES2.Save(ELNOVO.Global.GLOBAL.iHaveAnimalCnt, "iHaveAnimalCnt");

            ES2.Save(ELNOVO.Global.GLOBAL.iSelectAnimalAcc[index], "iSelectAnimalAcc" + index);

            ES2.Save(ELNOVO.Global.GLOBAL.bOpenedPet[index][0], "bRoomOpened" + index + "_0");
            ES2.Save(ELNOVO.Global.GLOBAL.bOpenedPet[index][1], "bRoomOpened" + index + "_1");

            ES2.Save(ELNOVO.Global.GLOBAL.iSelectedPet[index], "iSelectedPet" + index);
        }

        /// <summary>
        /// Writes all 10 x 4 furniture flags for one theme, row 0 included, although LoadData
        /// forces that row to true on load.
        /// </summary>
        public void SaveFurnitureData(int index)
        {
            ES2.Save(ELNOVO.Global.GLOBAL.iHaveFurnitureCnt, "iHaveFurnitureCnt");
            ES2.Save(ELNOVO.Global.GLOBAL.iFurnitureCnt[index], "iFurnitureCnt" + index);
            ES2.Save(ELNOVO.Global.GLOBAL.iFurnitureOpenCnt[index], "iFurnitureOpenCnt" + index);
            for (int i = 0; i < 10; ++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.iSelectedFurniture[index][i], "iSelectedFurniture" + index + "_" + i);
                for (int j = 0; j < 4; ++j)
                {
                    ES2.Save(ELNOVO.Global.GLOBAL.bOpenedFurniture[index][j][i], "bOpenedFurniture" + index + "_" + j + "_" + i);
                }
            }
        }

        /// <summary>
        /// Stores only the shown flags of the 3 games, not whether they are opened.
        /// </summary>
        public void SaveGameOpendShow()
        {
            for (int i = 0; i < 3; ++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.bGameOpenedShow[i], "bGameOpenedShow_" + i);
            }
        }

        /// <summary>
        /// Persists one theme's room state together with the two room totals shared across all
        /// themes.
        /// </summary>
        public void SaveRoomData(int index)
        {
            ES2.Save(ELNOVO.Global.GLOBAL.iOpenRoomCnt, "iOpenRoomCnt");
            ES2.Save(ELNOVO.Global.GLOBAL.iHaveRoomCnt, "iHaveRoomCnt");
            ES2.Save(ELNOVO.Global.GLOBAL.bRoomCompeled[index], "bRoomCompeled" + index);
            ES2.Save(ELNOVO.Global.GLOBAL.bRoomOpened[index], "bRoomOpened" + index);
            ES2.Save((int)ELNOVO.Global.GLOBAL.iRoomType[index], "iRoomType" + index);
            ES2.Save(ELNOVO.Global.GLOBAL.iRoomNums[index], "iRoomNums" + index);

            ES2.Save(ELNOVO.Global.GLOBAL.arrRoomIdx[index], "arrRoomIdx" + index);
        }

        /// <summary>
        /// Writes the currencies and the ad-free flag, and stores both flag arrays for the 3 games.
        /// </summary>
        public void SaveBalance()
        {
            ES2.Save(ELNOVO.Global.GLOBAL.lCoin, "lCoin");
            ES2.Save(ELNOVO.Global.GLOBAL.lCash, "lCash");

            ES2.Save(ELNOVO.Global.GLOBAL.iNewStar, "iNewStar");
            ES2.Save(ELNOVO.Global.GLOBAL.bAdFree, "bAdFree");

            for (int i = 0; i < 3; ++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.bGameOpened[i], "bGameOpened_" + i);
                ES2.Save(ELNOVO.Global.GLOBAL.bGameOpenedShow[i], "bGameOpenedShow_" + i);
            }
        }

        public void SaveDailyBonusIndex()
        {
            ES2.Save(ELNOVO.Global.GLOBAL.DailyBonusIndex, "DailyBonusIndex");
        }
        /// <summary>
        /// i is the theme index and l is the accessory index, each within the bounds allocated in
        /// LoadData.
        /// </summary>
        public void SaveBoolBuyAcc(int i,int l)
        {
            ES2.Save(ELNOVO.Global.GLOBAL.bBuyAcc[i][l], "bBuyAcc" + i + "_" + l);
        }

        public void SaveNewTuto()
        {
            ES2.Save(ELNOVO.Global.GLOBAL.iNewTutoIdx, "iNewTutoIdx");
            ES2.Save(ELNOVO.Global.GLOBAL.bNewTuto, "bNewTuto");
        }

        /// <summary>
        /// Marks a save as present and stores the star, coin, play counters and per-game levels
        /// after a cleared game.
        /// </summary>
        public void ClearGame()
        {	// 게임 클리어
            ES2.Save(true, "GAMESAVEDATA");

            ES2.Save(ELNOVO.Global.GLOBAL.iNewStar, "iNewStar");
            ES2.Save(ELNOVO.Global.GLOBAL.lCoin, "lCoin");
            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt, "iPlayCnt");
            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt2, "iPlayCnt2");
            for (int i = 0; i < 3; ++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.iGameLevel[i], "iGameLevel" + i);
            }
        }

        /// <summary>
        /// Only the play counters change on a failed game, so only they are written.
        /// </summary>
        public void FailGame()
        {
            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt, "iPlayCnt");
            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt2, "iPlayCnt2");
        }

        /// <summary>
        /// Writes the marker, the three levels, the per-game arrays and housing slots 0 to
        /// MAX_HOUSING_CNT - 1.
        /// </summary>
        public void SaveRoom()
        {
            ES2.Save(true, "GAMESAVEDATA");

            ES2.Save(ELNOVO.Global.GLOBAL.iHousingLevel, "iHousingLevel");
            ES2.Save(ELNOVO.Global.GLOBAL.iPetLevel, "iPetLevel");
            ES2.Save(ELNOVO.Global.GLOBAL.iFurnutureLevel, "iFurnutureLevel");

            for (int i = 0; i < 3; ++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.iGameLevel[i], "iGameLevel" + i);
                ES2.Save(ELNOVO.Global.GLOBAL.iHousingHave[i], "iHousingHave" + i);
            }

            for (int i = 0; i < ELNOVO.Global.DEFINE.MAX_HOUSING_CNT; ++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.iRoomIdx[i], "iRoomIdx" + i);
                ES2.Save(ELNOVO.Global.GLOBAL.iPetIdx[i], "iPetIdx" + i);
                ES2.Save(ELNOVO.Global.GLOBAL.iFurnitureIdx[i], "iFurnitureIdx" + i);
            }
        }

        public void SavePurchase()
        {
            ES2.Save(ELNOVO.Global.GLOBAL.bFirstPurchase, "bFirstPurchase");
        }

        public void SaveData()
        {	// 데이타 세이브
            ES2.Save(true, "GAMESAVEDATA");
            // LoadData never reads this key. It sets bFirst from whether GAMESAVEDATA exists.
            ES2.Save(false, "bFirst");
            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt, "iPlayCnt");
            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt2, "iPlayCnt2");
            ES2.Save(ELNOVO.Global.GLOBAL.iNewStar, "iNewStar"); 
            ES2.Save(ELNOVO.Global.GLOBAL.lCoin, "lCoin");

            for(int i=0;i<3;++i)
            {
                ES2.Save(ELNOVO.Global.GLOBAL.bGameOpened[i], "bGameOpened_" + i);
                ES2.Save(ELNOVO.Global.GLOBAL.bGameOpenedShow[i], "bGameOpenedShow_" + i);
            }
            // SaveRoom writes the marker again and then persists the levels and housing slots.
            SaveRoom();
        }

        public void LoadPushNoti()
        {	// 푸쉬 노티 로드
            // A missing key means notifications are on but not yet set.
            ELNOVO.Global.GLOBAL.bNoti= ES2.Exists("bNoti") ? ES2.Load<bool>("bNoti") : true;
            ELNOVO.Global.GLOBAL.bNotiSet= ES2.Exists("bNotiSet") ? ES2.Load<bool>("bNotiSet") : false;
        }

        public void SavePushNoti()
        {	// 푸쉬 노티 세이브
            ES2.Save(ELNOVO.Global.GLOBAL.bNoti, "bNoti");
            ES2.Save(ELNOVO.Global.GLOBAL.bNotiSet, "bNotiSet");
        }
    }
}
