using System;

namespace ObreDor.Social
{
	public interface ISocialNetwork
	{
		bool IsLoggedIn { get; }

		event Action<ISocialNetwork> LoggedIn;
		event Action<ISocialNetwork> LoggedOut;

		void Login ();
		void Logout ();

		/// <summary>With useCache the user fetched before is given back without asking again.</summary>
		void GetMe (Action<Result<ISocialUser>> callback, bool useCache);

		void PostToWall (byte[] image, string text, Action<Result<bool>> callback);
	}
}
