/*
 * Places this object at a viewport point of curCamera once, at start. A set relativeHeight counts
 * pixels from the top on a 750-high screen: y = 1 - relativeHeight / 750, so 150 gives 0.8 on any
 * height.
 */
using UnityEngine;

public class ScreenAdapt : MonoBehaviour
{
    public Camera         curCamera;
    public Vector3        viewPoint;
    public int           relativeHeight = -1;          //相对屏幕尺寸
    
    public void Start()
    {
        if (relativeHeight != -1)
        {
          
            float compensation =relativeHeight*1.0f*Screen.height/ 750f;
            // The rebuilt point's z is 0, the camera distance ViewportToWorldPoint uses, so any z
            // set in the inspector is dropped.
            viewPoint = new Vector3(viewPoint.x, 1.0f-compensation/Screen.height);
        }

        Vector3 worldPos = curCamera.ViewportToWorldPoint(viewPoint);
        transform.position = worldPos;
    }
}
