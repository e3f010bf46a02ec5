using UnityEngine;
using System.Collections;

/// <summary>
/// Управление звуком и музыкой
/// </summary>
public static class CoreAudio {

	/// <summary>
	/// Флаг наличия музыки
	/// </summary>
	private static bool _isMusic;

	/// <summary>
	/// Флаг наличия звука
	/// </summary>
	private static bool _isSounds;

	/// <summary>
	/// Последняя воспроизводимая музыка
	/// </summary>
	private static AudioClip lastPlayedMusic;

	/// <summary>
	/// Аудио-источник
	/// </summary>
	private static AudioSource audioSource;

	/// <summary>
	/// Объект для корутин
	/// </summary>
	private static MonoBehaviour _coroutineObject;

	static CoreAudio () {

		// Missing keys default to 1, so sound and music start enabled on first launch.
		_isSounds = (PlayerPrefs.GetInt("isSounds", 1) == 0) ? false : true;
		_isMusic = (PlayerPrefs.GetInt("isMusic", 1) == 0) ? false : true;

		// A persistent object carries the listener, the single music source and the coroutine host
		// for fades.
		GameObject audioObject = new GameObject("CoreAudioObject");

		audioObject.AddComponent<AudioListener>();
		audioSource = audioObject.AddComponent<AudioSource>();

		// Coroutines for music fades run on this component, so they outlive scene loads along with
		// the object.
		_coroutineObject = audioObject.AddComponent<CoreAudioObject>();

		Object.DontDestroyOnLoad(audioObject);
	}

	/// <summary>
	/// Вкл/выкл музыку
	/// </summary>
	public static bool isMusic {

		get {
			return _isMusic;
		}

		set {
			_isMusic = value;
			PlayerPrefs.SetInt("isMusic", value ? 1 : 0);
			// Если включили музыку, то перезапускаем ее
			if (value) {
				// Turning music back on restarts the last requested clip, which may be null if
				// none was played yet.
				PlayMusic(lastPlayedMusic);
			} else {
				StopMusic();
			}
		}

	}

	/// <summary>
	/// Вкл/выкл звуки
	/// </summary>
	public static bool isSounds {

		get {
			return _isSounds;
		}

		set {
			_isSounds = value;
			PlayerPrefs.SetInt("isSounds", value ? 1 : 0);
		}
	}

	/// <summary>
	/// Воспроизведение музыки
	/// </summary>
	/// <param name="music"></param>
	public static void PlayMusic(AudioClip music) {

		if (isMusic) {
			// Если эта же музыка уже не играет, то меняем ее
			if (lastPlayedMusic != music || audioSource.clip == null) {
				_coroutineObject.StopAllCoroutines();
				_coroutineObject.StartCoroutine(ChangeMusic(music));
			}
		}

		// The request is remembered even while music is off, so enabling music later plays the
		// right clip.
		lastPlayedMusic = music;
	}

	/// <summary>
	/// Остановка воспроизведения музыки
	/// </summary>
	public static void StopMusic() {
		audioSource.Stop();
		// Clearing the clip makes the next PlayMusic with the same clip start over instead of
		// being skipped.
		audioSource.clip = null;
	}

	/// <summary>
	/// Воспроизведение звукового сэмпла
	/// </summary>
	/// <param name="audioClip"></param>
	public static void PlaySound(AudioClip audioClip) {

		if (isSounds) {
			if (audioClip != null) {
				AudioSource.PlayClipAtPoint(audioClip, Vector3.zero);
			}
		}
	}

	/// <summary>
	/// Корутина плавной смены музыки
	/// </summary>
	private static IEnumerator ChangeMusic(AudioClip music) {
		
		// Real time is used so the fades still advance when the time scale is zero.
		float startTime = Time.realtimeSinceStartup;
		
		// затухание длится две секунды
		if (audioSource.clip != null) {
			float t = 0;
			while(t < 1f) {	
				audioSource.volume = 1 - t;
				yield return null;
				// t grows by 0.5 per real second, so the fade-out takes two seconds; 1 second in
				// gives volume 0.5.
				t = 0.5f * (Time.realtimeSinceStartup - startTime);
			}
		}
		
		// Ставим музыку
		audioSource.volume = 0;
		// Music may have been switched off during the fade-out, in which case the source is left
		// silent.
		if (isMusic) {
			audioSource.clip = music;
			audioSource.Play();
			audioSource.loop = true;
			
			yield return null;
			
			// Постепенное появление
			float t = 0;
			startTime = Time.realtimeSinceStartup;
			while(t < 1f) {	
				audioSource.volume = t;
				yield return null;
				// The fade-in also takes two seconds of real time.
				t = 0.5f * (Time.realtimeSinceStartup - startTime);
			}
			audioSource.volume = 1f;
		}

		yield return null;
	}


}
