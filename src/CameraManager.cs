/*
 * Enforces a minimum visible width on the child orthographic camera, and moves this rig between
 * its home position and a credits view over one second with iTween.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
	public static CameraManager instance;
    
    public GameObject character;
    public GameObject bottom;

    Camera cam;

    float height;
    float width;
    float right;

    Vector3 posCredits;
    
	void Start ()
    {
	    if (!instance)
	    {
	        instance = this;
	    }
	    
	    cam = transform.GetChild(0).GetComponent<Camera>();
	    height = 2f * cam.orthographicSize;
	    width = height*cam.aspect;

        Debug.Log(Camera.main.aspect);
        Debug.Log("WIDTH: " + width);

	    // Example: size 5 at aspect 1.5 gives height 10 and width 15, which is below the minimum,
	    // so width becomes 18.08807 and orthographicSize about 6.03.
	    if (width < 18.08807f)
	    {
	        width = 18.08807f;
	        height = width/cam.aspect;
	        cam.orthographicSize = height/2f;
	    }

	    float yEdge = bottom.transform.position.y + height/2f*.85f;
	    posCredits = new Vector3(0, yEdge, 0);
	}
    
    public void ShowCredits (bool show)
    {
        if (show)
        {
            iTween.MoveTo(gameObject, posCredits, 1f);
        }
        else
        {
            iTween.MoveTo(gameObject, Vector3.zero, 1f);
        }
        
    }
}
