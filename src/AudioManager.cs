using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager Instance;

	public enum AUDIO_SCENE {
		MAIN, BC, FC, LC
	}

	// Music per scene, jingles and effects, looked up by clip name.
	[SerializeField] private AudioClip[] bgm_main;
	[SerializeField] private AudioClip[] bgm_bc;
	[SerializeField] private AudioClip[] bgm_fc;
	[SerializeField] private AudioClip[] bgm_lc;
	[SerializeField] private AudioClip[] sbgm;
	[SerializeField] private AudioClip[] se;
	[SerializeField] private int seChannels = 4;

	private AudioClip[] bgm;
	private AudioSource bgmSource;
	private AudioSource sbgmSource;
	private AudioSource[] seSources;
	private int seIndex = 0;
	// Bumped by each jingle, so an older fade leaves a newer jingle alone.
	private int sbgmCount = 0;

	void Awake () {
		if (Instance != null) {
			Destroy(gameObject);
		} else {
			Instance = this;
			bgmSource = gameObject.AddComponent<AudioSource>();
			sbgmSource = gameObject.AddComponent<AudioSource>();
			seSources = new AudioSource[seChannels];
			for (int i = 0; i < seChannels; i++) {
				seSources[i] = gameObject.AddComponent<AudioSource>();
			}
		}

		DontDestroyOnLoad(this);
	}

	public void loadBGM (AUDIO_SCENE scene) {
		// The music of the set before this one ends here; the scene plays its own, or none.
		bgmSource.Stop();
		switch (scene) {
		case AUDIO_SCENE.MAIN:
			bgm = bgm_main;
			break;
		case AUDIO_SCENE.BC:
			bgm = bgm_bc;
			break;
		case AUDIO_SCENE.FC:
			bgm = bgm_fc;
			break;
		case AUDIO_SCENE.LC:
			bgm = bgm_lc;
			break;
		}
	}

	private AudioClip findClip (AudioClip[] clips, string name) {
		foreach (AudioClip clip in clips) {
			if (clip.name == name) {
				return clip;
			}
		}
		Debug.LogError("AudioManager: no clip " + name);
		return null;
	}

	public void PlayBGM (string name, float volume) {
		AudioClip clip = findClip(bgm, name);
		if (clip == null) {
			return;
		}
		bgmSource.Stop();
		bgmSource.clip = clip;
		bgmSource.volume = volume;
		bgmSource.loop = true;
		bgmSource.Play();
	}

	public void stopBGM () {
		bgmSource.Stop();
	}

	public void PlaySBGM (string name, float volume) {
		AudioClip clip = findClip(sbgm, name);
		if (clip == null) {
			return;
		}
		sbgmCount++;
		sbgmSource.Stop();
		sbgmSource.clip = clip;
		sbgmSource.volume = volume;
		sbgmSource.loop = false;
		sbgmSource.Play();
	}

	public void stopSBGM (float seconds) {
		StartCoroutine(stopSBGMCo(sbgmCount, seconds));
	}

	private IEnumerator stopSBGMCo (int count, float seconds) {
		float startVolume = sbgmSource.volume;
		for (float time = 0; time < seconds; time += Time.deltaTime) {
			if (count != sbgmCount) {
				yield break;
			}
			sbgmSource.volume = Mathf.Lerp(startVolume, 0f, time / seconds);
			yield return null;
		}
		if (count == sbgmCount) {
			sbgmSource.volume = 0f;
			sbgmSource.Stop();
		}
	}

	public void PlaySE (string name, float delay) {
		AudioClip clip = findClip(se, name);
		if (clip == null) {
			return;
		}
		// Sources are taken in turn so close effects overlap.
		AudioSource source = seSources[seIndex];
		seIndex = (seIndex + 1) % seSources.Length;
		if (delay > 0) {
			source.clip = clip;
			source.PlayDelayed(delay);
		} else {
			source.PlayOneShot(clip);
		}
	}

	public void pauseAllBGM () {
		bgmSource.Pause();
		sbgmSource.Pause();
	}

	public void unpauseAllBGM () {
		bgmSource.UnPause();
		sbgmSource.UnPause();
	}
}
