/*
 * Plays sounds by name through AudioSource components that it adds to the manager object and
 * caches per name. A source is created on first use, or again once Unity has destroyed it, and its
 * clip is loaded from s_sound_path plus the name. Init empties only the cache; components already
 * added stay on the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays music and sound effects by name from "sound/"; one source per name.
/// </summary>
public class MusicManager
{
    public static string s_sound_path = "sound/";

    private static Dictionary<string, AudioSource> s_source_hash = new Dictionary<string, AudioSource>();

    public static void Init()
    {
        s_source_hash.Clear();
    }

    public static void Play(string name, bool is_effect = true, float volume = 1f, bool loop = false)
    {
        if (name == Enum_Music.none.ToString() || Manager.GetManagerObj() == null)
        {
            return;
        }

        AudioSource source;
        // A destroyed AudioSource compares equal to null in Unity, so a cached but dead entry is
        // rebuilt here.
        if (!s_source_hash.TryGetValue(name, out source) || source == null)
        {
            source = Manager.GetManagerObj().AddComponent<AudioSource>();
            source.clip = ResourceManager.Load(s_sound_path + name) as AudioClip;
            s_source_hash[name] = source;
        }
        source.volume = volume;
        source.loop = loop;
        if (is_effect)
        {
            // PlayOneShot lets the same effect overlap itself and does not loop, so loop matters
            // only for music played with Play.
            source.PlayOneShot(source.clip);
        }
        else
        {
            source.Play();
        }
    }

    public static void Stop(string name)
    {
        AudioSource source;
        if (s_source_hash.TryGetValue(name, out source) && source != null)
        {
            source.Stop();
        }
    }
}
