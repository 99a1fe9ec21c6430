/*
 * A Facebook user known by id and name. Its picture takes two requests: first the picture address
 * from the Graph API, then the download through Loom. A failed first request gives the callback
 * null.
 */
using System;
using UnityEngine;

namespace ObreDor.Social
{
	public class FBSocialUser : ISocialUser
	{
		readonly string id;

		public string DisplayName { get; private set; }

		public FBSocialUser (string id, string name)
		{
			this.id = id;
			DisplayName = name;
		}

		/// <summary>Asks for the picture's address, then downloads the picture.</summary>
		public void GetTexture (Action<Texture2D> callback)
		{
			FB.API ("/" + id + "/picture?redirect=false", HttpMethod.GET, result => {
				if (result.Error != null) {
					callback (null);
					return;
				}
				Loom.Download (FBUtil.DeserializePictureURLString (result.Text), www => callback (www.texture));
			});
		}
	}
}
