// Stand-in for the Facebook SDK 6 for Unity (namespace Facebook), written for this project: the HTTP method enum
// and the delegates FB takes.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();
}
