// Stand-in for the Boo.Lang namespace: the scripts import it and use nothing from it.
namespace Boo.Lang
{
	public static class Placeholder
	{
	}
}
