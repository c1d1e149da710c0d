// Stand-in for Facebook's MiniJSON: share.cs imports the namespace and calls nothing in it.
namespace Facebook.MiniJSON
{
	internal static class Json
	{
	}
}
