/*
 * Fits a border image to screens whose height-to-width ratio is not about 1.5. Start switches the
 * camera to one world unit per pixel, drawing only layer 12, and loads a width-fitted border below
 * 1.43 or a height-fitted one above 1.63. The static Reset goes through the last started instance,
 * so Start must have run before Reset is called.
 */
using UnityEngine;

public class AndroidBorder : MonoBehaviour
{	
	GameObject		gameplayBorderGO,
					menuBorderGO;
	static AndroidBorder _instance;
	
	Transform borderT;
	Vector3 borderOriPos;
	float oriScreenHeight;
   
    void Start()
	{
		_instance = this;
		oriScreenHeight = Screen.height;
		
		float _screenRatio	=	oriScreenHeight/Screen.width;
        
        if(!Mathf.Approximately( _screenRatio, 1.5f ))
		{
			Camera _camera		=	camera;
			_camera.orthographicSize = Screen.height/2f;
			_camera.cullingMask		=	1<<12;
	
			//iphone4 and below or ipad 
			if(_screenRatio < 1.43f)
			{
				borderT = ((GameObject)Instantiate(Resources.Load("AndroidBorderV3_Width"))).transform;
				// The factor reduces to Screen.height divided by the border's height, so the
				// border spans the full screen height in world units.
				borderT.localScale 	*= 960/borderT.renderer.bounds.size.y * (Screen.height/960.0f);
				borderT.position 	= transform.position + new Vector3(0,0,1);
				borderT.parent 		= transform;
				borderOriPos 		= borderT.localPosition;
			}
			else if(_screenRatio > 1.63f)
			{
				borderT = ((GameObject)Instantiate(Resources.Load("AndroidBorderV3_Height"))).transform;
				borderT.localScale *= 640/borderT.renderer.bounds.size.x  * (Screen.width/640f);
				borderT.position 	= transform.position + new Vector3(0,0,1);
				borderT.parent 		= transform;
				borderOriPos 		= borderT.localPosition;
			}
			
		}
	}

    public static void Reset()
    {
        _instance._Reset(); 
    }


    public void _Reset()
    {
        if (borderT != null)
        {
            camera.orthographicSize = Screen.height / 2f;
            // The border shifts by half the change in screen height; for example, going from 960
            // to 1000 raises it by 20 units.
            borderT.localPosition = new Vector3(borderOriPos.x, borderOriPos.y + (Screen.height - oriScreenHeight) / 2f, borderOriPos.z);
        }
    }
}
