/*
 * A click opens achievements or starts a login, depending on openAchievements. The button can hide
 * itself at start when the player is already logged in.
 */
using UnityEngine;

/// <summary>
/// Кнопка для отображения ачивок при нажатии.
/// </summary>
public class SocialLoginButton : MonoBehaviour
{
	public bool openAchievements;	
	public bool hideIfLogined;
	
	void Start()
	{
		if (hideIfLogined && SocialPlayer.IsLogined) {
			gameObject.SetActive(false);
		}
	}
	
	void OnClick()
	{		
		if (openAchievements) {
			SocialPlayer.OpenAchievements();
		} else {
			SocialPlayer.Login(null);			
		}
	}
}
