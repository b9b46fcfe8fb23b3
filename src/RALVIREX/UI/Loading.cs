/*
 * Runs the loading screen. It starts analytics, asynchronously loads the next main scene, and
 * preloads three battle music tracks while filling a progress bar. The target scene alternates
 * each time through PlayerInfo.SceneLoad. The bar shows scene loading in the 0–0.5 range and music
 * loading in the 0.8–1 range. Scene activation is held back until both stages finish and a short
 * wait has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LorveRo;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Ralvirex;
using LorveRo.Audio;
using Umeng;

namespace Ralvirex.UI
{
    public class Loading : MonoBehaviour
    {
        [SerializeField]
        private Image progerss;

        private int curProgress = 0;
        private AsyncOperation operation;

        List<int> soundList = new List<int>();
        private void Start()
        {
            soundList.Add((int)MusicSoundID.bgm_battle_01);
            soundList.Add((int)MusicSoundID.bgm_battle_02);
            soundList.Add((int)MusicSoundID.bgm_battle_03);
            // The coroutine is started by name, so renaming Load breaks this call silently.
            StartCoroutine("Load");

            InitTD();
        }

        private void InitTD()
        {
            TalkingDataGA.OnStart(TDConst.AppId, TDConst.ChannelId);
            TDGAAccount mAccount = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            mAccount.SetAccountType(AccountType.ANONYMOUS);
        }

        private void InitUMeng()
        {
            Analytics.Start();
        }

        private void Progess(float progress, float from, float to)
        {
            // Maps a 0–1 fraction into [from, to]: 0.5 in the 0.8–1 range gives a fill of 0.9.
            progerss.fillAmount = progress * (to - from) + from;
        }

        //1局内1局外---2局内1局外----1局内2局外
        private ScenesType SetScenes()
        {
            // 1 loads SceneMain and stores 2, any other value loads Scenes_2 and stores 1, so
            // consecutive loads alternate.
            int sceneLoad = PlayerInfo.Instance.SceneLoad;//1--关卡  2--大厅
            if (sceneLoad == 1)
            {
                GameModel.Instance.MainScene = ScenesType.SceneMain;//关卡
                PlayerInfo.Instance.SceneLoad = 2;
            }
            else
            {
                GameModel.Instance.MainScene = ScenesType.Scenes_2;//大厅
                PlayerInfo.Instance.SceneLoad = 1;
            }

            return GameModel.Instance.MainScene;
        }

        private IEnumerator Load()
        {
            int toProgress = 0;
            int displayProgress = 0;

            // The scene name comes from the enum value's name.
            operation = SceneManager.LoadSceneAsync(SetScenes().ToString());
            // With activation held back, Unity stops reported progress at 0.9, so this stage ends
            // at 90 and a bar fill of 0.45.
            operation.allowSceneActivation = false;
            while (operation.progress < Mathf.Epsilon)
                yield return null; // wait until operation is really doing somthing
            toProgress = (int)(operation.progress * 100);
            // Advances one percent per frame, and reads the operation's progress again each time
            // the display catches up.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                Progess(displayProgress / 100f, 0, 0.5f);
                yield return new WaitForEndOfFrame();
                if (displayProgress == toProgress)
                {
                    toProgress = (int)(operation.progress * 100);
                }
            }
            displayProgress = 0;
            for (int i = 0; i < soundList.Count; ++i)
            {
                Singleton<AudioManager>.Instance.LoadSoundFile(soundList[i]);
                // With 3 tracks, the targets are 0, 33 and 66. The <= loop overshoots each by one,
                // ending at 67, a fill of about 0.93.
                toProgress = (100 * i) / soundList.Count;
                while (displayProgress <= toProgress)
                {
                    ++displayProgress;
                    Progess(displayProgress / 100f, 0.8f, 1f);
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForSeconds(0.1f);
            operation.allowSceneActivation = true;
        }
    }
}
