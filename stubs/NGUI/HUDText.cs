// Stand-in for the HUD Text add-on of the NGUI UI kit: short floating messages, each shown for
// its stay time and then dropped (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    private class Entry
    {
        public string text;
        public Color color;
        public float until;
    }

    private readonly List<Entry> mList = new List<Entry>();

    /// <summary>Shows obj's text in colour c for stayDuration seconds.</summary>
    public void Add(object obj, Color c, float stayDuration)
    {
        if (obj == null) return;
        mList.Add(new Entry { text = obj.ToString(), color = c, until = Time.time + stayDuration });
    }

    protected virtual void Update()
    {
        float now = Time.time;
        mList.RemoveAll(e => e.until <= now);
    }
}
