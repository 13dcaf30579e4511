/*
 * Scrolls two background layers in parallax with the touch camera and shows or hides the water
 * sprites under cityWater. Start gathers those sprites and subscribes to camera moves. LateUpdate
 * clamps the layers. stepShowWaters reveals one water per call, and hideCityWater cancels pending
 * invokes and hides them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BGLayer : MonoBehaviour
{
    public GameObject cityWater;
    public TouchCamera touchCamera;
    public Transform layer0;
    public Transform layer1;
    public Transform clouds;

    const float DELTA_TIME = 0.03f;

    List<SpriteRenderer> waters;
    private int index = 0;

    public void Start()
    {
        if (waters == null)
        {
            waters = new List<SpriteRenderer>();
        }

        if (cityWater != null)
        {
            getAllWaters(cityWater.transform);
        }

        if (touchCamera != null)
        {
            touchCamera.onCameraMoveHandler += onCameraMoveHandler;
        }
    }

    /// <summary>
    /// Layer0 moves by speedX/16 and layer1 by speedX/32, scaled by world units per pixel (twice
    /// orthographicSize over pixelHeight). With size 5, height 1000 and speedX 160, layer0 shifts
    /// 0.1 and layer1 0.05 units along its own x axis.
    /// </summary>
    void onCameraMoveHandler(float speedX, float speedY)
    {
        Vector3 layer0Offset = new Vector3(speedX / 4f / 4f, 0, 0);
        Vector3 layer1Offset = new Vector3(speedX / 32f, 0, 0);
            float ratio = touchCamera.GetComponent<Camera>().orthographicSize / touchCamera.GetComponent<Camera>().pixelHeight * 2;
            layer0.position += layer0.TransformDirection(layer0Offset * ratio);
            layer1.position += layer1.TransformDirection(layer1Offset * ratio);
    }

    public void LateUpdate()
    {
        if (layer0 != null && layer1 != null)
        {
            // Clamping in LateUpdate bounds whatever moves happened earlier in the frame, so each
            // frame ends with layer0's local x in [-1, 4] and layer1's in [-1, 1].
            Vector3 pos = layer0.transform.localPosition;
            pos.x = Mathf.Clamp(pos.x, -1, +4);
            layer0.transform.localPosition = pos;

            pos = layer1.transform.localPosition;
            pos.x = Mathf.Clamp(pos.x, -1, 1);
            layer1.transform.localPosition = pos;
        }
    }

    public void Init() { }

    public void showCityWater()
    {
    }

    public void hideCityWater()
    {
        if (IsInvoking())
        {
            CancelInvoke();
        }

        cityWater.SetActive(false);
        foreach (var water in waters)
        {
            water.gameObject.SetActive(false);
        }
    }

    public void stepShowWaters()
    {
        waters[index].gameObject.SetActive(true);
        index++;

        if (index >= waters.Count)
        {

            // After the last collected water is shown, all invokes on this component are
            // cancelled.
            CancelInvoke();
        }
    }

    /// <summary>
    /// Walks the hierarchy depth first in pre-order, adding a node's own SpriteRenderer before
    /// those of its children.
    /// </summary>
    void getAllWaters(Transform transform)
    {
        SpriteRenderer spriteRender = transform.GetComponent<SpriteRenderer>();
        if (spriteRender != null)
        {
            waters.Add(spriteRender);
        }

        for (int i = 0, n = transform.childCount; i < n; ++i)
        {
            Transform t = transform.GetChild(i);
            getAllWaters(t);
        }
    }
}
