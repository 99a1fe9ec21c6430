/// <summary>
/// Keys of the manual events a window registers (Window.RegisterEvent), such as its yes/no buttons.
/// </summary>
public enum EventHandlerType
{
	BUTTON_YES,
	BUTTON_NO
}
