/*
 * Maps epoch ids to inspector-configured clips and, on SetEpoch, swaps the source's clip and
 * starts playing it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Clicker {
    [System.Serializable]
    public class EpochMusicContainer {
        public int epochId;
        public AudioClip clip;
    }

    public class EpochsMusic : MonoBehaviour {

        [SerializeField] List<EpochMusicContainer> epochsMusic;

        [SerializeField] AudioSource source;

        Dictionary<int, EpochMusicContainer> dic;

        /// <summary>
        /// A duplicated epochId makes Dictionary.Add throw here, and an id that is not listed makes
        /// SetEpoch throw KeyNotFoundException.
        /// </summary>
        void Awake() {
            dic = new Dictionary<int, EpochMusicContainer>();
            foreach (var epochMusic in epochsMusic) {
                dic.Add(epochMusic.epochId, epochMusic);
            }
        }

        public void SetEpoch(int id) {
            source.clip = dic[id].clip;
            source.Play();
        }
    }
}
