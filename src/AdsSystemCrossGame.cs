using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;

public class AdsSystemCrossGame : AdsSystem_Base
{
    AdsSystem_ManagerParse.EnumTypeFile TypeCrossSystem;

    public List<AdsStoreFileRec> CrossGameList; // Список всех рекламных записей
    public int ShowedCrossGameIndex; // Текущий индекс просмотренной записи
    public AdsStoreFileRec ShowedStoreFileRec; // Текущая запись просмотренной записи

    float DefaultBannerRefresh = 12; // 12  Стандартное время просмотра
    public float BannerRefresh; // Общее время просмотра
    private float CurrentTimeShowedBanner; // Текущее время просмотра записи

    private bool IsLoading; // Загрузка в данный момент списка выводимой рекламы

    private Texture2D BannerPicTexture; // Текущая картинка записи
    public Texture2D BannerAnimTexture; // Текущая анимационная картинка записи
    private Texture2D BannerAnimFrameTexture; // Текущая выводимая анимационная картинка
    private Texture2D ExportAnimFrameTexture; // Отображаемая анимационная картинка

    public bool ExistAnimation;	// Признак наличия анимации
    public bool IsPauseAnim; // Признак паузы анимации

    bool IncDateToday; // Выполняла ли данная сессия приложения проверку даты последнего запуска
    string CurrentDate;	// Сегодняшняя дата
    string LastRun_Date; // Дата последнего запуска
    int LastRun_QtyRun;	// Количество запусков приложения за сегодня

    public AdsSystemCrossGame()
    {
        AllowTopBanner = true;
        AllowInterstitial = false;
        SystemName = "CROSSGAME";

        CrossGameList = null;

        TypeCrossSystem = AdsSystem_ManagerParse.EnumTypeFile.CrossGame;

        ShowedCrossGameIndex = -1;
        BannerRefresh = DefaultBannerRefresh;
        CurrentTimeShowedBanner = 0;
        IsLoading = false;

        ShowedStoreFileRec = null;

        BannerPicTexture = null;
        BannerAnimTexture = null;
        BannerAnimFrameTexture = null;
        ExportAnimFrameTexture = null;

        ExistAnimation = false;
        IsPauseAnim = false;

        IncDateToday = false;
        CurrentDate = string.Empty;
        LastRun_Date = string.Empty;
        LastRun_QtyRun = 0;
    }

    public void InitCrossCompany()
    {
        SystemName = "CROSSCOMPANY";
        TypeCrossSystem = AdsSystem_ManagerParse.EnumTypeFile.CrossCompany;

        StartSession();
    }

    public override void StartSession()
    {
        if (!IsInitiate)
        {
            if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
            {
                LoadDateParam_Date(); // Загрузка данных последнего запуска приложения (дата)
                LoadDateParam_QtyRun(); // Загрузка данных последнего запуска приложения (за сегодня)
                CurrentDate = System.DateTime.Now.ToString("MM_dd_yyyy"); // Начитываем текущую дату
            }

            // Если загружен менеджер рекламы и считан его параметры конфига
            if (AdsSystem_Manager.Instance != null && AdsSystem_Manager.Instance.Parse != null)
            {
                if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
                {
                    // Переносим записи в локальный (наш) массив
                    CrossGameList = AdsSystem_Manager.Instance.Parse.AdsStoreCrossGameList.OrderBy(x => x.Priority).ToList();
                }
                if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
                {
                    // Переносим записи в локальный (наш) массив
                    CrossGameList = AdsSystem_Manager.Instance.Parse.AdsStoreCrossCompanyList.OrderBy(x => x.Priority).ToList();
                }

                IsInitiate = true;
            }
        }
    }

    public override void CreateTopBanner()
    {        
        ShowTopBanner();
    }

