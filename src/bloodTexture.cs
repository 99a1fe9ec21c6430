/*
 * Hands this object's texture to the game play manager, when one exists.
 */
using UnityEngine;

public class bloodTexture : MonoBehaviour
{
    void Start()
    {
	 if (GamePlayManager.instance !=null)
		{
		GamePlayManager.instance.bloodTexture = GetComponent<UITexture>();
		}
    }
	
}
