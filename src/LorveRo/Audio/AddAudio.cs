/*
 * When placed on a UI object, plays the configured sound effect through AudioManager when a Button
 * on the same object is clicked. If there is no Button, it plays when a Toggle on the object is
 * switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using Ralvirex;

namespace LorveRo.Audio
{
    public class AddAudio : MonoBehaviour
    {
        /// <summary>
        /// 音效ID
        /// </summary>
        public MusicSoundID id;

        private void Awake()
        {
            var btn = gameObject.GetComponent<Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(() => { PlaySound(); });
            }
            else
            {
                var toggle = gameObject.GetComponent<Toggle>();
                if (toggle != null)
                {
                    // Only the change to on plays the sound; turning the toggle off is silent.
                    toggle.onValueChanged.AddListener(select =>
                    {
                        if (select)
                        {
                            PlaySound();
                        }
                    });
                }
            }
        }

        private void PlaySound()
        {
            AudioManager.Instance.PlayNormalAudio((int)id);
        }
    }
}
