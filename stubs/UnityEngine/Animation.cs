// Stand-in for UnityEngine.Animation: no animation is played; a clip counts as playing for a short fixed time.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public const float ClipTime = 0.5f;
		float playingUntil = -1;

		public string clip { get; private set; }

		public bool isPlaying { get { return Time.time < playingUntil; } }

		public bool Play(string animation)
		{
			clip = animation;
			playingUntil = Time.time + ClipTime;
			return true;
		}

		public void Stop()
		{
			playingUntil = -1;
		}
	}
}
