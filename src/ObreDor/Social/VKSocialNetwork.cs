using System;

namespace ObreDor.Social
{
	/// <summary>VKontakte has no client here: it stays logged out and every request answers an error.</summary>
	public class VKSocialNetwork : ISocialNetwork
	{
		const string ERROR = "VK is not available";

		public event Action<ISocialNetwork> LoggedIn;
		public event Action<ISocialNetwork> LoggedOut;

		public bool IsLoggedIn {
			get { return false; }
		}

		public void Login ()
		{
			LoggedOut.CallCallback (this);
		}

		public void Logout ()
		{
			LoggedOut.CallCallback (this);
		}

		public void GetMe (Action<Result<ISocialUser>> callback, bool useCache)
		{
			callback (new Result<ISocialUser> (null, ERROR));
		}

		public void PostToWall (byte[] image, string text, Action<Result<bool>> callback)
		{
			callback (new Result<bool> (false, ERROR));
		}
	}
}
