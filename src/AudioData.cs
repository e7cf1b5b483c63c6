//音乐配置
public class AudioData
{
	public Enum_Music m_music;
	public bool m_restart;
	public float m_volume;
	public AudioData()
	{
		m_music = Enum_Music.none;
		m_restart = false;
		// Starts at full volume with no music and no restart.
		m_volume = 1;
	}
}
