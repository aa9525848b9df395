// Stand-in for UnityEngine.AudioSource: the device's audio; playing a clip prints its name.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				Debug.LogWarning("Sound: no clip");
			else
				Console.WriteLine("Sound: " + clip.name);
		}
	}
}
