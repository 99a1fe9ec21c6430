namespace Controllers
{
	/// <summary>
	/// Keeps the namespace Controllers, which Constants/Default.cs imports; nothing in it is used.
	/// </summary>
	internal static class ControllersNamespace
	{
	}
}
