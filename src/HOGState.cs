/// <summary>
/// The state of the hidden-object game (HOGEventArgs). Its values come with the HOG game.
/// </summary>
public enum HOGState
{
}
