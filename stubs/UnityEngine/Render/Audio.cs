// Stand-in for UnityEngine AudioSource and AudioClip: silent, but plays last the clip's length and are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool m_Playing;
		float m_End;
		List<AudioClip> m_Played;

		// Stand-in only: every clip started by Play or PlayOneShot, in order.
		public List<AudioClip> played => m_Played ??= new List<AudioClip>();

		// Audio runs on real (unscaled) time.
		public bool isPlaying => m_Playing && (loop || Time.unscaledTime < m_End);

		public void Play()
		{
			if (clip == null) return;
			played.Add(clip);
			m_Playing = true;
			m_End = Time.unscaledTime + clip.length;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null) played.Add(clip);
		}
	}
}
