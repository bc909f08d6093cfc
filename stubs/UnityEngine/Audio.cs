// Stand-in for UnityEngine.Audio's mixer: it keeps the exposed parameters it is given.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public sealed class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
