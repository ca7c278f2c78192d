/*
 * Serializable record for one downloadable banner: picture, link and animation URLs; need and
 * loaded markers; sprite-sheet frame layout with its position; and timing values for the delay,
 * the display, the fades and the gaps between animations.
 */
using UnityEngine;

[System.Serializable()]
public class AdsStoreFileRec
{
    public int Id;
    public int Priority;
    public string Name;

    public string PicUrl;
    public string NetUrl;
    public string AnimationUrl;

    public bool IsSync;
    public bool IsNeedLoadPic;
    public int IsLoadedPic;
    public bool IsNeedLoadAnim;
    public int IsLoadedAnim;

    public float AnimPosX;
    public float AnimPosY;
    public int TotalQtyFrames;
    public int VertLineQtyFrames;
    public int WidthFrame;

    public float DelayTimeBeforeAnim;
    public float TimeShowedImage;

    public bool AnimNeedPlayBack;

    public float DurationFadeBeforeShow;
    public float DurationFadeAfterShow;
    public int FadesAllFrame;
    public float DeltaTimeBetweenAnim;

    public float TimeCoefShowBanner;
}
