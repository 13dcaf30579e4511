/*
 * Drives a translation icon from an ITranslator given through SetData. RefreshUI shows the icon
 * only when translation is possible, tints the state sprite, and spins the circle while a
 * translation runs, resetting it when idle.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class TranslationIcon : MonoBehaviour
{
    public UISprite circle;
    public UISprite ico_state;
    ITranslator Itranslator;

    public void SetData(ITranslator data)
    {
        Itranslator = data;
    }

    public void RefreshUI()
    {
        // SetData must have been called first, because Itranslator is read without a null check.
        if (Itranslator.canTranslation)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            UpdateTranslationState();

            if (Itranslator.isTranslating)
            {
                PlayAnimation();
            }
            else
            {
                if (IsInvoking("LoopAnimation"))
                {
                    CancelInvoke("LoopAnimation");
                }
                circle.transform.Reset();
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void UpdateTranslationState()
    {
        if (Itranslator.isShowTranslation)
        {
            ico_state.color = NGUIText.ParseColor("FFADB2", 0);
        }
        else
        {
            ico_state.color = Color.white;
        }
    }

    public void LoopAnimation()
    {
        // Each call turns the circle -4.5 degrees about z; at one call every 0.025 seconds that is
        // 180 degrees per second.
        circle.transform.Rotate(Vector3.forward * -0.025f * 180f);
    }

    public void PlayAnimation()
    {
        // Cancelling first stops repeated calls from stacking invocations; spinning starts after
        // 0.5 seconds.
        if (IsInvoking("LoopAnimation"))
        {
            CancelInvoke("LoopAnimation");
        }
        InvokeRepeating("LoopAnimation", 0.5f, 0.025f);

    }


    public void OnClickSelf()
    {

    }
}
