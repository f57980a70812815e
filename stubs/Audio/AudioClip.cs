// Stand-in for UnityEngine.AudioClip (the engine is not here): a sound's name and length, no samples.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		// As the engine's: a clip of lengthSamples samples per channel played at frequency samples a second
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}
}
