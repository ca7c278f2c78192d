/*
 * Shows a cross-promotion banner image and plays an optional frame animation over it through a
 * timed state machine. SetBannerPic installs the textures and resets all state. Update then adds
 * frame time to AnimationTimer, and once the timer reaches LimitAnimationTimer,
 * SetNextAnimationStep moves to the next state; each Set* method resets the timer and loads the new
 * limit from ShowedStoreFileRec. The cycle runs an initial delay, an optional fade-in, one hold
 * per frame with optional fades, and then a pause before it repeats. BannerPressed reports the
 * click to the ads record and opens its store link.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossGameBanner : MonoBehaviour
{

    public enum EnumAnimationState {
        None,
        DelayTimeBeforeAnim,
        DurationFadeBeforeShow,
        DurationShowedImage,
        DurationFadeAfterShow,
        DeltaTimeBetweenAnim
    }

    /// <summary>
    /// Current step of the cycle; None means a fresh banner that has not yet entered its initial
    /// delay.
    /// </summary>
    public EnumAnimationState AnimationState = EnumAnimationState.None;

    public RawImage BannerImage;
    public RawImage AnimationImage;

    /// <summary>
    /// Seconds spent in the current state. Any overshoot past LimitAnimationTimer is discarded when
    /// the next state resets the timer to zero.
    /// </summary>
    private float AnimationTimer = 0.0f;
    private float LimitAnimationTimer = 0.0f;
    /// <summary>
    /// Index of the next frame to show, since ShowNextAnimFrame advances it right after displaying
    /// a frame.
    /// </summary>
    private int AnimationFrameIndex = 0;

    public AdsSystemCrossGame BannerAdsFileRec = null;
    public RectTransform RectTransform;
    /// <summary>
    /// True during the backward half of a ping-pong playback.
    /// </summary>
    bool IsPlayingBackAnim = false;
    void Start()
    {
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        // DOTween.Clear resets DOTween globally, so tweens owned by other objects are killed as
        // well.
        DG.Tweening.DOTween.Clear();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing animates until SetBannerPic has supplied a record. The timer stands still while
        // the record reports no animation or a pause.
        if (BannerAdsFileRec != null)
        {
            if (BannerAdsFileRec.ExistAnimation && !BannerAdsFileRec.IsPauseAnim)
            {
                AnimationTimer += Time.deltaTime;
                if (AnimationTimer >= LimitAnimationTimer)
                {
                    SetNextAnimationStep();
                }
            }
        }

    }

    public void SetBannerPic(AdsSystemCrossGame AdsFileRec, Texture2D BannerTexture, Texture2D AnimFrameTexture)
    {
        // Resets to None with a zero limit, so the very next Update tick (timer 0 >= limit 0)
        // enters the initial delay state.
        AnimationTimer = 0.0f;
        LimitAnimationTimer = 0.0f;
        AnimationFrameIndex = 0;
        IsPlayingBackAnim = false;
        AnimationState = EnumAnimationState.None;
        BannerAdsFileRec = AdsFileRec;
        if (BannerImage != null)
        {
            BannerImage.texture = BannerTexture;
            // Clamp wrap stops edge pixels from bleeding in from the opposite side when the image
            // is sampled at its borders.
            BannerImage.texture.wrapMode = TextureWrapMode.Clamp;
            BannerImage.SetNativeSize();

            if (RectTransform == null)
            {
                RectTransform = GetComponent<RectTransform>();
            }

        }

        if (AnimationImage != null)
        {
            // The frame image is used only when both this call and the record supply an animation
            // texture. It is then positioned from AnimPosX and AnimPosY.
            if (AnimFrameTexture != null && BannerAdsFileRec.BannerAnimTexture != null)
            {
                AnimationFrameIndex = 0;
                AnimationImage.texture = AnimFrameTexture;
                AnimationImage.texture.wrapMode = TextureWrapMode.Clamp;
                AnimationImage.SetNativeSize(); 

                AnimationImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(BannerAdsFileRec.ShowedStoreFileRec.AnimPosX, BannerAdsFileRec.ShowedStoreFileRec.AnimPosY);
                AnimationImage.gameObject.SetActive(true); 
                
                
            }
            else
            {
                AnimationImage.gameObject.SetActive(false);
            }
        }

        // In every case the frame image stays hidden until the state machine first shows a frame.
        SetActiveAnimation(false);
    }

    /// <summary>
    /// Sets the anchors and pivot to the same normalized point, so the banner sticks to that point
    /// of its parent; for example, (1, 0) pins its bottom-right corner to the parent's
    /// bottom-right. BannerImage must be assigned, while the root RectTransform is optional.
    /// </summary>
    public void SetAnchor(float AnchorX, float AnchorY)
    {
        BannerImage.GetComponent<RectTransform>().anchorMin = new Vector2(AnchorX, AnchorY);
        BannerImage.GetComponent<RectTransform>().anchorMax = new Vector2(AnchorX, AnchorY);
        BannerImage.GetComponent<RectTransform>().pivot = new Vector2(AnchorX, AnchorY);

        if (RectTransform != null)
        {
            RectTransform.anchorMin = new Vector2(AnchorX, AnchorY);
            RectTransform.anchorMax = new Vector2(AnchorX, AnchorY);
            RectTransform.pivot = new Vector2(AnchorX, AnchorY);           
        }
    }

    // Дополнительные методы
    public float GetBannerWidth()
    {
        // Reports the texture's pixel size, not the RectTransform's current size.
        return BannerImage.texture.width;
    }

    public float GetBannerHeight()
    {
        return BannerImage.texture.height;
    }

    public void BannerPressed()
    {
        // Opens the store link only when a record, its shown store entry and a non-empty URL all
        // exist. The click is reported to the record before the URL is opened.
        if (BannerAdsFileRec != null)
        {
            if (BannerAdsFileRec.ShowedStoreFileRec != null)
            {
                if (BannerAdsFileRec.ShowedStoreFileRec.NetUrl != string.Empty)
                {
                    BannerAdsFileRec.WasPressed();
                    Application.OpenURL(BannerAdsFileRec.ShowedStoreFileRec.NetUrl);
                }
            }
        }
    }

    #region === Protected methods ===
    /// <summary>
    /// Displays the current index, then advances it. With playback enabled the index bounces: for
    /// TotalQtyFrames = 4 the frames shown are 0, 1, 2, 3, 2, 1. After frame 3 the index reaches 4,
    /// which flips the direction and steps back by 2, landing on 2.
    /// </summary>
    void ShowNextAnimFrame()
    {
        BannerAdsFileRec.ShowAnimationFrame(AnimationFrameIndex);
        if (BannerAdsFileRec.ShowedStoreFileRec.AnimNeedPlayBack)
        {
            if (!IsPlayingBackAnim)
            {
                AnimationFrameIndex++;
                if (AnimationFrameIndex >= BannerAdsFileRec.ShowedStoreFileRec.TotalQtyFrames)
                {
                    IsPlayingBackAnim = true;
                    AnimationFrameIndex -= 2;
                }
            }
            else
            {
                AnimationFrameIndex--;
            }
        }
        else
        {
            AnimationFrameIndex++;
        }

        BannerAdsFileRec.SetExportAnimFrameTexture();
    }

    /// <summary>
    /// Checked after the current frame has been shown. Without playback it is true once the index
    /// has moved past the last frame; with playback it is true only after the backward pass has
    /// brought the index down to 0.
    /// </summary>
    bool IsLastAnimImage()
    {
        bool Result = false;
        if (!BannerAdsFileRec.ShowedStoreFileRec.AnimNeedPlayBack)
        {
            if (AnimationFrameIndex >= BannerAdsFileRec.ShowedStoreFileRec.TotalQtyFrames)
            {
                Result = true;
            }
        }
        else
        {
            if (AnimationFrameIndex <= 0 && IsPlayingBackAnim)
            {
                Result = true;
            }
        }

        return Result;
    }
    /// <summary>
    /// Toggles the frame image only when its active state differs, and does nothing without an
    /// AnimationImage.
    /// </summary>
    void SetActiveAnimation(bool AnimActive)
    {
        if (AnimationImage != null)
        {
            if (AnimationImage.gameObject.activeSelf != AnimActive)
            {
                AnimationImage.gameObject.SetActive(AnimActive);
            }
        }
    }

    /// <summary>
    /// Cross-fades the frame image's alpha over Duration seconds. A duration of 0 snaps it at once,
    /// which the first fade-in uses to start from fully transparent and a held frame to show fully.
    /// </summary>
    void AnimationFade(float Duration, float ToValue)
    {
        if (AnimationImage != null)
        {
            RawImage Image = AnimationImage.GetComponent<RawImage>();
            if (Image != null)
            {
                Image.CrossFadeAlpha(ToValue, Duration, false);
            }
        }
    }

    void SetNextAnimationStep()
    {
        // Without a shown store entry the state machine stays where it is, though the timer keeps
        // counting.
        if (BannerAdsFileRec.ShowedStoreFileRec != null)
        {
            switch (AnimationState)
            {
                case EnumAnimationState.None:
                SetDelayTimeBeforeAnim();
                break;

                case EnumAnimationState.DelayTimeBeforeAnim:
                case EnumAnimationState.DeltaTimeBetweenAnim:
                // A zero fade-in duration skips straight to holding the first frame. Both entry
                // paths restart the frame sequence at 0.
                if (BannerAdsFileRec.ShowedStoreFileRec.DurationFadeBeforeShow != 0)
                {
                    SetDurationFadeBeforeShow(true, false);
                }
                else
                {
                    SetDurationShowedImage(true, true);
                }
                break;

                case EnumAnimationState.DurationFadeBeforeShow:
                SetDurationShowedImage(false, false);
                break;

                case EnumAnimationState.DurationShowedImage:
                // FadesAllFrame == 1 fades out after every frame. Otherwise frames swap without
                // fades, and only the last frame fades out, if a fade-out duration is set.
                if (BannerAdsFileRec.ShowedStoreFileRec.DurationFadeAfterShow != 0 && BannerAdsFileRec.ShowedStoreFileRec.FadesAllFrame == 1)
                {
                    SetDurationFadeAfterShow();
                }
                else
                {
                    if (IsLastAnimImage())
                    {
                        if (BannerAdsFileRec.ShowedStoreFileRec.DurationFadeAfterShow != 0)
                        {
                            SetDurationFadeAfterShow();
                        }
                        else
                        {
                            SetDeltaTimeBetweenAnim();
                        }
                    }
                    else
                    {
                        SetDurationShowedImage(false, true);
                    }
                }
                break;


                case EnumAnimationState.DurationFadeAfterShow:
                if (IsLastAnimImage())
                {
                    // Если это последняя отображаемая картинка, то переходим в конец шага 
                    SetDeltaTimeBetweenAnim();
                }
                else
                {
                    // Not the last frame: the next frame comes in, faded in when a fade-in
                    // duration is set.
                    if (BannerAdsFileRec.ShowedStoreFileRec.DurationFadeBeforeShow != 0)
                    {
                        SetDurationFadeBeforeShow(false, true);
                    }
                    else
                    {
                        SetDurationShowedImage(false, true);
                    }
                }
                break;
            }
        }
    }

    void SetDelayTimeBeforeAnim()
    {
        AnimationTimer = 0.0f;
        LimitAnimationTimer = BannerAdsFileRec.ShowedStoreFileRec.DelayTimeBeforeAnim;
        AnimationState = EnumAnimationState.DelayTimeBeforeAnim;
    }

    /// <summary>
    /// IsFirst restarts the sequence at frame 0, shows it and snaps its alpha to 0 so the fade-in
    /// starts from transparent. NeedChangeImage instead advances to the next frame. Callers pass
    /// one flag or the other, never both.
    /// </summary>
    void SetDurationFadeBeforeShow(bool IsFirst, bool NeedChangeImage)
    {
        if (IsFirst)
        {
            AnimationFrameIndex = 0;
            IsPlayingBackAnim = false;
            ShowNextAnimFrame();
            SetActiveAnimation(true);
            AnimationFade(0.0f, 0.0f);
        }

        if (NeedChangeImage)
        {
            ShowNextAnimFrame();
        }

        AnimationFade(BannerAdsFileRec.ShowedStoreFileRec.DurationFadeBeforeShow, 1.0f);

        AnimationTimer = 0.0f;
        LimitAnimationTimer = BannerAdsFileRec.ShowedStoreFileRec.DurationFadeBeforeShow;
        AnimationState = EnumAnimationState.DurationFadeBeforeShow;
    }

    void SetDurationFadeAfterShow()
    {
        AnimationFade(BannerAdsFileRec.ShowedStoreFileRec.DurationFadeAfterShow, 0.0f);

        AnimationTimer = 0.0f;
        LimitAnimationTimer = BannerAdsFileRec.ShowedStoreFileRec.DurationFadeAfterShow;
        AnimationState = EnumAnimationState.DurationFadeAfterShow;
    }

    /// <summary>
    /// Holds the current frame for TimeShowedImage seconds. IsFirst restarts at frame 0 and makes
    /// the image visible, and NeedChangeImage shows the next frame at full alpha, which is frame 0
    /// when both flags are set.
    /// </summary>
    void SetDurationShowedImage(bool IsFirst, bool NeedChangeImage)
    {
        if (IsFirst)
        {
            AnimationFrameIndex = 0;
            IsPlayingBackAnim = false;
            SetActiveAnimation(true);
        }

        if (NeedChangeImage)
        {
            ShowNextAnimFrame();
            AnimationFade(0.0f, 1.0f);
        }

        AnimationTimer = 0.0f;
        LimitAnimationTimer = BannerAdsFileRec.ShowedStoreFileRec.TimeShowedImage;
        AnimationState = EnumAnimationState.DurationShowedImage;
    }

    /// <summary>
    /// Hides the frame image for DeltaTimeBetweenAnim seconds. The next step treats this state like
    /// the initial delay and restarts the sequence.
    /// </summary>
    void SetDeltaTimeBetweenAnim()
    {
        AnimationTimer = 0.0f;
        LimitAnimationTimer = BannerAdsFileRec.ShowedStoreFileRec.DeltaTimeBetweenAnim;
        AnimationState = EnumAnimationState.DeltaTimeBetweenAnim;
        SetActiveAnimation(false);
    }
    #endregion

}
