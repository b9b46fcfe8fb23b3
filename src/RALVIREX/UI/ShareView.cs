/*
 * Shows a result summary for sharing and captures the screen once the summary is displayed. A
 * score change switches to the endless panel when GameType is 2, and a chapter change switches to
 * the adventure panel when GameType is 1. Each enable starts a coroutine that waits for end of
 * frame, takes a full-screen shot and passes the texture to ShareViewModel.Share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class ShareView :ViewBase<ShareViewModel>
    {
        /// <summary>
        /// 无尽模式
        /// </summary>
        [SerializeField]
        private Text ScoreText;
        /// <summary>
        /// 闯关模式
        /// </summary>
        [SerializeField]
        private Text[] ChapterInfo;
        [SerializeField]
        private ScreenShot _ScreeShot;
        [SerializeField]
        private GameObject Endless;
        [SerializeField]
        private GameObject Adventure;
        protected override void OnInitialize()
        {
            base.OnInitialize();

            bind.Add<string>("Score", ScoreOnChanged);
            bind.Add<string[]>("ChapterInfo", ChapterInfoOnChange);
            Model = new ShareViewModel();
        }

        private void ScoreOnChanged(string oldValue, string newValue)
        {
            if (GameModel.Instance.GameType == 2)
            {
                Adventure.SetActive(false);
                Endless.SetActive(true);
                if (ScoreText == null) return;
                // Parsed as float, then truncated, e.g. "123.01" shows 123; the view model adds
                // 0.01 before storing the score.
                ScoreText.text = ((int)float.Parse(newValue)).ToString();
            }
        }
        private void ChapterInfoOnChange(string[] oldValue, string[] newValue)
        {
            if (GameModel.Instance.GameType == 1)
            {
                Endless.SetActive(false);
                Adventure.SetActive(true);
                if (newValue == null) return;
                // Needs at least three entries. The third is shown as a percentage, e.g. "75"
                // becomes "75%".
                ChapterInfo[0].text = newValue[0];
                ChapterInfo[1].text = newValue[1];
                ChapterInfo[2].text = newValue[2] + "%";
            }
        }

        protected override void OnEnable()
        {
            // Runs on every enable, so each showing produces a new capture and a new share call.
            StartCoroutine("DoScreenShot");
        }

        IEnumerator DoScreenShot()
        {
            if (_ScreeShot == null)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();//必须 否则截图会重叠
            // The capture covers the whole screen from the origin; a null texture skips sharing.
            _ScreeShot.DoScreenShot(null, new Rect(0, 0, Screen.width, Screen.height), (Texture2D texture) =>
            {
                if (texture == null) return;
                Model.Share(texture);
            });//截屏
        }

        public void Close()
        {
            Model.Close();
        }
        private void HandleMessage(string str)
        {
            Model.Close();
        }
    }
}
