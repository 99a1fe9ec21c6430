/// <summary>Kind of quick game asked of the realtime service; its value is the room variant.</summary>
public enum MultiplayerType
{
	DEFAULT
}
