// Stand-in for the Boo language runtime (not served by NuGet): the equality that converted UnityScript calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator (object lhs, object rhs) => Equals (lhs, rhs);
	}
}
