/*
 * Pairs a video zone identifier with one of three zone types, both set in the constructor.
 */
#region public

public class ADCVideoZone
{
	public ADCVideoZoneType zoneType;
	
	public string zoneId = string.Empty;

	
	public ADCVideoZone (string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
}

public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}


#endregion // public
