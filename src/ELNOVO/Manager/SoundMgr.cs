/*
 * Plays background music and sound effects loaded from Resources, spawning one prefab clone per
 * sound. Awake creates default settings and starts a coroutine that, once a second, destroys
 * finished effect objects; Init then applies the on/off flags. Turning a channel off sets its
 * volume to 0 and also blocks new playback. GLOBAL.bBGM and GLOBAL.bSFX gate playback separately.
 * The static helpers let callers play sounds without holding the instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ELNOVO.Manager
{
	public class SoundMgr : MonoBehaviour
	{
		static public SoundMgr Inst = null;

		[HideInInspector] public SoundSettings settings;			// 사운드 플레이어의 상태값들 저장

		[HideInInspector] public AudioSource bgmAudio;		// BGM AudioSource
		[HideInInspector] public GameObject bgmObject;		// BGM 사운드 소스 프리팹의 복제체
		[HideInInspector] public AudioSource sfxAudio;		// SFX AudioSource
		[HideInInspector] public GameObject sfxObject;		// SFX 사운드 소스 프리팹의 복제체
		[HideInInspector] public LinkedList<GameObject> sfxObjects;	// 다량의 SFX 편리한 정리를 위해 링크드 리스트를 사용

		public string bgmPath = "Sound/BGM/";			// 저장되는 BGM 경로(/Assets/Resouces/ 에 해당 경로 존재해야 함.)
		public string bgmObjPath = "Sound/BGM/BGM_Object";// BGM 프리팹 경로
		public string sfxPath = "Sound/SFX/";			// 저장되는 SFX 경로 (/Assets/Resouces/ 에 해당 경로 존재해야 함.)
		public string sfxObjPath = "Sound/SFX/SFX_Object";// SFX 프리팹 경로

		void Awake ()
		{
			Inst = this;

			sfxObjects = new LinkedList<GameObject> ();

			if (settings == null) {
				settings = new SoundSettings ();
			}

			StartCoroutine(checkForFinishedSFX());
		}

		public void Init (SoundSettings _s = null)
		{
			Debug.Log ("Sound Manager Init()");
			if (_s != null) {
				settings = _s;
			}
			// Volumes are derived only from the flags, so any volumes in a passed SoundSettings
			// are replaced with 1 or 0.
			SetBGM_ON (settings.bgmActive);
			SetSFX_ON (settings.sfxActive);
		}

		IEnumerator checkForFinishedSFX()
		{
			while (true) {
				if (sfxObjects.First != null) {
					LinkedListNode<GameObject> sfxObj = sfxObjects.First;
					while (sfxObj != null) {
						LinkedListNode<GameObject> sfxEffectObj = sfxObj;
						AudioSource asrc = sfxEffectObj.Value.GetComponent<AudioSource> ();
						// Next is taken before the node can be removed, so removing it does not
						// break the walk.
						sfxObj = sfxEffectObj.Next;
						if (asrc == null) {
							Destroy (sfxEffectObj.Value);
							sfxObjects.Remove (sfxEffectObj);
						} else if (asrc.clip != null && !asrc.isPlaying) {
							Destroy (sfxEffectObj.Value);
							sfxObjects.Remove (sfxEffectObj);
						}
					}
				}
				// Because the check runs once a second, finished effects can linger for up to
				// about a second.
				yield return new WaitForSeconds(1f);
			}
		}

		public void SetBGM_ON (bool _isOn)
		{
			settings.bgmActive = _isOn;
			// Mutes rather than stops: the current track keeps playing at volume 0.
			settings.bgmVolume = settings.bgmActive ? 1f : 0f;
			if (bgmAudio != null) {
				bgmAudio.volume = settings.bgmVolume;
			}
		}

		public void SetSFX_ON (bool _isOn)
		{
			settings.sfxActive = _isOn;
			settings.sfxVolume = settings.sfxActive ? 1f : 0f;
			// Also applies the new volume to effects that are already playing.
			LinkedListNode<GameObject> cur = sfxObjects.First;
			while (cur != null) {
				AudioSource asrc = cur.Value.GetComponent<AudioSource> ();
				if (asrc != null) {
					asrc.volume = settings.sfxVolume;
				}
				cur = cur.Next;
			}
		}

		// BGM 재생
		//  _name 은 Resources 경로에 저장된 BGM 경로("Sound/BGM/BGMFileName");
		public void PlayBGM (string _name)
		{
			// A null name throws here; the static BGM and SFX helpers filter out null.
			if (_name.Length < 1) return;
			if (settings.bgmActive == false) return;
			if(ELNOVO.Global.GLOBAL.bBGM == false)	return;

			// Each call spawns a fresh BGM clone, and any existing one is stopped and destroyed
			// first.
			if (bgmAudio == null) {
				bgmObject = Instantiate (Resources.Load (bgmObjPath)) as GameObject;
				bgmAudio = bgmObject.GetComponent<AudioSource> ();
			} else {
				StopBGM ();
				bgmObject = Instantiate (Resources.Load (bgmObjPath)) as GameObject;
				bgmAudio = bgmObject.GetComponent<AudioSource> ();
			}

			// _name is appended to bgmPath, so "Title" loads Resources "Sound/BGM/Title"; a
			// missing asset yields a null clip.
			AudioClip clip = Resources.Load (bgmPath + _name) as AudioClip;
			bgmAudio.volume = settings.bgmVolume;
			bgmAudio.clip = clip;
			bgmAudio.loop = true;
			bgmAudio.Play ();
			// Parented under this manager, so the clone is destroyed together with it.
			bgmObject.transform.parent = this.gameObject.transform;
		}

		// BGM 중지
		public void StopBGM ()
		{
			Debug.Log ("StopBGM");
			if (bgmAudio != null) {
				bgmAudio.Stop ();
				Destroy (bgmObject);
			}
		}

		// SFX 재생
		// _name 은 Resources 경로에 저장된 SFX 경로("Sound/SFX/SFXFileName");
		public void PlaySFX (string _name)
		{
			if (_name.Length < 1) return;
			if (settings.sfxActive == false) return;
			if(ELNOVO.Global.GLOBAL.bSFX == false)	return;

			GameObject newSfxObject = Instantiate (Resources.Load (sfxObjPath)) as GameObject;
			AudioSource newSfxAudio = newSfxObject.GetComponent<AudioSource> ();

			AudioClip clip = Resources.Load (sfxPath + _name) as AudioClip;
			newSfxAudio.volume = settings.sfxVolume;
			newSfxAudio.clip = clip;
			newSfxAudio.loop = false;
			newSfxAudio.PlayOneShot (newSfxAudio.clip);
			newSfxObject.transform.parent = this.gameObject.transform;
			// Queued for the cleanup coroutine, which destroys the object after it stops playing.
			sfxObjects.AddLast (newSfxObject);
		}

		// helpers methods
		static public void  BGM( string _name)
		{
			// Calls made before Awake sets Inst are silently dropped.
			if( Inst != null && _name != null)
				Inst.PlayBGM(_name);
		}
		static public void  SFX( string _name)
		{
			if( Inst != null && _name != null)
				Inst.PlaySFX(_name);
		}
		static public void  CLICK()
		{
			if( Inst != null)
				Inst.PlaySFX("ui_click");
		}
	}

	// 사운드 설정값
	public class SoundSettings
	{
		public const string SAVE_FILE_KEY = "soundSettings.cfg";

		// Background Music Settings
		public bool bgmActive = true;				// 배경음 사용여부
		public float bgmVolume = 1f;				// 배경음 크기

		// Sound FX Settings
		public bool sfxActive = true;				// SFX 사용 여부
		public float sfxVolume = 1f;				// SFX 크기
	}
}
