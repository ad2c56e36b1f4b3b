using UnityEngine;

namespace Landador.Sound
{
    /// <summary>
    /// Plays one-shot sounds and looping background music through AudioSources on an object of its
    /// own. A new music clip fades the old one out, then fades in; a fade of zero is at once.
    /// </summary>
    public class SoundMgr
    {
        public static SoundMgr Inst { get; } = new SoundMgr();

        private GameObject root;
        private AudioSource bgmSource;
        private AudioSource onceSource;

        private AudioClip nextBgm;
        private float bgmVolume;
        private float fadeInTime;
        private float fadeOutTime;

        public void Ctor()
        {
            root = new GameObject("SoundMgr");
            bgmSource = root.AddComponent<AudioSource>();
            onceSource = root.AddComponent<AudioSource>();
        }

        public void Init()
        {
            bgmSource.loop = true;
            nextBgm = null;
        }

        public void Tick()
        {
            if (nextBgm != null)
            {
                bgmSource.volume = Fade(bgmSource.volume, 0, fadeOutTime);
                if (bgmSource.volume <= 0)
                {
                    StartNextBgm();
                }
            }
            else if (bgmSource.isPlaying)
            {
                bgmSource.volume = Fade(bgmSource.volume, bgmVolume, fadeInTime);
            }
        }

        public void Release()
        {
            GameObject.Destroy(root);
            nextBgm = null;
        }

        public void PlayOnce(AudioClip clip)
        {
            onceSource.PlayOneShot(clip);
        }

        public void PlayBgm(AudioClip clip, float volume, float fadeIn, float fadeOut)
        {
            nextBgm = clip;
            bgmVolume = volume;
            fadeInTime = fadeIn;
            fadeOutTime = fadeOut;
            if (!bgmSource.isPlaying || fadeOut <= 0)
            {
                StartNextBgm();
            }
        }

        private void StartNextBgm()
        {
            bgmSource.clip = nextBgm;
            nextBgm = null;
            bgmSource.volume = fadeInTime > 0 ? 0 : bgmVolume;
            bgmSource.Play();
        }

        /// <summary>
        /// A full fade, from 0 to 1 or back, takes duration seconds.
        /// </summary>
        private float Fade(float from, float to, float duration)
        {
            return duration > 0 ? Mathf.MoveTowards(from, to, Time.deltaTime / duration) : to;
        }
    }
}
