/*
 * Facebook version of ISocialNetwork. Login initialises the SDK and asks for profile and
 * publishing permissions; on success it also signs in to Parse and then stores the player's
 * leaderboard entry. GetMe keeps the fetched user in me, Logout clears it, and the leaderboard
 * entry reuses that cached user.
 */
using System;
using Parse;
using UnityEngine;

namespace ObreDor.Social
{
	public class FBSocialNetwork : ISocialNetwork
	{
		ISocialUser me;

		public event Action<ISocialNetwork> LoggedIn;
		public event Action<ISocialNetwork> LoggedOut;

		public bool IsLoggedIn {
			get { return FB.IsLoggedIn; }
		}

		public void Login ()
		{
			FB.Init (() => FB.Login ("public_profile,publish_actions", result => {
				if (FB.IsLoggedIn) {
					// The Parse session gets an expiry one hour ahead, and the leaderboard save
					// waits for the sign-in on the main thread; LoggedIn fires at once without
					// waiting for either.
					ParseFacebookUtils.LogInAsync (FB.UserId, FB.AccessToken, DateTime.Now.AddHours (1)).OnMainThread ().Then (t => SaveLeaderboardUser ());
					LoggedIn.CallCallback (this);
				}
			}));
		}

		/// <summary>The player's entry in the social leaderboard, through the scene's ParseServer.</summary>
		void SaveLeaderboardUser ()
		{
			var server = UnityEngine.Object.FindObjectOfType<ParseServer> ();
			GetMe (result => {
				if (result.HasError || server == null) {
					return;
				}
				FB.API ("/" + FB.UserId + "/picture?redirect=false", HttpMethod.GET, picture => {
					var image = picture.Error == null ? FBUtil.DeserializePictureURLString (picture.Text) : "";
					server.SaveUser (new LeaderboardUser { userId = FB.UserId, fullName = result.value.DisplayName, image = image }, null);
				});
			}, true);
		}

		public void Logout ()
		{
			FB.Logout ();
			me = null;
			LoggedOut.CallCallback (this);
		}

		public void GetMe (Action<Result<ISocialUser>> callback, bool useCache)
		{
			if (useCache && me != null) {
				callback (new Result<ISocialUser> (me, null));
				return;
			}
			FB.API ("/me", HttpMethod.GET, result => {
				if (result.Error != null) {
					callback (new Result<ISocialUser> (null, result.Error));
					return;
				}
				// Id and name both come from the same /me answer. The user is cached only on
				// success, so an error leaves an earlier cached user in place.
				me = new FBSocialUser (FBUtil.GetID (result.Text), FBUtil.GetUserName (result.Text));
				callback (new Result<ISocialUser> (me, null));
			});
		}

		/// <summary>Uploads the picture with its text to the player's photos.</summary>
		public void PostToWall (byte[] image, string text, Action<Result<bool>> callback)
		{
			var form = new WWWForm ();
			form.AddBinaryData ("image", image, "screenshot.png");
			form.AddField ("message", text);
			FB.API ("/me/photos", HttpMethod.POST, result => {
				callback (new Result<bool> (result.Error == null && FBUtil.GetID (result.Text) != null, result.Error));
			}, form);
		}
	}
}