    /// <summary>
    /// Вывод баннера из сохраненных файлов картинки и анимации текущей записи
    /// </summary>
    private void CreateCrossGameBanner()
    {
        if (CrossGameList == null)
            return;

        IsShowing = true;
        ExistAnimation = false;
        ExportAnimFrameTexture = null;

        if (AdsSystem_Manager.Instance != null && ShowedStoreFileRec != null)
        {
            string DestFileName = AdsSystem_Manager.Instance.Parse.GetDestFileName(TypeCrossSystem, ShowedStoreFileRec.Id);

            // Если информация о картинке сохранена и файл рисунка существует
            if (ShowedStoreFileRec.IsLoadedPic == 2)
                if (File.Exists(DestFileName))
                {
                    // Выводим информационный рисунок
                    if (BannerPicTexture == null)
                        BannerPicTexture = new Texture2D(2, 2);
                    byte[] FileData = File.ReadAllBytes(DestFileName);
                    BannerPicTexture.LoadImage(FileData);

                    // Если есть информация, что анимация загружена и существует и файл анимации существует
                    string DestAnimFileName = AdsSystem_Manager.Instance.Parse.GetDestAnimFileName(TypeCrossSystem, ShowedStoreFileRec.Id);
                    if (ShowedStoreFileRec.IsLoadedAnim == 2)
                        if (File.Exists(DestAnimFileName))
                        {
                            // Выводим анимационный рисунок
                            if (BannerAnimTexture == null)
                                BannerAnimTexture = new Texture2D(2, 2);
                            byte[] AnimFileData = File.ReadAllBytes(DestAnimFileName);
                            BannerAnimTexture.LoadImage(AnimFileData);

                            InitAnimTexture();

                            ExistAnimation = true;
                        }

                    ExportAnimFrameTexture = BannerAnimFrameTexture;
                    IsPauseAnim = false;

                    if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
                    {
                        AdsSystem_Manager.Instance.LogGACrossBanner(ShowedStoreFileRec.Name, AdsSystem_Manager.EnumTypeGAAction.ShowAds);
                        AdsSystem_Manager.Instance.ShowCrossGameBanner(this, BannerPicTexture, ExportAnimFrameTexture);
                    }
                    if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
                    {
                        AdsSystem_Manager.Instance.LogGACrossCompany(ShowedStoreFileRec.Name, AdsSystem_Manager.EnumTypeGAAction.ShowAds);
                        AdsSystem_Manager.Instance.ShowCrossCompanyBanner(this, BannerPicTexture, ExportAnimFrameTexture);
                    }

                    ExportAnimFrameTexture = null;
                }
        }
    }

    /// <summary>
    /// Запуск показа нашей рекламы
    /// </summary>
    public override void ShowTopBanner()
    {
        ShowNextTopBanner();
    }


    /// <summary>
    /// При истечении периода просмотра выводим следующий рекламный участок
    /// </summary>
    private void ShowNextTopBanner()
    {
        IsFailed = false;
        IsShowing = false;
        IsActive = false;

        // Начинаем счет просмотра
        CurrentTimeShowedBanner = 0;
        
        if (!IsLoading)
            AdsSystem_Manager.Instance.StartCoroutine(InitNextBanner());
    }

    /// <summary>
    /// Скрытие баннера
    /// </summary>
    public override void HideTopBanner(bool WithAnimation)
    {
        IsShowing = false;

        if (BannerPicTexture != null)
        {
            IsPauseAnim = true;
            float HideDuration = 0;

            if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
            {
                HideDuration = AdsSceneManager.DurationAnimHideCrossGameBanner;
                if (!WithAnimation)
                    HideDuration = 0;

                // Вывод (очистка баннера)
                AdsSystem_Manager.Instance.HideCrossGameBanner(HideDuration);
            }
            if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
            {
                HideDuration = AdsSceneManager.DurationAnimHideCrossCompany;
                if (!WithAnimation)
                    HideDuration = 0;

                // Вывод (очистка баннера)
                AdsSystem_Manager.Instance.HideCrossCompanyBanner(HideDuration);
            }
        }
    }


    public void OnBannerLoaded()
    {
        IsActive = true;
        CreateCrossGameBanner();
    }

    public void OnBannerFailed()
    {
        IsFailed = true;
        HideTopBanner(true);
        BannerTopFailed();
    }

