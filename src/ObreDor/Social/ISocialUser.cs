/*
 * A social-network player with a display name and an asynchronously loaded picture.
 */
using System;
using UnityEngine;

namespace ObreDor.Social
{
	public interface ISocialUser
	{
		string DisplayName { get; }

		void GetTexture (Action<Texture2D> callback);
	}
}
