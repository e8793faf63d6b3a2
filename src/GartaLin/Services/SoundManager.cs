using System.Collections.Generic;
using UnityEngine;

namespace GartaLin.Services
{
    /// <summary>
    /// Music (a list played in turn) and sounds, on its own object kept across scenes. Clips are
    /// "Music/&lt;name&gt;" and "Sounds/&lt;name&gt;" resources.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager instance;

        private AudioSource musicSource;
        private AudioSource soundSource;
        private List<AudioSource> channels = new List<AudioSource>();

        private string[] tracks;
        private int trackIndex;

        public static SoundManager GetInstance()
        {
            if (!instance)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
                instance.musicSource = go.AddComponent<AudioSource>();
                instance.soundSource = go.AddComponent<AudioSource>();
            }
            return instance;
        }

        public void PlayMusic(string[] tracks)
        {
            this.tracks = tracks;
            PlayTrack(0);
        }

        /// <summary>
        /// Moves on to the next track, round the list, once the current one has ended.
        /// </summary>
        public void Update()
        {
            if (tracks != null && tracks.Length > 0 && !musicSource.isPlaying)
            {
                PlayTrack((trackIndex + 1) % tracks.Length);
            }
        }

        public void MusicRandomOffset()
        {
            if (musicSource.clip != null)
            {
                musicSource.time = Random.Range(0f, musicSource.clip.length);
            }
        }

        public void PlaySound(string name)
        {
            PlaySound(name, false, -1);
        }

        /// <summary>
        /// Channel -1 plays the sound over the others; a channel of 0 or more has its own source,
        /// where the sound replaces the channel's last one and, with loop, repeats until then
        /// (a looped sound on channel -1 goes to channel 0).
        /// </summary>
        public void PlaySound(string name, bool loop, int channel)
        {
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
            if (channel < 0 && !loop)
            {
                soundSource.PlayOneShot(clip);
                return;
            }

            channel = Mathf.Max(channel, 0);
            while (channels.Count <= channel)
            {
                channels.Add(gameObject.AddComponent<AudioSource>());
            }
            channels[channel].clip = clip;
            channels[channel].loop = loop;
            channels[channel].Play();
        }

        private void PlayTrack(int index)
        {
            trackIndex = index;
            musicSource.clip = Resources.Load<AudioClip>("Music/" + tracks[index]);
            musicSource.loop = false;
            musicSource.Play();
        }
    }
}
