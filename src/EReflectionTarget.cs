/// <summary>
/// Which object an event condition or effect reads or writes. SELF is first, so an absent Target
/// attribute reads as SELF (EventsLab leaves Target="SELF" out of events.txt).
/// </summary>
public enum EReflectionTarget
{
	SELF,
	DISEASE,
	COUNTRY,
	LOCALDISEASE
}
