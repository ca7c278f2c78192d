/*
 * Each frame, rebuilds a text dump of the ad manager's state and writes it to DebugLabel. Each
 * slot shows its current system and every entry's flags, followed by the cross-company system and
 * the cross-game and cross-company store lists. The manager singleton is read once in Start, so it
 * must already exist by then or the panel stays empty.
 */
using System.Collections.Generic;    // List
using UnityEngine;
using UnityEngine.UI;                // Text

public class AdsDebugScript : MonoBehaviour
{
	public Text DebugLabel;
	
	private AdsSystem_Manager Manager;
	
	void Start()
	{
		Manager = AdsSystem_Manager.Instance;
	}
	
    void Update()
    {
    	string s = string.Empty;
    	
    	if (Manager != null)
    	{
    		if (Manager.AdsCacheList != null)
    		{
	    		foreach (AdsCacheTypeAdsRec rr in Manager.AdsCacheList)
	    		{
	    			string c = "-";
	    			// -1 means the slot has no current system and is shown as a dash.
	    			if (rr.CurrentAdsSystem != -1)
	    			{
	    				c = "  current: "+rr.AdsList[rr.CurrentAdsSystem].AdsSystem.SystemName
	    				    +" ("+rr.AdsList[rr.CurrentAdsSystem].BlockName+")";
	    			}
	    			// Gives a header such as ---INTERSTITIAL  current: name (block), followed by
	    			// one line per entry.
	    			s = s+"---"+rr.TypeName+c+"\n";
	    			foreach (AdsCacheAdsRec r in rr.AdsList)
					{
						c = string.Empty;
						if (r.BlockName != null)
						{
							c = "("+r.BlockName+")";
						}
						// Flags print as 1 or 0 for I (initiated), A (active), S (showing), F
						// (failed) and D (dismissed). E.g. I:1 A:1 S:0 F:0 D:0 is an initiated,
						// active system that is not showing.
						s = s+r.AdsSystem.SystemName+c+" I:"+BoolToStr(r.AdsSystem.IsInitiate)
						    +" A:"+BoolToStr(r.AdsSystem.IsActive)+" S:"+BoolToStr(r.AdsSystem.IsShowing)
						    +" F:"+BoolToStr(r.AdsSystem.IsFailed)+" D:"+BoolToStr(r.AdsSystem.IsDismissed)+"\n";
					}
					s += "\n";
	    		}
    		}
    		
    		if (Manager.CrossCompany != null)
    		{
    			s += "\n";
    			s += "---CROSSCOMPANY\n";
				s = s+Manager.CrossCompany.SystemName+" I:"+BoolToStr(Manager.CrossCompany.IsInitiate)
				    +" A:"+BoolToStr(Manager.CrossCompany.IsActive)+" S:"+BoolToStr(Manager.CrossCompany.IsShowing)
				    +" F:"+BoolToStr(Manager.CrossCompany.IsFailed)+" D:"+BoolToStr(Manager.CrossCompany.IsDismissed)+"\n";
				s += "\n";
    		}
    		
			if (Manager.Parse.AdsStoreCrossGameList != null)
			{
				s += "\n";
				s += "---CROSSGAME\n";
				// Each store item gets two lines, one for its picture and one for its animation;
				// the IsLoaded values print through ToString, not BoolToStr.
				foreach (AdsStoreFileRec r in Manager.Parse.AdsStoreCrossGameList)
				{
					s = s+r.Name+" IsNeedLoadPic="+BoolToStr(r.IsNeedLoadPic)+" IsLoadedPic="+r.IsLoadedPic.ToString()+"\n";
					s = s+r.Name+" IsNeedLoadAnim="+BoolToStr(r.IsNeedLoadAnim)+" IsLoadedAnim="+r.IsLoadedAnim.ToString()+"\n";
				}
			}
			if (Manager.Parse.AdsStoreCrossCompanyList != null)
			{
				s += "\n";
				s += "---CROSSCOMPANY\n";
				foreach (AdsStoreFileRec r in Manager.Parse.AdsStoreCrossCompanyList)
				{
					s = s+r.Name+" Id="+r.Id.ToString()+" IsNeedLoadPic="+BoolToStr(r.IsNeedLoadPic)+" IsLoadedPic="+r.IsLoadedPic.ToString()+"\n";
					s = s+r.Name+" Id="+r.Id.ToString()+" IsNeedLoadAnim="+BoolToStr(r.IsNeedLoadAnim)+" IsLoadedAnim="+r.IsLoadedAnim.ToString()+"\n";
				}
			}
    	}
    	
    	// DebugLabel is optional; without it the text is still built each frame but then
    	// discarded.
    	if (DebugLabel != null)
    	{
    	    DebugLabel.text = s;
    	}
    }
    
    private string BoolToStr(bool Value)
    {
    	if (Value) return "1";
    	else return "0";
    }
}
