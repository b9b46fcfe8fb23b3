/*
 * Plays all game audio: one AudioSource for background music and a growing pool of
 * CustomAudioSource objects for one-shot effects. Both are created on the GameObject passed to
 * Attach, so Attach must run before any playback. Clips are loaded from Resources using a path
 * built from the CSV table row for the sound ID, and are cached by ID until CleanUp. Music and
 * effect playback each check the player's on/off switch in PlayerInfo first. Update must be called
 * regularly so that finished effect sources are marked inactive and can be reused.
 */
using System.Collections.Generic;
using Config;
using UnityEngine;
using Ralvirex;

namespace LorveRo.Audio
{
    /// <summary>
    ///音频管理
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// Created by Attach and null until then, so the BGM methods do nothing before Attach.
        /// </summary>
        private AudioSource bgmSource;
        /// <summary>
        /// Parent object for pooled effect sources. The pool methods dereference it, so Attach must
        /// run before any effect is played.
        /// </summary>
        private GameObject audioSourceObj;

        private List<AudioSource> audioSourceList;
        private List<CustomAudioSource> customAudioSources;

        /// <summary>
        /// Cache of loaded clips keyed by sound ID. A file that is not found is not stored, so it
        /// is looked up again on every request.
        /// </summary>
        private Dictionary<int, AudioClip> audioClips;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AudioManager()
        {
            audioClips = new Dictionary<int, AudioClip>();
            audioSourceList = new List<AudioSource>();
            customAudioSources = new List<CustomAudioSource>();
        }

        /// <summary>
        /// 获取bgm的AudioSource
        /// </summary>
        public AudioSource BgmSource
        {
            get { return bgmSource; }
        }

        /// <summary>
        /// 附加到GameObject上
        /// </summary>
        /// <param name="source">播放物体</param>
        /// <param name="listener">音频聆听物体</param>
        public void Attach(GameObject source, GameObject listener = null)
        {
            if (source == null)
            {
                Debug.LogErrorFormat("附属物体不能为空");
                return;
            }

            audioSourceObj = source;

            bgmSource = source.AddComponent<AudioSource>();
            // The music source loops and plays on awake by default; PlayBGM and PlaySortBgm set
            // loop again on each call.
            bgmSource.loop = true;
            bgmSource.playOnAwake = true;

            if (listener != null)
            {
                var audioListener = listener.GetComponent<AudioListener>();
                // An existing listener is reused and enabled rather than a second one being added.
                if (audioListener == null)
                {
                    audioListener = listener.AddComponent<AudioListener>();
                }

                audioListener.enabled = true;
            }
        }

        /// <summary>
        /// 播放bgm
        /// </summary>
        /// <param name="id">音效id</param>
        /// <param name="loopFlag">循环标志</param>
        public void PlayBGM(int id, bool loopFlag = true)
        {
            // A switch value of 0 means music is off; any other value allows playback.
            if (PlayerInfo.Instance.musicSwitch == 0)
            {
                return;
            }

            // IDs of zero or below are treated as no sound and ignored.
            if (bgmSource == null || id <= 0)
            {
                return;
            }

            AudioClip clip = LoadSoundFile(id);
            if (clip != null)
            {
                if (bgmSource.isPlaying)
                {
                    bgmSource.Stop();
                }

                bgmSource.clip = LoadSoundFile(id);
                // Always restarts from the start of the clip, unlike PlaySortBgm, which may resume
                // at a revive point.
                bgmSource.time = 0;
                bgmSource.loop = loopFlag;
                bgmSource.Play();
            }
        }

        public void PlaySortBgm(int id, bool loopFlag = true)
        {
            if (PlayerInfo.Instance.musicSwitch == 0)
            {
                return;
            }

            if (bgmSource == null || id <= 0)
            {
                return;
            }

            AudioClip clip = LoadSoundFile(id);
            if (clip != null)
            {
                if (bgmSource.isPlaying)
                {
                    bgmSource.Stop();
                }

                bgmSource.clip = clip;
                bgmSource.loop = loopFlag;
                // ProcessReceive returns 0 when no revive is pending, and the clip then plays from
                // its default position. Otherwise playback starts at the revive time, used as
                // seconds into the clip.
                var time = ProcessReceive();
                if (time == 0)
                {
                    bgmSource.Play();
                }
                else
                {
                    bgmSource.time = time;
                    bgmSource.Play();
                }
            }
        }

        /// <summary>
        /// 音乐检测点 
        /// </summary>
        public float ProcessReceive()
        {
            var time = 0f;

            // A nonzero start time is possible only while a revive is in progress and a revive
            // point is stored.
            if (!GameModel.Instance.ReviveFlag)
            {
                time = 0;
            }
            else if (GameModel.Instance.RevivePointInfo != string.Empty)
            {
                var chapter = GameModel.Instance.GameChapter; //章节
                // RevivePointInfo is '|'-separated, and its first field is a 1-based index into
                // the chapter's revive points. For example, "3|..." selects the third revive_point
                // entry.
                var reviveNum = int.Parse(GameModel.Instance.RevivePointInfo.Split('|')[0]); //节点编号

                // GameChapter.chapter is indexed from 0 (chapter - 1), while rhythm is indexed by
                // the chapter number itself.
                var chapterInfo = GameChapter.Instance.chapter[chapter - 1];
                var rhythmList = GameTime.Instance.rhythm[chapter];

                var reviveTime = float.Parse(chapterInfo.revive_point.Split('|')[reviveNum - 1]); //复活节点点击数

                // The time is only used if it falls strictly between two consecutive rhythm
                // entries. If it lands exactly on a beat, or after the last one, the result is 0.
                for (int i = 0; i < rhythmList.Count - 1; i++)
                {
                    // Example: with beats at 10.0 and 12.5, a revive time of 11.2 returns 11.2,
                    // while a revive time of exactly 12.5 returns 0.
                    if (rhythmList[i].time < reviveTime && rhythmList[i + 1].time > reviveTime)
                    {
                        time = reviveTime;
                        break;
                    }
                }
            }

            return time;
        }

