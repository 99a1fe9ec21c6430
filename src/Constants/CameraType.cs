namespace Constants
{
	/// <summary>
	/// Distance of the follow camera (see the camera values in Default).
	/// </summary>
	public enum CameraType
	{
		NEAR,
		FAR
	}
}
