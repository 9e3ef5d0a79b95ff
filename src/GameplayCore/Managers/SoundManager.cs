/*
 * Plays sounds looked up by SoundCollection in the sounds database that Start fetches, so no
 * lookup works before Start has run. Positioned effects get a temporary object under this manager,
 * destroyed after a lifetime. Non-positional ones share the single OneLineSound source, and
 * looping sounds are handed to the caller as an object to keep or destroy.
 */
using UnityEngine;
using eSavca.Utils.Singletons;
using Database;

namespace GameplayCore.Managers {
    /// <summary> Only 1 per scene! </summary>
    public class SoundManager : SingletonMonoBehaviour<SoundManager> {
		//----------------------------------------
		public AudioSource OneLineSound;
	    public AudioSource MusicSource;
		private SoundsDatabase _dataBase;
		//----------------------------------------
		private void Start () {
            _dataBase = SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase(DatabaseType.Sounds) as SoundsDatabase;
		}

		public void PlaySound( SoundCollection soundType, Vector3 pos ) {
			// Default lifetime of 2 seconds.
			PlaySound(soundType, pos, 2f);
		}

		public void PlaySound( SoundCollection soundType, Vector3 pos, float timeLife ) {
            AudioClip _clip = GetAudioClip(soundType);
			if( _clip != null ) {
				GameObject soundOb = new GameObject("SoundEFX");
				soundOb.transform.parent = this.transform;
				soundOb.transform.position = pos;
				AudioSource _audioSource = soundOb.AddComponent<AudioSource>();
				_audioSource.spatialBlend = Settings.Sound3D ? 1f : 0f;
				_audioSource.clip = _clip;
				_audioSource.Play();
				// The object is destroyed after timeLife whether or not the clip has finished.
				Destroy(soundOb, timeLife);
			}
        }

		public void PlaySound( SoundCollection soundType ) {
			AudioClip _clip = GetAudioClip(soundType);
			if( _clip != null ) {
				// Starting a new clip replaces whatever this shared source was playing.
				OneLineSound.clip = _clip;
				OneLineSound.Play();
			}
        }

        public GameObject CreateLoopSound( SoundCollection soundType ) {
            return CreateLoopSound(soundType, 1f);
        }

		public GameObject CreateLoopSound( SoundCollection soundType, float pitch ) {
			GameObject soundOb = new GameObject("SoundEFX");
			AudioClip _clip = GetAudioClip(soundType);
			if( _clip != null ) {
				AudioSource _audioSource = soundOb.AddComponent<AudioSource>();
				_audioSource.spatialBlend = Settings.Sound3D ? 1f : 0f;
				_audioSource.clip = _clip;
				_audioSource.loop = true;
				_audioSource.pitch = pitch;
				_audioSource.Play();
			} else {
				// Without a clip the caller still gets an object, empty and destroyed after 1
				// second.
				Destroy(soundOb, 1f);
			}
			return soundOb;
		}

		private AudioClip GetAudioClip( SoundCollection soundType ) {
			// First matching entry wins; no match returns null, which each caller checks.
			for( int a = 0; a < _dataBase.Data.Length; a++) {
				if( _dataBase.Data[a].SoundType == soundType ) {
					return _dataBase.Data[a].AudioClip;
				}
			}
			return null;
		}
	}
}