    /// <summary>
    /// Получение интернет картинки в текстуру
    /// Состояние загрузки - 0 - Ошибка, 1 - в стадии загрузки, 2 - загружено
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitNextBanner()
    {
        bool bBannerLoaded = false;
        if (CrossGameList != null)
        {
            IsLoading = true;

            for (int i = 0; i < CrossGameList.Count; i++)
            {
                SetNextCrossGame();


                // Проверка
                if(TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
                if (ShowedStoreFileRec != null && ShowedCrossGameIndex != -1 && AdsSystem_Manager.Instance.Parse.QtyShowCrossGameInDay != -1)
                {
                    if (IncDateToday == false) // Счетчик запусков увеличивается один раз за сессию
                    {
                        IncDateToday = true;

                        if (CurrentDate != LastRun_Date)
                        {
                            LastRun_Date = CurrentDate;
                            LastRun_QtyRun = 1; // Сбрасываем на 1 счетчик
                        }
                        else
                        {
                            LastRun_QtyRun++;
                        }

                        SaveDateParam_Date(); // Сохраняем дату
                        SaveDateParam_QtyRun(); // Сохраняем количество запусков
                        
                        // Если оказалось, что лимит достигнут - не показываем нашу рекламу
                        if (LastRun_QtyRun > AdsSystem_Manager.Instance.Parse.QtyShowCrossGameInDay)
                        {
                            ShowedStoreFileRec = null;
                            ShowedCrossGameIndex = CrossGameList.Count - 1; // Если продолжлать проверять дальше - можно будет еще раз вызвать пред-показ и проверку
                        }
                    }
                }
                

                if (ShowedStoreFileRec == null || ShowedCrossGameIndex == -1)
                {
                    bBannerLoaded = false;
                    break;

                }

                SetBannerRefresh();


                if (BannerPicTexture != null) // Если уже было выведено что-либо из рекламы Cross-Game, то перед  загрузкой нового баннера - необходимо спрятать (очистить) текущий баннер с анимацией оконечной и т.д.
                {
                    IsPauseAnim = true;
                    float HideDuration = 0;

                    if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
                    {
                        HideDuration = AdsSceneManager.DurationAnimHideCrossGameBanner;
                        // Вывод (очистка баннера)
                        AdsSystem_Manager.Instance.HideCrossGameBanner(HideDuration);
                    }
                    if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
                    {
                        HideDuration = AdsSceneManager.DurationAnimHideCrossCompany;
                        // Вывод (очистка баннера)
                        AdsSystem_Manager.Instance.HideCrossCompanyBanner(HideDuration);
                    }

                    // Задержка ожидания очистки баннера перед загрузкой нового
                    yield return new WaitForSeconds(HideDuration);
                }

                bool IsNeedSave = false;
                if (ShowedStoreFileRec.IsNeedLoadPic) // Необходимо загрузка картинки
                {
                    ShowedStoreFileRec.IsLoadedPic = 1;

                    Texture2D BannerTexture = new Texture2D(2, 2);
                    WWW tw = new WWW(ShowedStoreFileRec.PicUrl);
                    yield return tw;
                    tw.LoadImageIntoTexture(BannerTexture);
                    bool HasError = tw.error != null;
                    tw.Dispose(); tw = null;


                    if (!HasError)
                    {
                        // Сохраняем изображение
                        string StoreFileName = AdsSystem_Manager.Instance.Parse.GetDestFileName(TypeCrossSystem, ShowedStoreFileRec.Id);
                        byte[] bytes = BannerTexture.EncodeToPNG();
                        File.WriteAllBytes(StoreFileName, bytes);

                        ShowedStoreFileRec.IsNeedLoadPic = false; // Что файл с картинкой загружен
                        ShowedStoreFileRec.IsLoadedPic = 2;

                        IsNeedSave = true;
                    }
                    else
                    {
                        ShowedStoreFileRec.IsNeedLoadPic = false; // Повторная загрузка картинки не выполняется
                        ShowedStoreFileRec.IsLoadedPic = 0;
                    }
                }

                if (ShowedStoreFileRec.IsNeedLoadAnim) // Необходимо загрузка анимации
                {
                    ShowedStoreFileRec.IsLoadedAnim = 1;

                    Texture2D BannerTexture = new Texture2D(2, 2);
                    WWW tw = new WWW(ShowedStoreFileRec.AnimationUrl);
                    yield return tw;
                    tw.LoadImageIntoTexture(BannerTexture);
                    bool HasError = tw.error != null;
                    tw.Dispose(); tw = null;

                    if (!HasError)
                    {
                        // Сохраняем изображение
                        string StoreFileName = AdsSystem_Manager.Instance.Parse.GetDestAnimFileName(TypeCrossSystem, ShowedStoreFileRec.Id);
                        byte[] bytes = BannerTexture.EncodeToPNG();
                        File.WriteAllBytes(StoreFileName, bytes);

                        ShowedStoreFileRec.IsNeedLoadAnim = false; // Что файл с анимацией загружен
                        ShowedStoreFileRec.IsLoadedAnim = 2;
                        IsNeedSave = true;
                    }
                    else
                    {
                        ShowedStoreFileRec.IsNeedLoadAnim = true; // Что файл с анимацией надо будет повторно загрузить позже
                        ShowedStoreFileRec.IsLoadedAnim = 0;
                        IsNeedSave = true;
                    }
                }

                if (IsNeedSave) // Если состояние загрузки изменилось - сохраняем информацию о записях
                {
                    AdsSystem_Manager.Instance.Parse.SaveAdsStoreList(TypeCrossSystem);
                }


                // Если информация о рисунке загружена - выводим рекламу
                if (ShowedStoreFileRec.IsLoadedPic == 2)
                {
                    OnBannerLoaded();
                    bBannerLoaded = true;
                    break;
                }
            }

            IsLoading = false;
        }

        if (bBannerLoaded == false)
        {
            OnBannerFailed();
        }
    }

    /// <summary>
    /// Выбор следующей записи для вывода
    /// </summary>
    private void SetNextCrossGame()
    {
        if (CrossGameList == null)
        {
            ShowedStoreFileRec = null;
            return;
        }

        for (int i = ShowedCrossGameIndex + 1; i < CrossGameList.Count; i++)
        {
            if (CrossGameList[i].Name != Ads_Settings.APPNAME) // Запись с именем текущей игры пропускаем
            {
                ShowedStoreFileRec = CrossGameList[i];
                ShowedCrossGameIndex = i;
                return;
            }
        }

        // Заново начинаем просмотр записей (только для CROSS-COMPANY)
        if(TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
        {
            for (int i = 0; i <= ShowedCrossGameIndex; i++)
            {
                if (CrossGameList[i].Name != Ads_Settings.APPNAME) // Запись с именем текущей игры пропускаем
                {
                    ShowedStoreFileRec = CrossGameList[i];
                    ShowedCrossGameIndex = i;
                    return;
                }
            }
        }


        // Если не выбран ни один элемент (список пуст или только один элемент с именем игры)
        ShowedStoreFileRec = null;
    }

    /// <summary>
    /// Создаем текстуру кадра анимации, если ее не было, или меняем ее размер
    /// </summary>
    private void InitAnimTexture()
    {
        if (BannerAnimFrameTexture == null)
        {
            BannerAnimFrameTexture = new Texture2D(ShowedStoreFileRec.WidthFrame, ShowedStoreFileRec.WidthFrame);
        }
        else 
            if (BannerAnimFrameTexture.width != ShowedStoreFileRec.WidthFrame)
                BannerAnimFrameTexture.Resize(ShowedStoreFileRec.WidthFrame, ShowedStoreFileRec.WidthFrame);

        ExportAnimFrameTexture = null;
    }

    public void ShowAnimationFrame(int AnimationFrameIndex)
    {
        if (IsPauseAnim)
            return;

        int Xpos = (AnimationFrameIndex / ShowedStoreFileRec.VertLineQtyFrames) * ShowedStoreFileRec.WidthFrame;
        int Ypos = BannerAnimTexture.height - ((AnimationFrameIndex % ShowedStoreFileRec.VertLineQtyFrames) * ShowedStoreFileRec.WidthFrame) - ShowedStoreFileRec.WidthFrame;
        
        Color[] colors = BannerAnimTexture.GetPixels(Xpos, Ypos, ShowedStoreFileRec.WidthFrame, ShowedStoreFileRec.WidthFrame);

        BannerAnimFrameTexture.SetPixels( colors );
        BannerAnimFrameTexture.Apply();
    }


    public void SetExportAnimFrameTexture()
    {
        if (ExportAnimFrameTexture == null)
            ExportAnimFrameTexture = BannerAnimFrameTexture;
    }


	public override void Update ()
    {
        if (IsShowing)
        {
            if (ShowedCrossGameIndex != -1 && ShowedStoreFileRec != null)
            {
                if (AdsSystem_Manager.Instance.CurrentModeManualRefreshCrossGame==false || TypeCrossSystem== AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
                {
                    CurrentTimeShowedBanner += Time.deltaTime;
                    if (CurrentTimeShowedBanner >= BannerRefresh)
                        NeedShowNextBanner();
                }
            }
        }
    }

    public void NeedShowNextBanner()
    {
        IsPauseAnim = true;
        ShowNextTopBanner();
    }
    

    private void SetBannerRefresh()
    {

        BannerRefresh = DefaultBannerRefresh;

        if (AdsSystem_Manager.Instance != null && AdsSystem_Manager.Instance.Parse != null) 
        {
            // Общее время
            float FinalRefresh = 0;
            if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
                FinalRefresh = AdsSystem_Manager.Instance.Parse.CrossGameRefresh;
            if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
                FinalRefresh = AdsSystem_Manager.Instance.Parse.CrossLogoRefresh;

            // Время текущей записи
            float FinalRefreshRecord = 0;
            if (ShowedStoreFileRec != null)
            {
                if (ShowedStoreFileRec.TimeCoefShowBanner != 0)
                    FinalRefreshRecord = ShowedStoreFileRec.TimeCoefShowBanner;
            }


            if (FinalRefreshRecord != 0)
            {
                BannerRefresh = FinalRefreshRecord;
            }
            else if (FinalRefresh != 0)
            {
                BannerRefresh = FinalRefresh;
            }
        }
    }

    /// <summary>
    /// Отправка статистика нажатия на рекламу (кросс-баннер или кросс-логотип)
    /// </summary>
    public void WasPressed()
    {
        if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossGame)
            AdsSystem_Manager.Instance.LogGACrossBanner(ShowedStoreFileRec.Name, AdsSystem_Manager.EnumTypeGAAction.ClickAds);

        if (TypeCrossSystem == AdsSystem_ManagerParse.EnumTypeFile.CrossCompany)
            AdsSystem_Manager.Instance.LogGACrossCompany(ShowedStoreFileRec.Name, AdsSystem_Manager.EnumTypeGAAction.ClickAds);
    }

    /// <summary>
    /// Сохранение на диск даты последнего просмотра рекламы CROSS-GAME (DEPARTMENT ADS)
    /// </summary>
    public void SaveDateParam_Date()
    {
        string filename = "data_param_date.dat";

        File.WriteAllText(Application.persistentDataPath + "/" + filename, LastRun_Date ?? string.Empty);

        Debug.Log("SaveDate " + LastRun_Date);
    }

    /// <summary>
    /// Загрузка с диска даты последнего просмотра рекламы CROSS-GAME (DEPARTMENT ADS)
    /// </summary>
    private void LoadDateParam_Date()
    {
        string filename = "data_param_date.dat";

        if (File.Exists(Application.persistentDataPath + "/" + filename))
        {
            LastRun_Date = File.ReadAllText(Application.persistentDataPath + "/" + filename);
        }
        Debug.Log("LoadDate " +  LastRun_Date);
    }

    /// <summary>
    /// Сохранение на диск сколько раз было просмотрено рекламы CROSS-GAME (DEPARTMENT ADS) за сегодняшний день
    /// </summary>
    public void SaveDateParam_QtyRun()
    {
        string filename = "data_param_qrun.dat";

        File.WriteAllText(Application.persistentDataPath + "/" + filename, LastRun_QtyRun.ToString());

        Debug.Log("SaveQtyRun " + LastRun_QtyRun);
    }

    /// <summary>
    /// Загрузка с диска сколько раз было просмотрено рекламы CROSS-GAME (DEPARTMENT ADS) за сегодняшний день
    /// </summary>
    private void LoadDateParam_QtyRun()
    {
        string filename = "data_param_qrun.dat";

        if (File.Exists(Application.persistentDataPath + "/" + filename))
        {
            int.TryParse(File.ReadAllText(Application.persistentDataPath + "/" + filename), out LastRun_QtyRun);
        }
        Debug.Log("LoadQtyRun " + LastRun_QtyRun);
    }
}
