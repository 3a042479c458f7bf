/// <summary>
/// Which setting a mute slider controls.
/// </summary>
public enum AudioMute
{
	MuteSfx,
	MuteMusic
}
