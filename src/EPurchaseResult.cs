/// <summary>
/// How a purchase attempt ended: succeeded, cancelled or failed.
/// </summary>
public enum EPurchaseResult
{
	Succeeded,
	Cancelled,
	Failed
}
