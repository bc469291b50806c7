/*
 * An empty subclass of View with no members of its own.
 */
namespace Core.MVC
{
	public class UIView : View
	{
	}
}
