/// <summary>
/// Holds one ad network entry of a slot's rotation: its system, priority and block name.
/// </summary>
public class AdsCacheAdsRec
{
	public AdsSystem_Base AdsSystem;
	public int Priority;
	public string BlockName;
	
	public AdsCacheAdsRec(AdsSystem_Base AAdsSystem, int APriority, string ABlockName)
	{
		AdsSystem = AAdsSystem;
		Priority = APriority;
		BlockName = ABlockName;
	}
}
