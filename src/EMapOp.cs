/// <summary>
/// Operation of a condition or effect over a mapped set of objects. NONE is first, so an absent
/// MapOp or SumOp attribute reads as NONE.
/// </summary>
public enum EMapOp
{
	NONE
}
