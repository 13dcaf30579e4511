using UnityEngine;

/// <summary>
/// The busy spinner that NetIndicator places over a screen, dialog, list or button while a request
/// runs: a mask, a collider that blocks touches, and either the turning circle or the network
/// sign.
/// </summary>
public class Indicator : MonoBehaviour
{
    public UISprite mask;
    public BoxCollider indiCollider;
    public UISprite circle;
    public UISprite net;
}
