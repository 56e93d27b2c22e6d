using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Plays the interface sounds while sound is on, and keeps the era music muted while music is
    /// off.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public enum UISoundType
        {
            BubbleOpen,
            NewCreature,
            NewEpoch,
            Upgrade
        }

        private AudioSource source;
        private AudioSource music;

        private void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        public void PlayUI(UISoundType type)
        {
            if (!Core.Settings.Sound)
            {
                return;
            }
            source.clip = Resources.Load<AudioClip>("Sounds/" + type);
            source.Play();
        }

        private void LateUpdate()
        {
            // The music lives in the Game scene, so it is looked up until that scene is loaded.
            if (music == null)
            {
                EpochsMusic epochsMusic = FindObjectOfType<EpochsMusic>();
                music = epochsMusic == null ? null : epochsMusic.GetComponent<AudioSource>();
            }
            if (music != null)
            {
                music.mute = !Core.Settings.Music;
            }
        }
    }
}
