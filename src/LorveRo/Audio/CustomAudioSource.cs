/*
 * Wraps a Unity AudioSource on its own child GameObject and tracks whether it is in use, so
 * AudioManager can pool it. Play marks the source active. Each Update call from the owner then
 * adds frame time until the clip length plus half a second has passed, and then stops the source,
 * clears its clip and marks it inactive again.
 */
using UnityEngine;

namespace LorveRo.Audio
{
    public class CustomAudioSource
    {
        private float duration;
        private float currentTime;

        private Transform parent;
        private static int index;

        public CustomAudioSource(Transform parent, bool loop=false)
        {
            this.parent = parent;
            GameObject obj = new GameObject("AudioSource");
            // Names are numbered from a shared static counter, for example AudioSource000 and then
            // AudioSource001.
            obj.name += INDEX.ToString("#000");
            obj.transform.SetParent(parent);
            audioSource = obj.AddComponent<AudioSource>();
            audioSource.loop = loop;
            audioSource.playOnAwake = false;
            SetActive(false);
        }

        public bool active { get; private set; }
        public AudioSource audioSource { get; private set; }

        public void CreateSource(AudioClip clip, float duration = 0)
        {
            currentTime = 0;
            // Example: a 2.0 second clip stays active until 2.5 seconds of frame time have built
            // up.
            this.duration = clip.length + 0.5f;
            audioSource.clip = clip;
            Play();
        }

        public void Update()
        {
            if (active)
            {
                currentTime += Time.deltaTime;
                if (currentTime < duration)
                {
                    return;
                }

                Stop();
            }
        }

        public void Stop()
        {
            // The implicit bool test is false once the Unity object has been destroyed, so calls
            // on a destroyed source do nothing.
            if (!audioSource)
            {
                return;
            }

            SetActive(false);
            audioSource.Stop();
            audioSource.clip = null;
        }

        public void Play()
        {
            if (!audioSource)
            {
                return;
            }

            SetActive(true);
            audioSource.Play();
        }

        private void SetActive(bool active)
        {
            this.active = active;
        }

        public static int INDEX
        {
            get
            {
                // At int.MaxValue the counter stops increasing, and 0 is returned from then on.
                if (index >= int.MaxValue)
                {
                    return 0;
                }

                return index++;
            }
        }

        public bool loop
        {
            get
            {
                if (audioSource)
                {
                    return audioSource.loop;
                }

                return false;
            }

            set
            {
                if (audioSource)
                {
                    audioSource.loop = value;
                }
            }
        }
    }
}
