// Stand-in for the Android native plug-in's game request (gift or wish); the game only passes lists of them on.
public enum GPGameRequestType { TYPE_GIFT = 1, TYPE_WISH = 2 }

public class GPGameRequest
{
}
