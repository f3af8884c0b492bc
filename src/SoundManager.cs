/*
 * Plays looping menu music on its own AudioSource and one-shot effects looked up by clip name.
 * Volumes are restored in Awake and written back to PlayerPrefs on each change.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// Music and sound effects. The volumes (0..1) are kept in PlayerPrefs as strings and are 1 where
/// none is saved. The clips are blank placeholders.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioSource musicSource;
	public AudioClip mainMenuMusic;
	public AudioClip[] sounds;

	public float MusicVolume = 1.0f;
	public float SfxVolume = 1.0f;

	public bool ifCreditsFromMenu = false;

	void Awake()
	{
		Instance = this;
		MusicVolume = LoadVolume ("music_volume_PT");
		SfxVolume = LoadVolume ("sound_volume_PT");
	}

	float LoadVolume(string key)
	{
		float volume;
		// An empty or unparsable saved string gives 1; parsing is culture-invariant, matching how
		// the change methods write the value.
		if (float.TryParse (PlayerPrefs.GetString (key), NumberStyles.Float, CultureInfo.InvariantCulture, out volume))
			return volume;
		return 1.0f;
	}

	public void ChangeMusVolume(float volume)
	{
		MusicVolume = volume;
		// Music volume is applied to the playing source at once, while effect volume only reaches
		// effects played afterwards.
		musicSource.volume = volume;
		PlayerPrefs.SetString ("music_volume_PT", volume.ToString (CultureInfo.InvariantCulture));
	}

	public void ChangeSfxVolume(float volume)
	{
		SfxVolume = volume;
		PlayerPrefs.SetString ("sound_volume_PT", volume.ToString (CultureInfo.InvariantCulture));
	}

	public void PlayMainMenu()
	{
		musicSource.clip = mainMenuMusic;
		musicSource.loop = true;
		musicSource.volume = MusicVolume;
		musicSource.Play ();
	}

	/// <summary>
	/// The first clip with exactly this name plays at the given point; if none matches, only a
	/// warning is logged.
	/// </summary>
	public void PlaySoundByName(string soundName, Vector3 position)
	{
		foreach (AudioClip clip in sounds) {
			if (clip.name == soundName) {
				AudioSource.PlayClipAtPoint (clip, position, SfxVolume);
				return;
			}
		}
		Debug.LogWarning ("No sound named " + soundName);
	}
}
