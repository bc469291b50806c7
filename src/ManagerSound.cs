using UnityEngine;

/// <summary>
/// Plays sounds and the background music from Resources. The settings windows only write the
/// PlayerPrefs "SoundSet" and "MusicSet" (1 on, 0 off, on when unset), so they are read here.
/// </summary>
public class ManagerSound : ToolSingleton<ManagerSound>
{
	private AudioSource _music;
	private AudioSource _sound;

	public override void Awake()
	{
		base.Awake();
		_music = gameObject.AddComponent<AudioSource>();
		_music.loop = true;
		_sound = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		_music.mute = PlayerPrefs.GetInt("MusicSet", 1) <= 0;
	}

	public void PlaySound(string path, object owner = null)
	{
		if (PlayerPrefs.GetInt("SoundSet", 1) <= 0)
		{
			return;
		}
		_sound.PlayOneShot(Resources.Load<AudioClip>(path));
	}

	public void SetBackgroundMusic(string path)
	{
		_music.Stop();
		_music.clip = Resources.Load<AudioClip>(path);
		_music.mute = PlayerPrefs.GetInt("MusicSet", 1) <= 0;
		_music.Play();
	}
}
