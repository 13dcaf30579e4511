/*
 * Holds three zoom object references; its Awake and zoom methods have empty bodies.
 */
using UnityEngine;

public class Top : MonoBehaviour
{
    public GameObject fbZoom;
    public GameObject fbZoomin;
    public GameObject fbZoomout;

    void Awake() {
    }

    public void OnClickZoom() {
    }

    void CheckZoomState() {
    }
}
