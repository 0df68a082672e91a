// Stand-in for the UnityScript.Lang namespace: CountDown and OponentScript import it and call nothing in it.
namespace UnityScript.Lang
{
	public static class UnityBuiltins { }
}
