/*
 * Mirrors the object horizontally at start when the app version marks an Arabic build.
 */
using UnityEngine;

public class ArabicFlip : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            transform.localScale = new Vector3(-1f,1f,1f);
        }
    }
}