        /// <summary>
        /// 暂停播放bgm
        /// </summary>
        public void PauseBGM()
        {
            if (bgmSource != null)
            {
                bgmSource.Pause();
            }
        }

        /// <summary>
        /// 停止播放bgm
        /// </summary>
        public void StopBGM()
        {
            if (bgmSource != null)
            {
                bgmSource.Stop();
            }
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="id">音效id</param>
        public CustomAudioSource PlayNormalAudio(int id)
        {
            // A switch value of 0 mutes effects, and the method returns null instead of a source.
            if (PlayerInfo.Instance.soundSwitch == 0)
            {
                return null;
            }

            if (id <= 0)
            {
                return null;
            }

            AudioClip clip = LoadSoundFile(id);
            if (null == clip)
            {
                return null;
            }

            // Reuses the first inactive pooled source or creates a new one, so the pool grows only
            // when every existing source is busy.
            var audioSource = GetDeactiveCustomAudioSource(); //获取可用的audiosource
            // CreateSource marks the source active and starts it. Update later deactivates it
            // about half a second after the clip length.
            audioSource.CreateSource(clip); //播放

            return audioSource;
        }

        /// <summary>
        /// 获取可用的audioSource
        /// </summary>
        private AudioSource GetDeactiveAudioSource()
        {
            AudioSource audioSource = null;
            for (int i = 0, len = audioSourceList.Count; i < len; i++)
            {
                var tempAudioSource = audioSourceList[i];
                // A plain AudioSource counts as free when it has no clip or is not playing, and is
                // also not set to loop.
                if (tempAudioSource.clip == null || !tempAudioSource.isPlaying)
                {
                    if (!tempAudioSource.loop)
                    {
                        audioSource = tempAudioSource;
                        break;
                    }
                }
            }

            // A new source is created on audioSourceObj and added to the list, which nothing here
            // shrinks.
            if (audioSource == null)
            {
                audioSource = audioSourceObj.AddComponent<AudioSource>();
                audioSource.loop = false;
                audioSource.playOnAwake = false;

                audioSourceList.Add(audioSource);
            }

            return audioSource;
        }

        /// <summary>
        /// 获取可用的CustomAudioSource
        /// </summary>
        private CustomAudioSource GetDeactiveCustomAudioSource()
        {
            CustomAudioSource audioSource = null;
            for (int i = 0, len = customAudioSources.Count; i < len; i++)
            {
                audioSource = customAudioSources[i];
                if (!audioSource.active)
                {
                    return audioSource;
                }
            }

            // The constructor creates a child GameObject under audioSourceObj to hold the new
            // source.
            audioSource = new CustomAudioSource(audioSourceObj.transform);
            customAudioSources.Add(audioSource);
            return audioSource;
        }

        /// <summary>
        /// 清除音频缓存
        /// </summary>
        public void CleanUp()
        {
            // Only the clip cache is emptied; the music source and pooled sources are left as they
            // are.
            audioClips.Clear();
        }

        #region 文件操作

        /// <summary>
        /// 读取音频文件
        /// </summary>
        /// <param name="id">音效编号</param>
        public AudioClip LoadSoundFile(int id)
        {
            if (audioClips.ContainsKey(id))
            {
                return audioClips[id];
            }

            string soundPath = GetSoundPath(id);
            // Resources.Load returns null when no asset exists at the path. That case is logged
            // and not cached.
            AudioClip clip = Resources.Load<AudioClip>(soundPath);

            if (null == clip)
            {
                Debug.LogWarningFormat("{0}音效文件不存在", soundPath);
                return null;
            }

            audioClips.Add(id, clip);

            return clip;
        }

        /// <summary>
        /// 获取音频路径
        /// </summary>
        /// <param name="id">音效编号</param>
        /// <returns>路径</returns>
        public string GetSoundPath(int id)
        {
            string path = string.Empty;

            // Info.type selects the folder prefix. A type other than Scene or UI_Interface leaves
            // the prefix empty, so the path is just audio_name.
            d_audio Info = csv_table.instance().get_info<d_audio>(id);
            switch ((AudioType)Info.type)
            {
                case AudioType.Scene:
                    path = AudioPath.PATH_AUDIO_SCENE;
                    break;
                case AudioType.UI_Interface:
                    path = AudioPath.PATH_AUDIO_UI_INTERFACE;
                    break;
            }

            // Example: a Scene row with audio_name "click" gives PATH_AUDIO_SCENE followed by
            // "click".
            return string.Format("{0}{1}", path, Info.audio_name);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="id"></param>
        /// <param name="clip"></param>
        public void AddToMap(int id, AudioClip clip)
        {
            // An existing entry is kept and the new clip is ignored.
            if (audioClips.ContainsKey(id))
            {
                return;
            }

            audioClips.Add(id, clip);
        }

        #endregion

        public void Update()
        {
            for (int i = 0, len = customAudioSources.Count; i < len; i++)
            {
                var source = customAudioSources[i];
                // Looping sources are skipped so their timer does not stop them after one clip
                // length.
                if (source.active && !source.loop)
                {
                    source.Update();
                }
            }
        }
    }
}
