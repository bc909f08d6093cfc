// Stand-in for UnityEngine.Audio's mixer: it keeps the exposed parameters it is given. The one exposed as
// its volume mutes every source routed to its group at -80 dB, Unity's silence.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public sealed class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly string volumeParameter;

		/// <summary>
		/// A mixer asset whose volume is exposed under volumeParameter.
		/// </summary>
		public AudioMixer(string volumeParameter) { this.volumeParameter = volumeParameter; }

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }

		internal bool Silent
		{
			get
			{
				float volume;
				return GetFloat(volumeParameter, out volume) && volume <= -80f;
			}
		}
	}

	public sealed class AudioMixerGroup : Object
	{
		public AudioMixerGroup(AudioMixer audioMixer) { this.audioMixer = audioMixer; }

		public AudioMixer audioMixer { get; private set; }
	}
}
