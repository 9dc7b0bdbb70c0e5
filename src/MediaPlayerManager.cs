/// <summary>
/// Declares repeat and shuffle modes numbered 0 to 3, and six playback states.
/// </summary>
public enum MP_MusicRepeatMode
{
	Default	=0,
	None	=1,
	One		=2,
	All		=3
}

public enum MP_MusicShuffleMode{
	Default	=0,
	Off		=1,
	Songs	=2,
	Albums	=3
}

public enum MP_MusicPlaybackState
{
	Stopped,
	Playing,
	Paused,
	MPMInterrupted,
	SeekingForward,
	SeekingBackward
}
