using UnityEngine;

/// <summary>
/// The hole of the small game in the city: a tap lights it up and tells the city that its slot
/// (SLOT_ID, which opens the small-game board) was tapped.
/// </summary>
public class HoleSlot : MonoBehaviour
{
    public const int SLOT_ID = 500;

    private static FadeInAndOut hitEffect;
    private bool isHitted;

    public void AddHightLight(GameObject hitObj)
    {
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);

        City city = GetComponentInParent<City>();
        if (city != null)
        {
            city.ClickSlot(SLOT_ID);
        }
    }

    private void LateUpdate()
    {
        if (hitEffect != null && isHitted)
        {
            hitEffect.Update();
            if (hitEffect.finished())
            {
                isHitted = false;
            }
        }
    }
}
