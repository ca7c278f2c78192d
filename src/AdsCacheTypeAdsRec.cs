/*
 * Keeps one ad slot's list of ad systems and rotates through them, showing a top banner or an
 * interstitial from the next entry that allows the slot's kind. CurrentAdsSystem is the index of
 * the entry in use, with -1 meaning none. ShowAds restarts the rotation: interstitial slots
 * restart only when InterstitialCircleMode is 0, and otherwise carry on cycling. ShowNextAds hides
 * the current banner and advances to the next entry, and Update passes per-frame ticks only to the
 * entry in use while the slot is active.
 */
using System.Collections.Generic;    // List

public class AdsCacheTypeAdsRec
{
	public string TypeName;
	public List<AdsCacheAdsRec> AdsList = null;
	public int CurrentAdsSystem;
	public bool IsTopBanner;
	public bool IsActive;
	
	public AdsCacheTypeAdsRec(string ATypeName)
	{
		TypeName = ATypeName;
		AdsList = new List<AdsCacheAdsRec>();
		CurrentAdsSystem = -1;
		
		// A name is a banner slot only if its first nine characters are TOPBANNER, e.g.
		// TOPBANNER2; shorter names are never banners.
		if (ATypeName.Length >= 9)
		{
			IsTopBanner = ATypeName.Substring(0, 9) == "TOPBANNER";
		}
		else
		{
			IsTopBanner = false;
		}
	}
	
	public void ShowAds()
	{
		if (this.TypeName == "INTERSTITIAL")
		{
			if (AdsSystem_Manager.Instance != null)
			{
				if (AdsSystem_Manager.Instance.Parse != null)
				{
					if (AdsSystem_Manager.Instance.Parse.InterstitialCircleMode == 0)
					{
						CurrentAdsSystem = -1;
					}
				}
			}
		}
		else
		{
			CurrentAdsSystem = -1;
		}
		
		ShowNextAds();
	}
	
	public void ShowNextAds()
	{
		// This must run before GetNextAdsSystem, because HideAds reads the old index to find the
		// banner to hide.
		HideAds(true);
		
		AdsCacheAdsRec r = GetNextAdsSystem();
		if (r != null)
		{
			r.AdsSystem.TypeName = this.TypeName;
			
			if (IsTopBanner)
			{
				// A system that is not yet initiated starts its session and creates the banner;
				// after that it is only reshown.
				if (!r.AdsSystem.IsInitiate)
				{
					r.AdsSystem.StartSession();
					r.AdsSystem.CreateTopBanner();
				}
				else
				{
					r.AdsSystem.ShowTopBanner();
				}
			}
			else
			{
			    if (!r.AdsSystem.IsInitiate)
				{
					r.AdsSystem.StartSession();
				}
				r.AdsSystem.ShowInterstitial(r.BlockName);
			}
		}
		
		IsActive = true;
	}
	
	public void HideAds(bool WithAnimation)
	{
		if (IsTopBanner && (CurrentAdsSystem != -1))
		{
			AdsSystem_Base adss = AdsList[CurrentAdsSystem].AdsSystem;
			if (adss != null)
			{
				if (adss.IsShowing)
				{
					adss.HideTopBanner(WithAnimation);
				}
			}			
		}
		
        IsActive = false;
	}
	
	private AdsCacheAdsRec GetNextAdsSystem()
	{
		// Searches after the current index, then wraps to the start. With 3 entries and current 1,
		// it tries 2, then 0; entry 1 itself is never retried, and it returns null with the index
		// unchanged. From -1, the first loop covers every entry.
		for (int i = CurrentAdsSystem + 1; i < AdsList.Count; i++)
		{
			AdsCacheAdsRec r = AdsList[i];
			
			// && binds tighter than ||, so banner slots need AllowTopBanner and all other slots
			// need AllowInterstitial.
			if (r.AdsSystem.AllowTopBanner && IsTopBanner || r.AdsSystem.AllowInterstitial && !IsTopBanner)
			{
				CurrentAdsSystem = i;
				return r;
			}
		}

		for (int i = 0; i < CurrentAdsSystem; i++)
		{
			AdsCacheAdsRec r = AdsList[i];
			if (r.AdsSystem.AllowTopBanner && IsTopBanner || r.AdsSystem.AllowInterstitial && !IsTopBanner)
			{
				CurrentAdsSystem = i;
				return r;
			}
		}
		return null;
	}
	
    public void Update()
	{
		if (IsActive)
		{
			if (CurrentAdsSystem != -1)
			{
				AdsSystem_Base adss = AdsList[CurrentAdsSystem].AdsSystem;
				if (adss != null)
				{
					adss.Update();
				}
			}			
		}
	}
}
