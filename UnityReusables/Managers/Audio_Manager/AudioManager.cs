/*
 * Gives each listed clip its own AudioSource on Awake, keyed by clip name, and plays by that name;
 * an unknown name only logs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityReusables.Managers.Audio_Manager {
    /// <summary>
    /// Plays the scene's sounds by name; each clip gets its own source on Awake.
    /// </summary>
    public class AudioManager : MonoBehaviour {
        /// <summary>
        /// Set by each Awake, so the last manager to wake is the one kept.
        /// </summary>
        public static AudioManager instance;

        public AudioClip[] sounds = new AudioClip[0];

        private readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

        private void Awake() {
            instance = this;
            foreach (AudioClip clip in sounds) {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                source.clip = clip;
                // A repeated clip name takes over the key, leaving the earlier source unplayable.
                _sources[clip.name] = source;
            }
        }

        public void Play(string soundName) {
            if (!_sources.TryGetValue(soundName, out AudioSource source)) {
                Debug.Log("Sound " + soundName + " not found");
                return;
            }

            source.Play();
        }
    }
}
