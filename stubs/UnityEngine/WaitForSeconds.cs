// Stand-in for UnityEngine.WaitForSeconds: a coroutine yield that resumes after game time passes.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		internal float until;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
