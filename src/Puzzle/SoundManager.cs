/*
 * Plays background music and sound effects from clips stored by numeric id. InitAudio must run
 * first: it creates the bgm and efm child objects, fills the clip table and the source table with
 * 1000 empty slots each, loads the title clip and applies the saved on/off settings. Every later
 * lookup indexes those tables directly, so an id must be below 1000. Effects go through Play_New,
 * which keeps up to 20 AudioSources per id under the efm object and reuses idle ones. Music uses
 * one looping AudioSource on the bgm object; switching tracks fades out, swaps the clip and fades
 * in through coroutines. Music is audible only when both the user setting and a background-music
 * flag are on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle
{
	public class SoundManager : MonoBehaviour {
		private const int kTitleSndId = 1;
		private const string kTitleSndPath = "_snd/01_game_title";

		private static SoundManager inst_;
		private static GameObject go_;
		private GameObject bgm_root_;
		private GameObject efm_root_;
		private AudioSource bgm_;
		/// <summary>
		/// Id of the track ChangeBGM last switched to. A value of 0 means none, which makes the
		/// next change skip the fade-out.
		/// </summary>
		private int last_bgm_id_;
		private bool is_bgm_;
		private bool is_efm_;

		List<AudioClip> pool_ = new List<AudioClip>();

		static public SoundManager Inst {
			get {
				if (inst_ == null)
				{
					go_ = Common.GO.FindAndCreateItIfNotExist("SoundManager");
					inst_ = go_.AddComponent<SoundManager>();
				}
				return inst_;
			}
		}

		List<List<AudioSource>>source_pool_new_ = new List<List<AudioSource>>();

		float fadeTime = 1.0f;

		/// <summary>
		/// Time of the last Play call per effect id, used to drop repeats that come within 0.1
		/// seconds.
		/// </summary>
		Dictionary<int, float> sound_play_time = new Dictionary<int,float>();

		float bgm_volume = 1.0f;
		float efm_volume = 1.0f;
		/// <summary>
		/// Grid columns and rows that have already played a drop sound. An entry blocks further
		/// drop sounds until InitDropSoundTimeBuf clears it; the stored times are not read here.
		/// </summary>
		private Dictionary<int, float> dropX_sound_time_buf = new Dictionary<int, float>();
		private Dictionary<int, float> dropY_sound_time_buf = new Dictionary<int, float>();

		public void InitAudio()
		{
			pool_.Clear();
			source_pool_new_.Clear();

			GameObject go = new GameObject("bgm");
			bgm_root_ = go;
			Common.GO.SetFamily(SoundManager.go_, go);

			go = new GameObject("efm");
			Common.GO.SetFamily(SoundManager.go_, go);
			efm_root_ = go;

			for( int i = 0; i < 1000; i++ )
			{
				pool_.Add( null );
				source_pool_new_.Add( null );
			}

			AudioClip audio_clip = Resources.Load<AudioClip>(kTitleSndPath);
			pool_[kTitleSndId] = audio_clip;

			EnableEfm( NewUserData.EfmOn );
			// Music is enabled only when both the saved setting and the background flag are on;
			// the flag starts as true.
			EnableBgm( NewUserData.BgmOn && is_background_music_ );

			// EnableEfm above needs efm_root_ to exist first, and this call needs the title clip
			// slot filled just before it.
			PlayBgm( eSndBgm.kTitle );
		}

		private bool ContainsKeyFromPool( int key )
		{
			return pool_[key] != null;
		}

		public void LoadAudioClip()
		{
			for( int i = 0; i < NewDataManager.ResSoundData.datas.Count; i++ )
			{
				ModelResSound_Data.Data data = NewDataManager.ResSoundData.datas[i];

				string path = data.res_path_ + data.res_name_;

				AudioClip audio_clip = Resources.Load<AudioClip>(path);
				if( audio_clip == null )
				{
					Debug.Log("AudioClip load fail : " + path);
					continue;
				}

				pool_[data.id_] = audio_clip;
			}
		}
		public void PlayMatchingTile(int matching_count)
		{
			// Maps the match count onto effect ids 21 to 24. For example, 3 matches play 23, and 6
			// matches are capped to 24.
			int sound_index = 20 + matching_count;
			sound_index = Mathf.Min(sound_index, 24);
			Play_New(sound_index);
		}
			
		public void InitDropSoundTimeBuf()
		{
			dropX_sound_time_buf.Clear();
			dropY_sound_time_buf.Clear();
		}
		public void PlayDropTile(Vector2 pos)
		{
			int pos_x = (int)pos.x;
			int pos_y = (int)pos.y;
			// Allows one drop sound per column and per row: a tile landing at (2,5) blocks any
			// later tile in column 2 or row 5.
			if (dropX_sound_time_buf.ContainsKey(pos_x) || dropY_sound_time_buf.ContainsKey(pos_y)) return;

			Inst.Play(eSndEfm.kDropedTile_1);

			// 再生不可に
			dropX_sound_time_buf[pos_x] = Time.time;
			dropY_sound_time_buf[pos_y] = Time.time;
		}
			
		void PlayRandom(eSndEfm begin, eSndEfm end)
		{
			int sound_index = Random.Range((int)begin, (int)end + 1);
			Play_New(sound_index);
		}

		// 連続ですぎると爆発よる
		public void Play(eSndEfm snd)
		{
			// A repeat of the same effect less than 0.1 seconds after the last one is dropped.
			// Only calls that get through refresh the timestamp.
			if (sound_play_time.ContainsKey((int)snd) && sound_play_time[(int)snd] + 0.1f >  Time.time) return;

			Play_New((int)snd);

			if (sound_play_time.ContainsKey((int)snd)) {
				sound_play_time[(int)snd] = Time.time;
			}
			else {
				sound_play_time.Add((int)snd, Time.time);
			}
		}

		void Play_New(int snd_id)
		{
			if (pool_[snd_id] != null)
			{
				if( source_pool_new_[snd_id] == null )
				{
					List<AudioSource> asl = new List<AudioSource>();
					source_pool_new_[snd_id] = asl;
				}

				AudioSource ags = GetUsableAudioSource(source_pool_new_[snd_id], snd_id);
				if( ags != null )
				{
					// ピッチをずらす
					bool bChange = Random.Range ( 0, 2) > 0;
					List<AudioSource> asList = source_pool_new_[snd_id];
					for(int ii= 0; ii < asList.Count; ii++)
					{
						if (asList[ii].isPlaying) {
							asList [ii].pitch = (bChange) ? 1.5f : 0.5f;
							bChange = !bChange;
						}
					}
					ags.pitch = 1f;
					ags.Play();
					ags.volume = efm_volume;
				}
			}
		}

		AudioSource GetUsableAudioSource(List<AudioSource> audio_group, int snd_id)
		{
			if( audio_group.Count == 0 )
			{
				GameObject go = new GameObject(snd_id.ToString());
				AudioSource audiosource = go.AddComponent<AudioSource>();
				audiosource.clip = pool_[snd_id];
				audio_group.Add(audiosource);
				Common.GO.SetFamily(efm_root_, go);
				return audiosource;
			}

			foreach(AudioSource audiosource in audio_group )
			{
				if (audiosource == null) continue;
				if (audiosource.isPlaying) continue;
				return audiosource;
			}

			// When all 20 copies are busy, the first one is restarted from the beginning.
			if(audio_group.Count < 20) // 重複した音は20個まで
			{
				GameObject go = new GameObject(snd_id.ToString());
				AudioSource audiosource = go.AddComponent<AudioSource>();
				audiosource.clip = pool_[snd_id];
				audio_group.Add(audiosource);
				Common.GO.SetFamily(efm_root_, go);
				return audiosource;
			}

			// 更新
			return audio_group[0];
		}

		#region 停止用関数
		public void Stop_New(eSndEfm snd)
		{
			if( source_pool_new_[(int)snd] != null )
			{
				foreach( AudioSource audiosource in source_pool_new_[(int)snd])
				{
					if (audiosource != null)
					{
						audiosource.Stop();
					}
				}
			}
		}
		#endregion

		#region BGM

		public void PlayBgm(eSndBgm snd)
		{
			PlayBgm((int)snd);
		}

		void PlayBgm(int snd_id)
		{
			if (pool_[snd_id] != null)
			{
				if ( bgm_ == null )
				{
					// The first track creates the source and plays it directly without recording
					// last_bgm_id_, so the next PlayBgm, even with the same id, goes through
					// ChangeBGM.
					bgm_ = bgm_root_.AddComponent<AudioSource>();
					bgm_.clip = pool_[snd_id];
					bgm_.loop = true;
				}
				else if( last_bgm_id_ != snd_id )
				{
					StartCoroutine( ChangeBGM(snd_id) );
					return;
				}

				bgm_.Play();
				if( is_bgm_ == false || is_background_music_ == false )
				{
					bgm_.volume = 0.0f;
				}
				else
				{
					bgm_.volume = bgm_volume;
				}
			}
			else
			{
				Debug.Log("not contains key (sound pool) : " + snd_id);
			}
		}
			
		IEnumerator ChangeBGM(int snd_id)
		{
			// On a later switch, the old track fades out over fadeTime and the swap waits 1.5
			// seconds. With no track recorded, the swap happens immediately.
			if( last_bgm_id_ != 0 )
			{
				FadeAudio(eFade.Out, fadeTime);
				yield return new WaitForSeconds( 1.5f );
			}

			if ( bgm_ != null )
			{
				bgm_.Stop();
				bgm_.clip = pool_[snd_id];
				bgm_.loop = true;
				bgm_.Play();
				if( is_bgm_ == false || is_background_music_ == false )
				{
					bgm_.volume = 0.0f;
				}
				else
				{
					bgm_.volume = bgm_volume;
				}

				last_bgm_id_ = snd_id;
			}

			// The fade-in raises the volume from 0 to 1 and overrides the bgm_volume set above. If
			// music is off, it holds the volume at 0 instead.
			FadeAudio(eFade.In, fadeTime);
		}

		/// <summary>
		/// BGMをONOFFする関数
		/// </summary>
		public void EnableBgm(bool enable)
		{
			bgm_volume = 1.0f;

			is_bgm_ = enable;
			if( is_bgm_ )
			{
				bgm_volume = 1.0f;
			}
			else
			{
				bgm_volume = 0.0f;
			}

			if ( bgm_ != null )
			{
				bgm_.volume = bgm_volume;
			}

			NewUserData.BgmOn = is_bgm_;
		}

		bool is_background_music_ = true;

		/// <summary>
		/// こちらのメソッドはBGM_frameオブジェクトから直接呼ばれる
		/// </summary>
		public void EnableBgmFromBGM(bool enable)
		{
			is_background_music_ = enable;

			if ( NewUserData.Self != null )
			{
				bool is_bgm = NewUserData.BgmOn;
				EnableBgm(NewUserData.BgmOn && is_background_music_);
				// Restores the saved user choice, since EnableBgm would otherwise store the
				// combined value and lose the setting while the background flag is only
				// temporarily off.
				NewUserData.BgmOn = is_bgm;
			}
		}

		#endregion

		#region SE

		/// <summary>
		/// SEをONOFFする関数
		/// </summary>
		public void EnableEfm(bool enable)
		{
			efm_volume = 0.0f;

			is_efm_ = enable;
			if( is_efm_ )
			{
				efm_volume = 1.0f;
			}

			Transform transform = efm_root_.transform;
			for( int i = 0; i < transform.childCount; i++ )
			{
				// Each child of efm_root_ is one effect source created by GetUsableAudioSource.
				// Existing copies get this volume here, and Play_New applies it to copies played
				// later.
				transform.GetChild(i).audio.volume = efm_volume;
			}

			NewUserData.EfmOn = is_efm_;
		}

		#endregion

		#region フェード
		public void StopBGMForce()
		{
			if(bgm_ != null) bgm_.Stop();
		}

		public void StopBGM()
		{
			FadeAudio(eFade.Out, 2.0f);
			// The fade-out lasts 2 seconds and the stop waits 2.5, so the track is silent before
			// it stops. Resetting last_bgm_id_ makes the next track start without a fade-out.
			StartCoroutine(StopBGMAndInit());
		}

		public IEnumerator StopBGMAndInit()
		{
			yield return new WaitForSeconds( 2.5f );
			if(bgm_ != null) bgm_.Stop();
			last_bgm_id_ = 0;
		}
			
		public void FadeAudio( eFade fadeType, float timer )
		{
			// Re-reads the source from the bgm object, so a fade requested before the first
			// PlayBgm does nothing.
			bgm_ = bgm_root_.GetComponent<AudioSource>();
			if( bgm_ != null)
			{
				if(fadeType == eFade.In)
				{
					StartCoroutine( FadeAudio(bgm_, timer, eFade.In) );
				}
				else
				{
					StartCoroutine( FadeAudio(bgm_, timer, eFade.Out) );
				}
			}
		}

		IEnumerator FadeAudio(AudioSource bgm, float timer, eFade fadeType)
		{
			float start = fadeType == eFade.In ? 0.0f : 1.0f;
			float end = fadeType == eFade.In ? 1.0f : 0.0f;
			float i = 0.0f;
			float step = 1.0f / timer;

			while(i <= 1.0f)
			{
				// i grows by deltaTime / timer on each pass. With timer 1 at 60 frames per second,
				// it gains about 0.017 per frame and passes 1 after about 60 frames; Lerp clamps
				// the last step.
				i += step * Time.deltaTime;

				if( is_bgm_ == false || is_background_music_ == false )
				{
					bgm.audio.volume = 0.0f;
				}
				else
				{
					bgm.audio.volume = Mathf.Lerp(start, end, i);
				}
				yield return new WaitForSeconds(step * Time.deltaTime);
			}
		}
		#endregion
	}
}
