using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects. Each sound plays on a channel ("bgm" for music,
/// "switch" for the cloud switch, "sfx" when none is named); a muted channel keeps its sounds
/// playing silently, so unmuting brings the music back where it is. Clips load from
/// Resources/Sounds by their SoundConstants key.
/// </summary>
public class SoundManager
{
	public const string DEFAULT_CHANNEL = "sfx";
	public const string SOUND_PATH = "Sounds/";

	/// <summary>
	/// A sound that PlaySound started; StopSound takes it back.
	/// </summary>
	public class Sound
	{
		public string name;
		public string channel;
		public bool loop;
		public AudioSource source;

		public bool isPlaying
		{
			get { return source != null && source.isPlaying; }
		}
	}

	private static SoundManager _instance;

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SoundManager();
			}
			return _instance;
		}
	}

	private GameObject root;
	private readonly List<Sound> sounds = new List<Sound>();
	private readonly Dictionary<string, bool> channelMute = new Dictionary<string, bool>();
	private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public Sound PlaySound(string name, string channel = null, float delay = 0, bool loop = false)
	{
		if (string.IsNullOrEmpty(channel))
		{
			channel = DEFAULT_CHANNEL;
		}
		// Finished one-shot sounds give their slot back before a new one starts.
		sounds.RemoveAll(s => !s.loop && !s.isPlaying);

		if (root == null)
		{
			root = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(root);
		}
		Sound sound = new Sound();
		sound.name = name;
		sound.channel = channel;
		sound.loop = loop;
		sound.source = root.AddComponent<AudioSource>();
		sound.source.clip = GetClip(name);
		sound.source.loop = loop;
		sound.source.mute = IsChannelMuted(channel);
		if (delay > 0)
		{
			sound.source.PlayDelayed(delay);
		}
		else
		{
			sound.source.Play();
		}
		sounds.Add(sound);
		return sound;
	}

	public void StopSound(string name)
	{
		foreach (Sound sound in sounds.FindAll(s => s.name == name))
		{
			StopSound(sound);
		}
	}

	public void StopSound(Sound sound)
	{
		if (sound == null)
		{
			return;
		}
		if (sound.source != null)
		{
			sound.source.Stop();
			Object.Destroy(sound.source);
			sound.source = null;
		}
		sounds.Remove(sound);
	}

	public void StopAllSound()
	{
		foreach (Sound sound in sounds.ToArray())
		{
			StopSound(sound);
		}
	}

	public void SetChannelMuteStatus(string channel, bool mute)
	{
		channelMute[channel] = mute;
		foreach (Sound sound in sounds)
		{
			if (sound.channel == channel && sound.source != null)
			{
				sound.source.mute = mute;
			}
		}
	}

	private bool IsChannelMuted(string channel)
	{
		bool mute;
		return channelMute.TryGetValue(channel, out mute) && mute;
	}

	private AudioClip GetClip(string name)
	{
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip))
		{
			clip = Resources.Load<AudioClip>(SOUND_PATH + name);
			clips[name] = clip;
		}
		return clip;
	}
}
