// Stand-in for Unity's audio types (UnityEngine) for this project, not the engine: no sound device; a source keeps the names of the clips it played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public List<string> played = new List<string>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        // As in Unity, a source that is not active and enabled does not play.
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            isPlaying = true;
            played.Add(clip != null ? clip.name : string.Empty);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            played.Add(clip != null ? clip.name : string.Empty);
        }

        internal override void EngineDisable()
        {
            base.EngineDisable();
            isPlaying = false;
        }
    }
}
