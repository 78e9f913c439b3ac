 
/// <summary>
/// Outcome of ResponseModel.CommonCheck, from OK through FAIL.
/// </summary>
public enum ResponseType
{
	OK           = 0,
	MAINTENANCE  = 1,
	VERSION_UP   = 2,
	FAIL         = 3,
}
