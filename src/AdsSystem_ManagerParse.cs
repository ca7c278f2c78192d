/*
 * Loads the game's ad configuration at start-up, merges it with lists cached on disk, downloads
 * missing cross-promotion images and then hands control to AdsSystem_Manager to move to the next
 * scene. InitParseData first restores three cached lists from binary files. When the backend is
 * active, it then sends three GameSparks property requests one after another, each callback
 * starting the next, and parses a plain HTTP settings string last. Update polls ParseState:
 * EndParse merges the parsed lists into the stored lists by position, saves changed lists and
 * deletes files of dropped entries, and may start download coroutines whose status flags Update
 * watches until all finish. A 10-second watchdog in Update loads the next scene if the sequence
 * has not reached StartGame by then, and PreInitParseData, called from Start, must run before
 * InitParseData because it creates every list the later steps fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System.Net;
using System.Text;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Runs as a Unity component: Update drives the parse state machine, and the image downloads run as
/// coroutines on this object.
/// </summary>
public class AdsSystem_ManagerParse : MonoBehaviour {
  /// <summary>
  /// Selects which list and which cache file a load, save or sync works on; CrossCompany and
  /// CrossGame hold AdsStoreFileRec records, AdsParam holds AdsStoreAdsRec records.
  /// </summary>
  public enum EnumTypeFile { CrossCompany = 0, AdsParam = 1, CrossGame = 2 };
  /// <summary>
  /// Steps polled by Update: Init and PreStartParse mark that requests are in flight, EndParse,
  /// StartLoadFile and EndLoadFile each trigger work in Update, and StartGame ends the sequence and
  /// the watchdog.
  /// </summary>
  public enum EnumParseState { None = 0,
                               Init = 1,
                               PreStartParse = 2,
    StartParse = 3,              // старт фазы парсинга
                               EndParse = 4,
                               StartLoadFile = 5,
                               EndLoadFile = 6,
    StartGame = 7,
  };
  
  /// <summary>
  /// Any value except None and StartGame keeps the watchdog timer in Update running.
  /// </summary>
  public EnumParseState ParseState;
  /// <summary>
  /// Counts request steps: StartNextLoadPackFromParse increments it before choosing, so 1 to 3
  /// select the three GameSparks requests and 4 or more ends the parse.
  /// </summary>
  private int LoadingNumPackage;
  
  /// <summary>
  /// The stored list is the one cached on disk and used afterwards; its Parse twin is rebuilt from
  /// the server each run and merged into it by index in SyncAdsFileStoreWithParse.
  /// </summary>
  public List<AdsStoreFileRec> AdsStoreCrossCompanyList;     // данные перекрестной рекламы (список загруженных)
  public List<AdsStoreFileRec> AdsStoreCrossCompanyListParse; // данные перекрестной рекламы (список распарсиных)

  public List<AdsStoreFileRec> AdsStoreCrossGameList;         // данные перекрестной рекламы игры (список загруженных)
  public List<AdsStoreFileRec> AdsStoreCrossGameListParse;     // данные перекрестной рекламы игры (список распарсиных)

  /// <summary>
  /// Both the GameSparks place blocks and the HTTP settings string append to the Parse list, which
  /// SyncAdsDataStoreWithParse then copies into the stored list.
  /// </summary>
  public List<AdsStoreAdsRec> AdsStoreAdsParamList;          // данные круга показов (список загруженных)
  public List<AdsStoreAdsRec> AdsStoreAdsParamParse;         // данные круга показов (список распарсиных)

  public List<string> AdsStoreShowZones;                     // список зон для отображения

  public List<string> AdsCrossGameOnInSlots;

  public string AdsSettingSystemString = string.Empty;       // строка содержащая список используемых рекламных сетей: GOOGLE/CHARTBOOST/ADCOLONY/FACEBOOK/AMAZON
  /// <summary>
  /// These four settings keep their defaults unless the profile property carries the matching key
  /// with a non-zero value, because GetPropertyIntNvl2 maps zero to the default.
  /// </summary>
  public int InterstitialCircleMode = 0;                     // показ межстраничной рекламы 1-по циклу,2-перекрестный
  public int CrossLogoRefresh = 45;                          // сколько секунд отображать перекрестную рекламу
  public int CrossGameRefresh = 20;                          // сколько секунд отображать перекрестную игру
  public float AdMobRefreshTopBanner = 30;                   // обновление admob банера в топлоадере

  private bool StopTimerTotalTimeInitParse = false;          // остановить таймер (когда выйдет таймаут запуска игры)
  private float TotalTimeInitParse = 0;                      // время таймаута, чтобы запустить игру если что-то не так
  /// <summary>
  /// Update adds frame time to TotalTimeInitParse until it reaches this many seconds; the same
  /// value, times 1000, is the HTTP timeout in GetHtmlFromUri, giving 10000 ms.
  /// </summary>
  private float MaxInitDelayParse = 10f;

  /// <summary>
  /// Stays -1 unless the profile gives a non-zero _CROSSGAME_SHOW_QTY_IN_DAY.
  /// </summary>
  public int QtyShowCrossGameInDay = -1;                        // на сколько дней отображать последнюю перекрестная игру
  /// <summary>
  /// Set from the server: NeedShowCrossGame when any place block enables an entry named CROSSGAME,
  /// NeedShowCrossLogo from the _SHOW_CROSSLOGO flag.
  /// </summary>
  private bool NeedShowCrossGame = false;
  private bool NeedShowCrossLogo = false;

  public static int ErrorValue = -1000000;

  /// <summary>
  /// InitParseData is left to a caller, so the request sequence and its watchdog start only once
  /// that call is made.
  /// </summary>
  void Start()
  {
    StopTimerTotalTimeInitParse = false;       // остановить таймер (когда выйдет таймаут запуска игры)
    NeedShowCrossGame = false;
    NeedShowCrossLogo = false;
    TotalTimeInitParse = 0;       // время таймаута, чтобы запустить игру если что-то не так
    QtyShowCrossGameInDay = -1;   // по умолчанию для кросс игры не показывать таймер запуска

    ParseState = EnumParseState.None;
    LoadingNumPackage = 0;

    PreInitParseData();
  }
  
  /// <summary>
  /// Runs the state machine once per frame; the checks are sequential ifs, so one frame can move
  /// from StartLoadFile to EndLoadFile and straight into AdsFileLoadedCompleted.
  /// </summary>
  void Update()
  {
    // постобработка после запроса метаданных из GS
    if (ParseState == EnumParseState.EndParse)
    {
      // LoadMetaDataFromParseCompleted leaves EndParse at once, so this runs a single time even
      // when it goes on to start downloads.
      LoadMetaDataFromParseCompleted();
    }
    
    // фаза после проверки старта загрузки при старте
    if (ParseState == EnumParseState.StartLoadFile)
    {
      // Only the cross-company list is checked, matching the downloads LoadImagesFromParse starts.
      // A record counts as done when it needs nothing or has status 2; a failed download clears
      // its need flag, so failures also let this phase finish.
      bool AllFilesLoaded = true;
      foreach (AdsStoreFileRec rec in AdsStoreCrossCompanyList)
      {
        if ((rec.IsNeedLoadPic && rec.IsLoadedPic != 2) || (rec.IsNeedLoadAnim && rec.IsLoadedAnim != 2) )
        {
          AllFilesLoaded = false;
        }
      }
      if (AllFilesLoaded)
      {
        ParseState = EnumParseState.EndLoadFile;
      }
    }

    // фаза конец загрузки
    if (ParseState == EnumParseState.EndLoadFile)
    {
      // Saves the cross-company list with its new load statuses and finishes; ParseCompleted moves
      // the state to StartGame, so this runs once.
      AdsFileLoadedCompleted();
     }

    // The timer counts from InitParseData setting Init until ParseCompleted sets StartGame; with
    // the backend inactive the state stays None and no timeout happens.
    if (ParseState != EnumParseState.None && ParseState != EnumParseState.StartGame && !StopTimerTotalTimeInitParse)
    {
      // перехватчик если при старте произошла какая-то ошибка и процесс затянулся
      TotalTimeInitParse += Time.deltaTime;
      if (TotalTimeInitParse >= MaxInitDelayParse)
      {
        // Set before the scene change so the timeout fires only once; later frames skip this
        // block.
        StopTimerTotalTimeInitParse = true;
        if (AdsSystem_Manager.Instance != null)
        {
          // переходим без заморочек
          AdsSystem_Manager.Instance.LoadNextScene();
        }
      }
    }
  }

  //-----------------------------------------------------------------------------------------
  // 0. первич.инициализация при запуске (с запуском уже будет таймер)
  //-----------------------------------------------------------------------------------------
  public void PreInitParseData()
  {
    // Replaces every list with a new empty one, so calling this after InitParseData discards the
    // cached and parsed data.
    StopTimerTotalTimeInitParse = false;
    NeedShowCrossGame = false;
    NeedShowCrossLogo = false;
    TotalTimeInitParse = 0;

    AdsStoreCrossCompanyList = new List<AdsStoreFileRec>();
    AdsStoreCrossCompanyListParse = new List<AdsStoreFileRec>();

    AdsStoreCrossGameList = new List<AdsStoreFileRec>();
    AdsStoreCrossGameListParse = new List<AdsStoreFileRec>();

    AdsStoreAdsParamList = new List<AdsStoreAdsRec>();
    AdsStoreAdsParamParse = new List<AdsStoreAdsRec>();

    AdsStoreShowZones = new List<string>();

    AdsCrossGameOnInSlots = new List<string>();    
  }

  //-----------------------------------------------------------------------------------------
  // 1. запуск инициализации
  //-----------------------------------------------------------------------------------------
  public void InitParseData(bool GS_IsActive)
  {
    // сначала грузим локальные списки рекламы (если не распарсит то будут показываться из локальных списков)
    LoadAdsStoreList(EnumTypeFile.CrossCompany);
    LoadAdsStoreList(EnumTypeFile.CrossGame);
    LoadAdsStoreList(EnumTypeFile.AdsParam);

    // Without an active backend only the cached lists are used; the state stays None, so neither
    // the request sequence nor the watchdog starts.
    if (GS_IsActive)
    {
      // Init starts the watchdog in Update before any request is sent.
      ParseState = EnumParseState.Init;

      // данные о картинках
      LoadMetaDataFromParse();
    }
  }

  //-----------------------------------------------------------------------------------------
  // 2. обработки статуса запроса
  //-----------------------------------------------------------------------------------------
  void StartNextLoadPackFromParse(bool? PrevLoadIsOk)
  {
    // Each request callback calls back here whether it succeeded or not, so a failure skips only
    // that step. Order: 1 the ad profile named by Ads_Settings.APPNAME, 2 CROSSLOGO, 3 CROSSGAME;
    // on the fourth call the HTTP settings are fetched and parsed and EndParse hands over to
    // Update.
    LoadingNumPackage++;
    if (LoadingNumPackage == 1) { LoadMetaDataAdsParamFromGS(Ads_Settings.APPNAME); return; }
    if (LoadingNumPackage == 2) { LoadMetaDataCrossLogoParamFromGS(); return; }
    if (LoadingNumPackage == 3) { LoadMetaDataCrossGameParamFromGS(); return; }

    // GetAdsSetting blocks the calling thread on an HTTP request for up to MaxInitDelayParse
    // seconds before ParseAdsSetting appends its records.
    GetAdsSetting();
    ParseAdsSetting();

    // Update picks this state up on its next frame.
    ParseState = EnumParseState.EndParse;
  }

  /// <summary>
  /// Requests the game's ad profile property. Place blocks are parsed only when ParsingStatusValue
  /// finds _ACTIVE true, but the numeric settings it reads are applied even for an inactive profile
  /// because they are read before the flag.
  /// </summary>
  private void LoadMetaDataAdsParamFromGS(string ProfileName)
  {
      new GetPropertyRequest()
          .SetPropertyShortCode(ProfileName)
          .Send(response =>
      {
          // Every outcome continues the chain with the next step, so a failed profile request
          // leaves AdsStoreAdsParamParse without profile entries.
          if (!response.HasErrors)
          {

              // парсинг
              if (ParsingStatusValue(response.Property))
              {
                  Debug.Log("--------------- PARSING: " + ProfileName);
                  // Each named place adds its enabled networks to AdsStoreAdsParamParse in the
                  // order the block lists them; a missing place only logs a message.
                  ParsingPlaceBlock(response.Property, "TOPBANNER_MAINMENU");
                  ParsingPlaceBlock(response.Property, "TOPBANNER_GAMEPLAY");
                  ParsingPlaceBlock(response.Property, "STARTGAME");
                  ParsingPlaceBlock(response.Property, "BACKTOMAINMENU");
                  ParsingPlaceBlock(response.Property, "STARTGAMEPLAY");
                  ParsingPlaceBlock(response.Property, "WINFREEGAME");
                  ParsingPlaceBlock(response.Property, "WINBONUSGAME");
                  ParsingPlaceBlock(response.Property, "ADDCREDITS");
                  ParsingPlaceBlock(response.Property, "EXITGAME");

                  // ок
                  StartNextLoadPackFromParse(true);
              }
              else
              {
                  StartNextLoadPackFromParse(false);
              }
          }
          else
          {
              // не ок
              StartNextLoadPackFromParse(false);
          }
      });
  }

  /// <summary>
  /// Reads the optional profile settings, each only when its key exists, and returns whether
  /// _ACTIVE is true. A key present with value 0, e.g. _CROSSLOGO_REFRESH = 0, still yields 45,
  /// because GetPropertyIntNvl2 treats zero like a missing value.
  /// </summary>
  bool ParsingStatusValue(GSData Property)
  {
      string fieldName = "_INTERSTITIAL_CIRCLEMODE";
      if (Property.ContainsKey(fieldName))
      {
          InterstitialCircleMode = GetPropertyIntNvl2(Property, fieldName, 0);
      }

      fieldName = "_CROSSLOGO_REFRESH";
      if (Property.ContainsKey(fieldName))
      {
          CrossLogoRefresh = GetPropertyIntNvl2(Property, fieldName, 45);
      }

      fieldName = "_CROSSGAME_REFRESH";
      if (Property.ContainsKey(fieldName))
      {
          CrossGameRefresh = GetPropertyIntNvl2(Property, fieldName, 20);
      }

      fieldName = "_ADMOB_REFRESH_TOPBANNER";
      if (Property.ContainsKey(fieldName))
      {
          // The int result lands in a float field, so a configured 12.7 arrives as 12.
          AdMobRefreshTopBanner = GetPropertyIntNvl2(Property, fieldName, 30);
      }

      fieldName = "_SHOW_CROSSLOGO";
      if (Property.ContainsKey(fieldName))
      {
          NeedShowCrossLogo = GetPropertyBool(Property, fieldName);
      }      

      fieldName = "_CROSSGAME_SHOW_QTY_IN_DAY";
      if (Property.ContainsKey(fieldName))
      {
          QtyShowCrossGameInDay = GetPropertyIntNvl2(Property, fieldName, -1);
      }      

      fieldName = "_ACTIVE";
      if (Property.ContainsKey(fieldName))
      {
          // GetBoolean returns a nullable bool; comparing with true makes a null value count as
          // inactive.
          return Property.GetBoolean(fieldName) == true;
      }
      else
      {
          return false;
      }
  }

  /// <summary>
  /// Fetches the CROSSLOGO property and walks its entries from index 0; the walk calls
  /// StartNextLoadPackFromParse itself when it runs out of entries, so on success the chain
  /// continues from there, not from this callback.
  /// </summary>
  private void LoadMetaDataCrossLogoParamFromGS()
  {
      new GetPropertyRequest()
          .SetPropertyShortCode("CROSSLOGO")
          .Send(response =>
      {
          if (!response.HasErrors)
          {
              LoadMetaDataFileCrossLogoParamFromGS(response.Property, AdsStoreCrossCompanyListParse, "CROSSLOGO", 0);
          }
          else
          {
              StartNextLoadPackFromParse(false);
              // данные не загрузились
          }
      });
  }

  /// <summary>
  /// Same as the logo request but fills the cross-game Parse list, where CreateStoreFileListElement
  /// gives priorities counting down from 1000.
  /// </summary>
  private void LoadMetaDataCrossGameParamFromGS()
  {
      new GetPropertyRequest()
          .SetPropertyShortCode("CROSSGAME")
          .Send(response =>
      {
          if (!response.HasErrors)
          {
              LoadMetaDataFileCrossLogoParamFromGS(response.Property, AdsStoreCrossGameListParse, "CROSSGAME", 0);
          }
          else
          {
              StartNextLoadPackFromParse(false);
              // данные не загрузились
          }
      });
  }

    // чтение параметра простого
    string GetPropertyString(GSData Property, string PropertyName)
    {
        return Property.GetString(PropertyName);
    }
    
    /// <summary>
    /// A null result, from a missing or non-boolean value, counts as false.
    /// </summary>
    bool GetPropertyBool(GSData Property, string PropertyName)
    {
        bool? BoolField = Property.GetBoolean(PropertyName);
        if (!BoolField.HasValue) { BoolField = false; }
        return BoolField.Value;
    }

    /// <summary>
    /// Reads the value as a string and parses it; anything that does not parse, such as an empty or
    /// missing value, yields 0. Integer record fields truncate this float, so 24.9 frames become
    /// 24.
    /// </summary>
    float GetPropertyFloat(GSData Property, string PropertyName)
    {
        string NumberStr = Property.GetString(PropertyName);
        float Number = 0;

        if (float.TryParse(NumberStr, out Number))
        {
            return Number;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns DefValue when the number is missing or exactly zero, otherwise truncates toward
    /// zero: 7.9 gives 7, -1.5 gives -1. A configured 0 therefore can never be set through this
    /// reader.
    /// </summary>
    int GetPropertyIntNvl2(GSData Property, string PropertyName, int DefValue)
    {
        float? NumberField = Property.GetNumber(PropertyName);

        if (!NumberField.HasValue || NumberField == 0)
        {
            return DefValue;
        }
        return (int)NumberField.Value;
    }

    /// <summary>
    /// Adds a record only if the entry's ACTIVE flag is true. Id is the entry's position in the
    /// property, so ids can skip numbers where entries were inactive or not GSData, and they name
    /// the image files on disk. Priority is the position for cross-company entries and 1000 minus
    /// it for cross-game, e.g. position 2 gives 998.
    /// </summary>
    void CreateStoreFileListElement(GSData gsData, List<AdsStoreFileRec> StoreFileList, int IndexFile, string KeyValue, string PicUrl, string AnimUrl)
    {
        if (GetPropertyBool(gsData, "ACTIVE"))
        {
            AdsStoreFileRec rec = new AdsStoreFileRec();

            rec.Id = IndexFile;
            // The target list is recognised by reference, so only the AdsStoreCrossGameListParse
            // instance gets the countdown priorities.
            if (StoreFileList == AdsStoreCrossGameListParse)
            {
                rec.Priority = 1000 - IndexFile;
            }
            else
            {
                rec.Priority = IndexFile;
            }

            rec.Name = KeyValue;
            rec.PicUrl = PicUrl;
            rec.NetUrl = GetPropertyString(gsData, "NetUrl");
            rec.AnimationUrl = AnimUrl;
            rec.AnimPosX = GetPropertyFloat(gsData, "AnimPosX");
            rec.AnimPosY = GetPropertyFloat(gsData, "AnimPosY");
            rec.TotalQtyFrames = (int)GetPropertyFloat(gsData, "TotalQtyFrames");
            rec.VertLineQtyFrames = (int)GetPropertyFloat(gsData, "VertLineQtyFrames");
            rec.WidthFrame = (int)GetPropertyFloat(gsData, "WidthFrame");
            rec.DelayTimeBeforeAnim = GetPropertyFloat(gsData, "DelayTimeBeforeAnim");
            rec.TimeShowedImage = GetPropertyFloat(gsData, "TimeShowedImage");
            rec.AnimNeedPlayBack = GetPropertyBool(gsData, "AnimNeedPlayBack");
            rec.DurationFadeBeforeShow = GetPropertyFloat(gsData, "DurationFadeBeforeShow");
            rec.DurationFadeAfterShow = GetPropertyFloat(gsData, "DurationFadeAfterShow");
            rec.FadesAllFrame = (int)GetPropertyFloat(gsData, "FadesAllFrame");
            rec.DeltaTimeBetweenAnim = GetPropertyFloat(gsData, "DeltaTimeBetweenAnim");
            rec.TimeCoefShowBanner = GetPropertyFloat(gsData, "TimeCoefShowBanner");

            StoreFileList.Add(rec);
        }
    }

    /// <summary>
    /// Handles the one entry at position IndexFile per call and recurses with IndexFile + 1 from
    /// the download callbacks, so entries are processed strictly one after another. Each call
    /// enumerates BaseData from the start to reach that position, relying on the same enumeration
    /// order every time. Once IndexFile passes the last entry, it resumes the request chain.
    /// </summary>
    private void LoadMetaDataFileCrossLogoParamFromGS(GSData Property, List<AdsStoreFileRec> StoreFileList, string TypeFileList, int IndexFile)
    {
        int ElementIndex = 0;
        // циклическая обработка если возможно асинхронно (может и не получатся из-за кучи асинхронных ассетов)
        if (IndexFile < Property.BaseData.Count)
        {
            foreach (KeyValuePair<string, object> item in Property.BaseData)
            {
                if (ElementIndex == IndexFile)
                {
                    // перебор всех архивов проверяем если GSData значит это точка входа сформированная в GS
                    if (item.Value.GetType() == typeof(GSData))
                    {
                        GSData gsData = (GSData)item.Value;
                        if (GetPropertyBool(gsData, "ACTIVE"))
                        {
                            // ключ не должен быть с индексом - уже точек входа будет несколько один ключ (для связи многих в многие)
                            String keyValue = item.Key;
                            // Downloadable short codes combine list type and entry key, e.g. list
                            // CROSSLOGO and key X give CROSSLOGO_X_PIC and CROSSLOGO_X_ANIM.
                            string keyPic = TypeFileList + "_" + item.Key + "_PIC";
                            string keyAnim = TypeFileList + "_" + item.Key + "_ANIM";

                            // асинхронный вызов конечного адреса ассета
                            new GetDownloadableRequest().SetShortCode(keyPic)
                                .Send(response_pic =>
                                {
                                    // Without a picture the entry is skipped and never added; only
                                    // the picture is required.
                                    if (!response_pic.HasErrors)
                                    {
                                        // чтение анимации
                                        new GetDownloadableRequest().SetShortCode(keyAnim)
                                            .Send(response_anim =>
                                            {
                                                if (!response_anim.HasErrors)
                                                {
                                                    // Both URLs from the backend go into the record;
                                                    // their query part is cut off later when comparing
                                                    // with the cached URL.
                                                    CreateStoreFileListElement(gsData, StoreFileList, IndexFile, keyValue, response_pic.Url, response_anim.Url);

                                                    LoadMetaDataFileCrossLogoParamFromGS(Property, StoreFileList, TypeFileList, IndexFile + 1);
                                                }
                                                else
                                                {
                                                    // An entry without animation is still added, with an
                                                    // empty AnimationUrl, which the sync treats as
                                                    // nothing to download.
                                                    CreateStoreFileListElement(gsData, StoreFileList, IndexFile, keyValue, response_pic.Url, String.Empty);

                                                    LoadMetaDataFileCrossLogoParamFromGS(Property, StoreFileList, TypeFileList, IndexFile + 1);
                                                }
                                            });

                                    }
                                    else
                                    {
                                        LoadMetaDataFileCrossLogoParamFromGS(Property, StoreFileList, TypeFileList, IndexFile + 1);
                                    }
                                });
                        }
                        else
                        {
                            // Inactive or non-GSData entries advance at once; break stops this
                            // scan because the recursive call has already handled every later
                            // entry.
                            LoadMetaDataFileCrossLogoParamFromGS(Property, StoreFileList, TypeFileList, IndexFile + 1);
                            break;
                        }
                    }
                    else
                    {
                        LoadMetaDataFileCrossLogoParamFromGS(Property, StoreFileList, TypeFileList, IndexFile + 1);
                        break;
                    }
                }
                ElementIndex++;
            }
        }
        else
        {
            StartNextLoadPackFromParse(true);
        }
    }

    /// <summary>
    /// Adds one AdsStoreAdsRec per entry of the place block whose value is the boolean true,
    /// numbering priorities 1, 2, 3 in enumeration order. False or non-boolean entries are skipped
    /// without using a number, e.g. true, false, true give priorities 1 and 2.
    /// </summary>
    private void ParsingPlaceBlock(GSData Property, string PlaceName)
    {
        if (Property.ContainsKey(PlaceName))
        {
            GSData Row = Property.GetGSData(PlaceName);
            int Priority = 1;
            foreach (KeyValuePair<string, object> item in Row.BaseData)
            {
                if ((item.Value.GetType() == typeof(bool)) && (bool)item.Value)
                {
                    AdsStoreAdsRec rec = new AdsStoreAdsRec();

                    rec.Name = item.Key;
                    rec.Place = PlaceName;
                    rec.Priority = Priority;
                    rec.BlockName = string.Empty;
                    rec.IsSync = true;

                    AdsStoreAdsParamParse.Add(rec);
                    Priority++;
                    if (rec.Name == "CROSSGAME")
                    {
                        NeedShowCrossGame = true;
                    }
                }
            }
        }
        else
        {
            Debug.Log("not found key: " + PlaceName);
        }
    }

    //-----------------------------------------------------------------------------------------
    // 3. начало загрузки метаданных из GS
    //-----------------------------------------------------------------------------------------

    void LoadMetaDataFromParse()
    {
        // Resets the step counter so the first StartNextLoadPackFromParse call sends request 1.
        ParseState = EnumParseState.PreStartParse;
        LoadingNumPackage = 0;
        StartNextLoadPackFromParse(null);
    }

    //-----------------------------------------------------------------------------------------
    // 4. окончание загрузки метаданных из GS
    //-----------------------------------------------------------------------------------------

    // обработка метаданных после загрузки всех пакетов
    void LoadMetaDataFromParseCompleted()
    {
        // Leaving EndParse stops Update from calling this again. The syncs below run even when
        // every request failed; with empty Parse lists they remove all stored records and delete
        // their files.
        ParseState = EnumParseState.None;

        // 1.1 синхронизация данных рекламных изображений (ваще обои)
        SyncAdsFileStoreWithParse(EnumTypeFile.CrossCompany);
        SyncAdsFileStoreWithParse(EnumTypeFile.CrossGame);

        // 1.2 синхронизация данных круга показа рекламы
        SyncAdsDataStoreWithParse();

        // 1.3 Проверка есть ли надо ли загружать файлы (этот шаг можно отделить от всего процесса для оптимизации)
        bool IsAnyNeedLoadFile = CheckNeedLoadImages();

        // 2. При старте только текстуры, остальное используем локальные файлым кросс реклам по чуть-чуть будем загружать

        if (IsAnyNeedLoadFile)
        {
            // CheckInternetConnection is a blocking request of up to 10 s; when it fails,
            // downloads are skipped and the game starts with the files already present, the need
            // flags staying set in memory.
            if (CheckInternetConnection())
                LoadImagesFromParse();
            else
                ParseCompleted();
        }
        else
        {
            ParseCompleted();
        }
    }

    void LoadMetaDataOthersParamFromParse()
    {
    }

    void LoadMetaDataAdsParamFromParse()
    {
    }

    //-----------------------------------------------------------------------------------------
    // Общие функции для чтения записи с файла с диска во внутреннюю память
    //-----------------------------------------------------------------------------------------

    public void SaveAdsStoreList(EnumTypeFile TypeFile)
    {
        // Writes the whole chosen list with BinaryFormatter to a fixed file name under
        // persistentDataPath, replacing any earlier file; LoadAdsStoreList reads the same names
        // back.
        string FileName = string.Empty;

        switch (TypeFile)
        {
            case EnumTypeFile.CrossCompany: FileName = "data_company.dat"; break;
            case EnumTypeFile.AdsParam: FileName = "data_adsparam.dat"; break;
            case EnumTypeFile.CrossGame: FileName = "data_crossgame.dat"; break;
            default:
                return;
        }
        BinaryFormatter bf = new BinaryFormatter();
        //Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
        FileStream file = File.Create(Application.persistentDataPath + "/" + FileName);
        //serialize the ads data list into the file

        if (TypeFile == EnumTypeFile.CrossCompany) bf.Serialize(file, AdsStoreCrossCompanyList);
        if (TypeFile == EnumTypeFile.AdsParam) bf.Serialize(file, AdsStoreAdsParamList);
        if (TypeFile == EnumTypeFile.CrossGame) bf.Serialize(file, AdsStoreCrossGameList);

        //close file stream
        file.Close();
    }

    private void LoadAdsStoreList(EnumTypeFile TypeFile)
    {
        // Replaces a stored list with the file's contents only when the file exists and
        // deserializes; otherwise the list keeps what PreInitParseData gave it.
        string FileName = string.Empty;

        switch (TypeFile)
        {
            case EnumTypeFile.CrossCompany: FileName = "data_company.dat"; break;
            case EnumTypeFile.AdsParam: FileName = "data_adsparam.dat"; break;
            case EnumTypeFile.CrossGame: FileName = "data_crossgame.dat"; break;
            default:
                return;
        }

        if (File.Exists(Application.persistentDataPath + "/" + FileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits which types the file may create; a rejected type raises
            // SerializationException, which the catch below absorbs.
            bf.Binder = new AdsStoreSerializationBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/" + FileName, FileMode.Open);

            try
            {
                if (TypeFile == EnumTypeFile.CrossCompany) AdsStoreCrossCompanyList = (List<AdsStoreFileRec>)bf.Deserialize(file);
                if (TypeFile == EnumTypeFile.AdsParam) AdsStoreAdsParamList = (List<AdsStoreAdsRec>)bf.Deserialize(file);
                if (TypeFile == EnumTypeFile.CrossGame) AdsStoreCrossGameList = (List<AdsStoreFileRec>)bf.Deserialize(file);
            }
            catch (SerializationException)
            {
                // a damaged list stays empty; the next sync saves it anew
            }
            finally
            {
                file.Close();
            }
        }
    }

    // ограничение типов при чтении сохраненных списков
    private sealed class AdsStoreSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the assembly-qualified name and throws SerializationException for an unknown or
        /// disallowed type, which aborts the whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowedType(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Allows arrays and List&lt;T&gt; whose element types are allowed, plus primitives, enums,
        /// string, DateTime, decimal and the two record types. The check recurses, so
        /// List&lt;AdsStoreFileRec&gt; passes while List&lt;object&gt; or Dictionary&lt;string,
        /// int&gt; fails.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray) return IsAllowedType(type.GetElementType());
            if (type.IsGenericType)
            {
                if (type.GetGenericTypeDefinition() != typeof(List<>)) return false;
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowedType(arg)) return false;
                }
                return true;
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)
                || type == typeof(AdsStoreFileRec) || type == typeof(AdsStoreAdsRec);
        }
    }

    //-----------------------------------------------------------------------------------------
    // Обработки загуженных после рестарта данных (нет смысла сразу дергать)
    //-----------------------------------------------------------------------------------------

    private void SyncAdsFileStoreWithParse(EnumTypeFile TypeFile)
    {
        // Merges a Parse list into its stored list by position, not by name: parse entry i updates
        // stored entry i but keeps the stored Id, so image files stay named after the old Id.
        // Extra parse entries are appended as new records needing download, stored entries with no
        // counterpart are removed with their files, and the list is saved only when something
        // changed.
        bool NeedSave = false;
        List<AdsStoreFileRec> ParseList;
        List<AdsStoreFileRec> StoreList;

        if (TypeFile == EnumTypeFile.CrossCompany)
        {
            ParseList = AdsStoreCrossCompanyListParse;
            StoreList = AdsStoreCrossCompanyList;

        }
        else if (TypeFile == EnumTypeFile.CrossGame)
        {
            ParseList = AdsStoreCrossGameListParse;
            StoreList = AdsStoreCrossGameList;
        }
        else
        {
            return;
        }

        // сбрасываем метки синхронизация и метки загружать
        foreach (AdsStoreFileRec rec in StoreList)
        {
            // Clearing these first means only entries matched below keep IsSync, and only changed
            // URLs or missing files request a download.
            rec.IsSync = false;
            rec.IsNeedLoadPic = false;
            rec.IsNeedLoadAnim = false;
        }

        for (int i = 0; i < ParseList.Count; i++)
        {
            AdsStoreFileRec Elem = null;
            AdsStoreFileRec ElemFromParse = ParseList[i];

            if (i < StoreList.Count)
            {
                Elem = StoreList[i];

                // синхронизация файлов
                if (Elem.Priority != ElemFromParse.Priority) { Elem.Priority = ElemFromParse.Priority; NeedSave = true; }
                if (Elem.Name != ElemFromParse.Name) { Elem.Name = ElemFromParse.Name; NeedSave = true; }

                // A picture is fetched again when the URL without its query differs, the local
                // file is missing, or it was never loaded while a URL exists. E.g. path?sig=1 and
                // path?sig=2 compare equal and trigger nothing by themselves.
                if (UrlCutGameSpark(Elem.PicUrl) != UrlCutGameSpark(ElemFromParse.PicUrl) ||
                    !System.IO.File.Exists(GetDestFileName(TypeFile, Elem.Id)) ||
                    ((Elem.IsLoadedPic == 0) && ElemFromParse.PicUrl != string.Empty))
                {
                    Elem.PicUrl = ElemFromParse.PicUrl;
                    Elem.IsNeedLoadPic = true;
                    Elem.IsLoadedPic = 0;
                    NeedSave = true;
                }
                if (Elem.NetUrl != ElemFromParse.NetUrl) { Elem.NetUrl = ElemFromParse.NetUrl; NeedSave = true; }

                string DestAnim = GetDestAnimFileName(TypeFile, Elem.Id);
                if (UrlCutGameSpark(Elem.AnimationUrl) != UrlCutGameSpark(ElemFromParse.AnimationUrl) ||
                    !System.IO.File.Exists(DestAnim) ||
                    ((Elem.IsLoadedAnim == 0) && ElemFromParse.AnimationUrl != string.Empty))
                {
                    Elem.AnimationUrl = ElemFromParse.AnimationUrl;
                    Elem.IsNeedLoadAnim = true;
                    Elem.IsLoadedAnim = 0;
                    // An empty new animation URL deletes the old animation file and requests no
                    // download.
                    if (Elem.AnimationUrl == null || Elem.AnimationUrl == String.Empty)
                    {
                        if (System.IO.File.Exists(DestAnim))
                        {
                            System.IO.File.Delete(DestAnim);
                        }
                        Elem.IsNeedLoadAnim = false;
                    }
                    NeedSave = true;
                }
                if (Elem.AnimPosX != ElemFromParse.AnimPosX) { Elem.AnimPosX = ElemFromParse.AnimPosX; NeedSave = true; }
                if (Elem.AnimPosY != ElemFromParse.AnimPosY) { Elem.AnimPosY = ElemFromParse.AnimPosY; NeedSave = true; }
                if (Elem.TotalQtyFrames != ElemFromParse.TotalQtyFrames) { Elem.TotalQtyFrames = ElemFromParse.TotalQtyFrames; NeedSave = true; }
                if (Elem.VertLineQtyFrames != ElemFromParse.VertLineQtyFrames) { Elem.VertLineQtyFrames = ElemFromParse.VertLineQtyFrames; NeedSave = true; }
                if (Elem.WidthFrame != ElemFromParse.WidthFrame) { Elem.WidthFrame = ElemFromParse.WidthFrame; NeedSave = true; }
                if (Elem.DelayTimeBeforeAnim != ElemFromParse.DelayTimeBeforeAnim) { Elem.DelayTimeBeforeAnim = ElemFromParse.DelayTimeBeforeAnim; NeedSave = true; }
                if (Elem.TimeShowedImage != ElemFromParse.TimeShowedImage) { Elem.TimeShowedImage = ElemFromParse.TimeShowedImage; NeedSave = true; }

                if (Elem.AnimNeedPlayBack != ElemFromParse.AnimNeedPlayBack) { Elem.AnimNeedPlayBack = ElemFromParse.AnimNeedPlayBack; NeedSave = true; }
                if (Elem.DurationFadeBeforeShow != ElemFromParse.DurationFadeBeforeShow) { Elem.DurationFadeBeforeShow = ElemFromParse.DurationFadeBeforeShow; NeedSave = true; }
                if (Elem.DurationFadeAfterShow != ElemFromParse.DurationFadeAfterShow) { Elem.DurationFadeAfterShow = ElemFromParse.DurationFadeAfterShow; NeedSave = true; }
                if (Elem.FadesAllFrame != ElemFromParse.FadesAllFrame) { Elem.FadesAllFrame = ElemFromParse.FadesAllFrame; NeedSave = true; }
                if (Elem.DeltaTimeBetweenAnim != ElemFromParse.DeltaTimeBetweenAnim) { Elem.DeltaTimeBetweenAnim = ElemFromParse.DeltaTimeBetweenAnim; NeedSave = true; }
                if (Elem.TimeCoefShowBanner != ElemFromParse.TimeCoefShowBanner) { Elem.TimeCoefShowBanner = ElemFromParse.TimeCoefShowBanner; NeedSave = true; }

                // Marks the record as matched so the removal pass keeps it.
                Elem.IsSync = true;
            }
            else
            {
                // New records are flagged for both downloads; an empty animation URL turns the
                // animation flag back off.
                ElemFromParse.IsSync = true;
                ElemFromParse.IsNeedLoadPic = true;
                ElemFromParse.IsNeedLoadAnim = true;
                ElemFromParse.IsLoadedPic = 0;
                ElemFromParse.IsLoadedAnim = 0;

                if (ElemFromParse.AnimationUrl == null || ElemFromParse.AnimationUrl == String.Empty) ElemFromParse.IsNeedLoadAnim = false;
                StoreList.Add(ElemFromParse);
                NeedSave = true;
            }
        }

        // Walks backwards so RemoveAt does not shift entries still to be visited.
        for (int i = StoreList.Count - 1; i >= 0; i--)
        {
            AdsStoreFileRec Elem = StoreList[i];
            if (!Elem.IsSync)
            {
                string FileName = GetDestFileName(TypeFile, Elem.Id);
                if (System.IO.File.Exists(FileName)) System.IO.File.Delete(FileName);
                FileName = GetDestAnimFileName(TypeFile, Elem.Id);
                if (System.IO.File.Exists(FileName)) System.IO.File.Delete(FileName);
                StoreList.RemoveAt(i);
                NeedSave = true;
            }
        }

        if (NeedSave)
        {
            SaveAdsStoreList(TypeFile);
        }

    }
    /// <summary>
    /// Отрезаем ключи доступа к складу GameSpark
    /// </summary>
    private string UrlCutGameSpark(string UrlStr)
    {
        // Drops everything from the first '?', e.g. a/b.png?sig=1 becomes a/b.png, so only the
        // path is compared.
        int idx = UrlStr.IndexOf("?");
        if (idx != -1)
        {
            return UrlStr.Substring(0, idx);
        }
        return UrlStr;
    }

    /// <summary>
    /// The same positional merge for the ad rotation list, comparing Name, Priority, Place and
    /// BlockName; no files are involved. Stored records beyond the parsed count disappear, e.g. 5
    /// stored and 3 parsed leave 3.
    /// </summary>
    private void SyncAdsDataStoreWithParse()
    {
        bool NeedSave = false;
        // сбрасываем метки синхронизация и метки загружать
        foreach (AdsStoreAdsRec rec in this.AdsStoreAdsParamList)
        {
            rec.IsSync = false;
        }
        for (int i = 0; i < AdsStoreAdsParamParse.Count; i++)
        {
            AdsStoreAdsRec Elem = null;
            AdsStoreAdsRec ElemFromParse = AdsStoreAdsParamParse[i];

            if (i < AdsStoreAdsParamList.Count)
            {
                Elem = AdsStoreAdsParamList[i];

                // синхронизация файлов
                if (Elem.Name != ElemFromParse.Name ||
                    Elem.Priority != ElemFromParse.Priority ||
                    Elem.Place != ElemFromParse.Place ||
                    Elem.BlockName != ElemFromParse.BlockName)
                {
                    Elem.Name = ElemFromParse.Name;
                    Elem.Priority = ElemFromParse.Priority;
                    Elem.Place = ElemFromParse.Place;
                    Elem.BlockName = ElemFromParse.BlockName;
                    NeedSave = true;
                }
                Elem.IsSync = true;
            }
            else
            {
                ElemFromParse.IsSync = true;
                AdsStoreAdsParamList.Add(ElemFromParse);
                NeedSave = true;
            }
        }

        for (int i = AdsStoreAdsParamList.Count - 1; i >= 0; i--)
        {
            AdsStoreAdsRec Elem = AdsStoreAdsParamList[i];
            if (!Elem.IsSync)
            {
                AdsStoreAdsParamList.RemoveAt(i);
                NeedSave = true;
            }
        }

        // The list is saved before the flags are cleared below, so the file keeps IsSync true on
        // saved records while memory ends with all false.
        if (NeedSave)
        {
            SaveAdsStoreList(EnumTypeFile.AdsParam);
        }

        // сбрасываем метки синхронизация и метки загружать
        foreach (AdsStoreAdsRec rec in this.AdsStoreAdsParamList)
        {
            rec.IsSync = false;
        }
    }

    //-----------------------------------------------------------------------------------------
    // Обработка загрузки перекрестных файлов (только для кросс рекламы)
    //-----------------------------------------------------------------------------------------

    private bool CheckNeedLoadImages()
    {
        // Only the cross-company list decides whether downloads run; cross-game records are not
        // checked here.
        bool IsAnyNeedLoadFile = false;
        for (int i = AdsStoreCrossCompanyList.Count - 1; i >= 0; i--)
        {
            AdsStoreFileRec Elem = AdsStoreCrossCompanyList[i];
            if (Elem.IsNeedLoadPic || Elem.IsNeedLoadAnim)
            {
                IsAnyNeedLoadFile = true;
                break;
            }
        }
        return IsAnyNeedLoadFile;
    }

    /// <summary>
    /// StartCoroutine runs each coroutine up to its first yield, so every started record has status
    /// 1 before the state becomes StartLoadFile and Update begins checking.
    /// </summary>
    private void LoadImagesFromParse()
    {
        for (int i = AdsStoreCrossCompanyList.Count - 1; i >= 0; i--)
        {
            AdsStoreFileRec Elem = AdsStoreCrossCompanyList[i];
            if (Elem.IsNeedLoadPic)
            {
                string DestFileName = GetDestFileName(EnumTypeFile.CrossCompany, Elem.Id);
                StartCoroutine(LoadOneImageFromParse(Elem.PicUrl, DestFileName, Elem, false));
            }
            if (Elem.IsNeedLoadAnim)
            {
                string DestFileName = GetDestAnimFileName(EnumTypeFile.CrossCompany, Elem.Id);
                StartCoroutine(LoadOneImageFromParse(Elem.AnimationUrl, DestFileName, Elem, true));
            }
        }
        ParseState = EnumParseState.StartLoadFile;
    }

    /// <summary>
    /// Downloads one image and stores it as PNG at DestFileName. Status goes from 0 to 1 at start,
    /// then to 2 on success or back to 0 on error; the need flag is cleared either way so Update's
    /// wait can end.
    /// </summary>
    IEnumerator LoadOneImageFromParse(string SourceUrl, string DestFileName, AdsStoreFileRec FileRec, bool IsAnimation)
    {
        // Start a download of the given URL
        if (IsAnimation)
        {
            FileRec.IsLoadedAnim = 1;  // Download is now in progress...
        } else
        {
            FileRec.IsLoadedPic = 1;  // Download is now in progress...
        }
        // The 2x2 size is only a starting size; LoadImageIntoTexture resizes the texture to the
        // downloaded image.
        Texture2D texture = new Texture2D(2, 2);
        
        WWW tw = new WWW(SourceUrl);
        // Wait for download to complete
        yield return tw;

        tw.LoadImageIntoTexture(texture);
       
        bool hasError = tw.error != null;
        tw.Dispose();
        tw = null;
       
        if (!hasError)
        {
            // Re-encoding writes PNG data whatever format was downloaded, matching the .png names
            // of the destination paths.
            byte[] bytes = texture.EncodeToPNG();
            System.IO.File.WriteAllBytes(DestFileName, bytes);

            if (IsAnimation) { FileRec.IsNeedLoadAnim = false; FileRec.IsLoadedAnim = 2;} else { FileRec.IsNeedLoadPic = false; FileRec.IsLoadedPic = 2; }
        }
        else
        {
            Debug.Log("ERROR LOAD FILE " + SourceUrl);
            if (IsAnimation) { FileRec.IsNeedLoadAnim = false; FileRec.IsLoadedAnim = 0; } else { FileRec.IsNeedLoadPic = false; FileRec.IsLoadedPic = 0; }
        }
       
        Destroy(texture); // затирает оригинал и мы собственно не можем читать кривой текстурой с диска
    }

    /// <summary>
    /// Saving keeps the load statuses so the next run's sync can tell which files were fetched.
    /// </summary>
    void AdsFileLoadedCompleted()
    {
        SaveAdsStoreList(EnumTypeFile.CrossCompany);
        ParseCompleted();
    }

    /// <summary>
    /// Builds the local picture path from list type and record Id, e.g. CrossCompany with Id 3
    /// gives persistentDataPath/CrossComp_3.png; AdsParam has no files and returns null.
    /// </summary>
    public string GetDestFileName(EnumTypeFile TypeFile, int Id)
    {
        if (TypeFile == EnumTypeFile.CrossCompany)
        {
            return Application.persistentDataPath + "/" + "CrossComp_" + Id.ToString() + ".png";
        }
        else if (TypeFile == EnumTypeFile.CrossGame)
        {
            return Application.persistentDataPath + "/" + "CrossGame_" + Id.ToString() + ".png";
        }
        return null;
    }

    /// <summary>
    /// The animation counterpart: Id 3 gives CrossComp_3_Anim.png or CrossGame_3_Anim.png, and null
    /// for AdsParam.
    /// </summary>
    public string GetDestAnimFileName(EnumTypeFile TypeFile, int Id)
    {
        if (TypeFile == EnumTypeFile.CrossCompany)
        {
            return Application.persistentDataPath + "/" + "CrossComp_" + Id.ToString() + "_Anim.png";
        }
        else if (TypeFile == EnumTypeFile.CrossGame)
        {
            return Application.persistentDataPath + "/" + "CrossGame_" + Id.ToString() + "_Anim.png";
        }
        return null;
    }
    
    //-------------------------------------------------------------------
    // Функции для проверки наличия интернета до завершения рестарта
    //-------------------------------------------------------------------

    public string GetHtmlFromUri(string resource)
    {
        // Returns the body for a success status and an empty string for any other status or any
        // exception, including the MaxInitDelayParse * 1000 ms timeout. The call is synchronous
        // and blocks the calling thread until it ends.
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        req.Timeout = (int)(MaxInitDelayParse * 1000);

        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        html = reader.ReadToEnd();
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
    }
    
    public bool CheckInternetConnection()
    {
        // A page that loads but lacks the expected marker text, such as a network's sign-in page,
        // counts as no connection.
        string strHTML = GetHtmlFromUri("http://google.com");
        if (strHTML == string.Empty)
        {
            return false;
        }

        if (!strHTML.Contains("schema.org/WebPage"))
        {
            return false;
        }

        return true;
    }

    //-------------------------------------------------------------------
    // 7. Загрузка текстур в память
    //-------------------------------------------------------------------
 
    public void ParseCompleted()
    {
        // StartGame stops the watchdog in Update before the manager initialises ad data and
        // changes scene.
        ParseState = EnumParseState.StartGame;
        LoadTexturesIntoMemory();
        AdsSystem_Manager.Instance.InitAdsData();

        if (AdsSystem_Manager.Instance != null) AdsSystem_Manager.Instance.LoadNextScene();
    }

    /// <summary>
    /// Walks both stored lists and passes each record with its picture path to
    /// LoadOneTextureIntoMemory.
    /// </summary>
    private void LoadTexturesIntoMemory()
    {
        // Загружаем кроссрекламу
        for (int i = 0; i < AdsStoreCrossCompanyList.Count; i++)
        {
            AdsStoreFileRec Elem = AdsStoreCrossCompanyList[i];
            string DestFileName = GetDestFileName(EnumTypeFile.CrossCompany, Elem.Id);
            LoadOneTextureIntoMemory(Elem, DestFileName);
        }

        // Загружаем Игры тоже
        for (int i = 0; i < AdsStoreCrossGameList.Count; i++)
        {
            AdsStoreFileRec Elem = AdsStoreCrossGameList[i];
            string DestFileName = GetDestFileName(EnumTypeFile.CrossGame, Elem.Id);
            LoadOneTextureIntoMemory(Elem, DestFileName);
        }
    }

    void LoadOneTextureIntoMemory(AdsStoreFileRec FileRec, string FileName)
    {
    }

    public Texture2D GetCrossCompanyTexture()
    {
        return null;
    }

    //-------------------------------------------------------------------
    // 7. Парсинг директив из AdSetting (устанавливать показа какой рекламы
    //-------------------------------------------------------------------
    public void GetAdsSetting()
    {
        // Falls back to the built-in Ads_Settings.ADS_SETTINGS when the request fails or returns
        // an empty body.
        AdsSettingSystemString = GetHtmlFromUri(Ads_Settings.ADS_SETTINGS_URL);
        if (AdsSettingSystemString == string.Empty)
        {
            Debug.Log("GetAdsSetting: set from client adssettings");
            AdsSettingSystemString = Ads_Settings.ADS_SETTINGS;
        }
        Debug.Log("GetAdsSetting:" + AdsSettingSystemString);
    }

    /// <summary>
    /// Parses a string of &lt;KEY=VALUE&gt; tags, keeping the values for DEFAULT and for the key
    /// equal to Ads_Settings.APPNAME; a later duplicate key overwrites an earlier one. The game's
    /// own value wins over DEFAULT when it is non-empty.
    /// </summary>
    public void ParseAdsSetting()
    {
        string DefString = string.Empty;
        string CurGameString = string.Empty;

        // Splitting on '>' leaves '<KEY=VALUE' pieces; a piece not starting with '<' is skipped,
        // so in <A=1>x<B=2> the tag B is lost because its piece is x<B=2.
        string[] tokens = AdsSettingSystemString.Split('>');
        foreach (string token in tokens)
        {
            if (!String.IsNullOrEmpty(token))
            {
                if (token.Length >= 1 && token[0] == '<')
                {
                    string TokenStr = token.Substring(1);
                    // Only the first '=' separates key from value, so a value may contain more '='
                    // signs; a tag without '=' is ignored.
                    int idx = TokenStr.IndexOf('=');
                    if (idx >= 0)
                    {
                        string TagKey = TokenStr.Substring(0, idx);
                        string TagValue = TokenStr.Substring(idx + 1, TokenStr.Length - idx - 1);
                        if (TagKey == "DEFAULT")
                        {
                            DefString = TagValue;
                        }
                        if (TagKey == Ads_Settings.APPNAME)
                        {
                            CurGameString = TagValue;
                        }
                    }
                }
            }
        }

        string CurParseString = string.Empty;
        if (CurGameString != string.Empty)
        {
            CurParseString = CurGameString;
        } else
        if (DefString != string.Empty)
        {
            CurParseString = DefString;
        }

        if (CurParseString != string.Empty) {
            // The chosen value is a ';'-separated list of PLACE:names pairs, e.g.
            // INTERSTITIAL:a,b;EXITGAME:c. INTERSTITIAL expands to four places with the same
            // names, any other key is used as the place name, and a pair without ':' is skipped.
            string[] TypeAdsName = CurParseString.Split(';');
            foreach (string CurNameAds in TypeAdsName)
            {
                if (!String.IsNullOrEmpty(CurNameAds))
                {
                    int idx = CurNameAds.IndexOf(':');
                    if (idx < 0) continue;
                    string TagKey = CurNameAds.Substring(0, idx);
                    string TagValue = CurNameAds.Substring(idx + 1, CurNameAds.Length - idx - 1);

                    if (TagKey == "INTERSTITIAL")
                    {
                        AddAdsStoreByPlace("BACKTOMAINMENU", TagValue);
                        AddAdsStoreByPlace("WINFREEGAME", TagValue);
                        AddAdsStoreByPlace("WINBONUSGAME", TagValue);
                        AddAdsStoreByPlace("ADDCREDITS", TagValue);
                    }
                    else
                    {
                        AddAdsStoreByPlace(TagKey, TagValue);
                    }
                }
            }
        }
     }

    /// <summary>
    /// Adds one record per non-empty comma-separated name with priorities from 1, e.g. a,,b gives
    /// a=1 and b=2, since empty names use no number.
    /// </summary>
    private void AddAdsStoreByPlace(string Place, string AdsStrList)
    {
        int iSortNum = 1;
        string[] TypeAdsNames = AdsStrList.Split(',');
        foreach (string NameAds in TypeAdsNames)
        {
            if (!String.IsNullOrEmpty(NameAds))
            {
                AddAdsStoreAdsRec(NameAds, Place, iSortNum);
                iSortNum++;
            }
        }
    }

    /// <summary>
    /// Records are appended after those from the profile request, so one place can hold entries
    /// from both sources, each numbered from 1.
    /// </summary>
    private void AddAdsStoreAdsRec(string _Name, string _Place, int _SortNum)
    {
        if (AdsStoreAdsParamParse == null) Debug.Log("AdsStoreAdsParamParse IS NULL");

        AdsStoreAdsRec rec = new AdsStoreAdsRec();

        rec.Name = _Name;
        rec.Place = _Place;
        rec.Priority = _SortNum;
        rec.BlockName = string.Empty;
        rec.IsSync = true;

        AdsStoreAdsParamParse.Add(rec);
    }
}
