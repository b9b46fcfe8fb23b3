/*
 * Hides the ad loading UI after MaxTime seconds (10 by default), then restarts the count from
 * zero.
 */
using UnityEngine;
using LorveRo.UI;

namespace LorveRo
{
    /// <summary>
    /// Ad loading.
    /// </summary>
    public class AdLoading : MonoBehaviour
    {

        private float durcation;

        public float MaxTime = 10;
        
        void Update()
        {
            // Checked before adding, so the hide happens on the frame after the total reaches
            // MaxTime.
            if (durcation >= MaxTime)
            {
                TimeOut();
            }
            durcation += Time.deltaTime;
            Debug.Log("durcation ==== " + durcation);
        }

        private void TimeOut()
        {
            durcation = 0;
            Singleton<UIManager>.Instance.HideUI(UIModule.AdLoading);
        }
    }
}
