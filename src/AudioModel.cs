using System.Collections;

/// <summary>
/// Applies the music setting: when music is switched off (in the settings or saved so) the
/// background tracks stop.
/// </summary>
public class AudioModel
{
    private static readonly Enum_Music[] s_background_music =
    {
        Enum_Music.start_music, Enum_Music.main_scene1, Enum_Music.main_scene2, Enum_Music.world_scene,
    };

    public static void InitMusicData()
    {
        if (!ConfigUtil.GetBoolField(ConfigType.MUSIC))
        {
            StopBackgroundMusic();
        }
    }

    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("music", "action_background_switch_update"), new Callback<Hashtable>(OnMusicSwitch));
    }

    private static void OnMusicSwitch(Hashtable map)
    {
        if (map.ContainsKey("turn_on") && !(bool)map["turn_on"])
        {
            StopBackgroundMusic();
        }
    }

    private static void StopBackgroundMusic()
    {
        for (int i = 0; i < s_background_music.Length; i++)
        {
            MusicManager.Stop(s_background_music[i].ToString());
        }
    }
}
