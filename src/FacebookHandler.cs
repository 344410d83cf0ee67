/*
 * Wraps Facebook SDK setup and login in static methods. The init callback sets isInit. The login
 * callback records an outcome text in lastResponse and then sends determinarBannerFace to the
 * object named Juego, whether login succeeded, failed or was cancelled.
 */
using UnityEngine;

public class FacebookHandler : MonoBehaviour
{
	public static bool isInit = false;
	
    private static string lastResponse = string.Empty;


    public static void CallFBInit()
    {
   		 FB.Init(SetInit, OnHideUnity, null);
  
    }

    private static void SetInit()
    {
        isInit = true;
    }
    
	private static void OnHideUnity(bool isGameShown)
    {
        
    }

    public static void CallFBLogin()
    {
    
        FB.Login("publish_actions", LoginCallback);
    }

    private static void LoginCallback(FBResult result)
    {
		if (result.Error != null)
            lastResponse = "Error Response:\n" + result.Error;
        else if (!FB.IsLoggedIn)
        {
            lastResponse = "Login cancelled by Player";
        }
        else
        {
            lastResponse = "Login was successful!";
        }

		GameObject.Find("Juego").SendMessage("determinarBannerFace");
    
    }


}
