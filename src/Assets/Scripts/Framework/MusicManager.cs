using System.Collections.Generic;
using UnityEngine;

// The game's sounds: each clip Sound/<name> plays on its own AudioSource.
public class MusicManager
{
    private static GameObject s_root;
    private static Dictionary<string, AudioSource> s_sources = new Dictionary<string, AudioSource>();

    private static AudioSource GetSource(string name)
    {
        if (s_root == null)
        {
            s_root = new GameObject("MusicManager");
            s_sources.Clear();
        }
        AudioSource source;
        if (!s_sources.TryGetValue(name, out source))
        {
            source = new GameObject(name).AddComponent<AudioSource>();
            source.transform.SetParent(s_root.transform, false);
            source.clip = Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
            s_sources.Add(name, source);
        }
        return source;
    }

    // once: not started again while it still plays
    public static AudioSource Play(string name, bool once = false, float volume = 1f, bool loop = false)
    {
        AudioSource source = GetSource(name);
        if (once && source.isPlaying)
            return source;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return source;
    }

    // a sound that stands out: it plays at volume, the other playing sounds are lowered to other_volume
    public static AudioSource StartPlayProminentMusic(string name, float volume, float other_volume)
    {
        foreach (AudioSource other in s_sources.Values)
        {
            if (other.isPlaying && other.clip != null && other.clip.name != name)
                other.volume = other_volume;
        }
        return Play(name, false, volume, false);
    }
}
