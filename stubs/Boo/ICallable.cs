// Stand-in for the Boo runtime's ICallable: an object that can be called.
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}
