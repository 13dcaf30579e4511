/*
 * Plays a specular highlight on a hit object by swapping its renderers' materials for copies using
 * the Mobile/FadeState shader, then driving that shader's specularFactor from Update.
 * AddHightLight picks the timing and records the target, RemoveHightLight restores the saved
 * materials, and Update runs either a repeating pulse or a single one. g_renderers,
 * normalMaterials and fadeMaterials are parallel lists read by the same index; they are filled by
 * SetRenderers or, when empty, from the target's child renderers through GRenderer. Each Update
 * step raises the factor until g_fadeInTime frames have passed and lowers it until g_fadeOutTime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// FadeInAndOut.cs
/// </summary>
public class FadeInAndOut
{
    //向下淡出
    void effectFadeInThenOut()
    {
        // The counter is incremented before the test, so the first step sees 1. With the loop
        // timing (30/50), the factor rises by 1/30 over counts 1 to 29, reaching about 0.97. It
        // then falls by 1/19 per count from 30 to 49.
        ++g_count;
        if (g_count < g_fadeInTime)
        {
            //此时是hit effect
            g_specularFactor += g_fadeInSpeed;
        }
        else if (g_count >= g_fadeInTime && g_count < g_fadeOutTime)
        {
            //此时是hit后的混合期
            g_specularFactor -= g_fadeOutSpeed;
        }
    }
    int g_fadeInTime = 10;
    int g_fadeOutTime = 30;
    List<Renderer> g_renderers = new List<Renderer>();
    List<Material> normalMaterials = new List<Material>();
    List<Material> fadeMaterials = new List<Material>();

    float g_specularFactor = 0.0f;
    float g_fadeInSpeed = 0.0f;
    float g_fadeOutSpeed = 0.0f;
    int g_count = 0;

    GameObject g_gameObject = null;
    Material normalMaterial = null;

    public FadeInAndOut()
    {
        Reset();

    }



    /// <summary>
    /// Emptying the lists makes GRenderer rebuild them from the next target; fadein restarts a loop
    /// on its rising half.
    /// </summary>
    private void Reset()
    {
        g_renderers.Clear();
        normalMaterials.Clear();
        fadeMaterials.Clear();

        g_specularFactor = 0.0f;
        g_count = 0;
        fadein = true;
    }

    /// <summary>
    /// Renderers on objects with a ParticleSystem are skipped. Each remaining renderer's current
    /// material is saved, and a fade copy takes its texture, offset and scale only when that
    /// material has _MainTex.
    /// </summary>
    public void SetRenderers(Renderer[] renderers)
    {
        g_renderers.Clear();
        normalMaterials.Clear();
        fadeMaterials.Clear();
        foreach (Renderer r in renderers)
        {
            if (r.GetComponent<ParticleSystem>() == null)
                g_renderers.Add(r);
        }
        foreach (Renderer re in g_renderers)
        {
            normalMaterials.Add(re.material);
            Material m = new Material(Shader.Find("Mobile/FadeState"));
            if (re.material != null && re.material.HasProperty("_MainTex"))
            {
                m.mainTexture = re.material.mainTexture;
                m.mainTextureOffset = re.material.mainTextureOffset;
                m.mainTextureScale = re.material.mainTextureScale;
            }
            fadeMaterials.Add(m);
            re.material = m;
        }
    }

    bool loop = false;
    bool fadein = true;

    /// <summary>
    /// Looping uses 30 frames in and 50 in total; once uses 10 and 20. For 10/20 the speeds are
    /// 1/10 and 1/(20-10-1) = 1/9. Both branches below end in Reset, so the lists are emptied here,
    /// and GRenderer refills them from hitObj's child renderers.
    /// </summary>
    public void AddHightLight(GameObject hitObj,bool loop = true)
    {
        this.loop = loop;

        if(this.loop)
        {
            this.g_fadeInTime = 30;
            this.g_fadeOutTime = 50;
        }
        else
        {
            g_fadeInTime = 10;
            g_fadeOutTime = 20;
        }
        g_fadeInSpeed = 1.0f / (float)g_fadeInTime;
        g_fadeOutSpeed = 1.0f / (float)(g_fadeOutTime - g_fadeInTime - 1);

        if (g_gameObject != null)
        {
            // A previous target first gets its original materials back.
            RemoveHightLight(g_gameObject);
        }
        else
        {
            Reset();
        }
        if (g_gameObject == null)
        {
            g_gameObject = hitObj;
            // Reading GRenderer collects the target's renderers; each then receives the fade copy
            // with the same index.
            if(GRenderer != null)
            {
                for (int i = 0; i < g_renderers.Count; i++)
                {
                    g_renderers[i].material = fadeMaterials[i];
                }
            }
        }
    }

    /// <summary>
    /// Restores the originals by index before Reset discards the lists. A target named
    /// waterTileSelect is also deactivated.
    /// </summary>
    public void RemoveHightLight(GameObject hitObj)
    {
        if (g_gameObject != null)
        {
            if (GRenderer != null)
            {
                for (int i = 0; i < g_renderers.Count; i++)
                {
                    g_renderers[i].material = normalMaterials[i];
                }
            }
            if (g_gameObject.name == "waterTileSelect")
                g_gameObject.SetActive(false);
            g_gameObject = null;
        }
        Reset();
    }

    /// <summary>
    /// True only for a non-looping highlight whose single pulse has finished or been removed.
    /// </summary>
    public bool finished()
    {
        return g_gameObject == null && !loop;
    }

    /// <summary>
    /// The owner must call this once per frame, after AddHightLight has set the speeds.
    /// </summary>
    public void Update()
    {
        if (loop)
            HighLightLoop();
        else
            HighLightOnce();
    }

    /// <summary>
    /// Both halves run the same pulse; the only difference is that each flips fadein when the
    /// counter reaches g_fadeOutTime. On that frame the counter and factor reset to 0 and nothing
    /// is written to the materials.
    /// </summary>
    void HighLightLoop()
    {
        if (fadein)
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0.0f;
                g_count = 0;
                fadein = false;
            }
        }
        else
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0.0f;
                g_count = 0;
                fadein = true;
            }
        }
    }

    /// <summary>
    /// With a target, one pulse ends by restoring the originals and clearing the target, which
    /// makes finished() true. Without one, the counter keeps cycling. Materials are only touched if
    /// GRenderer still returns a list, and it returns null once the lists are empty and no target
    /// is set.
    /// </summary>
    void HighLightOnce()
    {
        if (g_gameObject)
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0.0f;
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material = normalMaterials[i];
                        }
                    }
                }
                g_gameObject = null;
                g_count = 0;
            }
        }
        else
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0.0f;
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material = normalMaterials[i];
                        }
                    }
                }
                g_count = 0;
            }
        }
    }

    /// <summary>
    /// Returns the cached list when it is non-empty. Otherwise it fills all three lists from the
    /// target's child renderers and returns them, even if empty, or returns null when there is no
    /// target. Unlike SetRenderers, this path keeps particle renderers and copies the texture
    /// unconditionally.
    /// </summary>
    List<Renderer> GRenderer
    {
        get
        {
            if (g_renderers.Count > 0)
            {
                return g_renderers;
            }
            else
            {
                if (g_gameObject != null)
                {
                    Renderer[] renderers = g_gameObject.GetComponentsInChildren<Renderer>();

                    foreach (Renderer r in renderers)
                    {
                        Material m = new Material(Shader.Find("Mobile/FadeState"));
                        m.mainTexture = r.material.mainTexture;
                        m.mainTextureOffset = r.material.mainTextureOffset;
                        m.mainTextureScale = r.material.mainTextureScale;
                        fadeMaterials.Add(m);
                        normalMaterials.Add(r.material);
                        g_renderers.Add(r);
                    }

                    return g_renderers;
                }
                else
                {
                    return null;
                }
            }
        }
    }

}
