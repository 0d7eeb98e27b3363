/// <summary>
/// Names two kinds of sound: Button and CarSwap.
/// </summary>
public enum SoundType
{
	Button,
	CarSwap
}
