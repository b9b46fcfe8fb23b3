using UnityEngine;
using UnityEngine.SceneManagement;


namespace Ralvirex
{
    public class AwardExitAniation : MonoBehaviour
    {
        AsyncOperation async;
        /// <summary>
        /// Starts loading the main scene at once but holds activation until EndCallBack.
        /// </summary>
        private void Start()
        {
            async = SceneManager.LoadSceneAsync(GameModel.Instance.MainScene.ToString());
            async.allowSceneActivation = false;
        }

        private void EndCallBack()
        {
            // Called from an animation event at the end of the exit animation.
            async.allowSceneActivation = true;
        }

    }
}
