/*
 * Shows a fire overlay on the castle flag that shrinks and fades as the percent passed to
 * SetPrecent rises. Awake records each of the seven fire sprites and its starting width, and
 * SetPrecent uses them to rescale the sprites and show only as many as the current level calls
 * for.
 */
using System;
using UnityEngine;
using SELSAVIO;
using GKClient;

public class CastleFireFlag : CollectionFlag
{
	public UIWidget fire;
	private const int FIRE_COUNT = 7;
	private UI2DSprite[] fires = new UI2DSprite[FIRE_COUNT];
	private int[] sizes = new int[FIRE_COUNT];
	private int preCount = -1;

    public void Awake()
    {
		for (int i = 0; i < FIRE_COUNT; ++i)
		{
			// Children must be named "0" to "6", and their widths here become the full-size
			// reference.
			fires[i] = fire.transform.Find(i.ToString()).GetComponent<UI2DSprite>();
			sizes[i] = fires[i].width;
		}
    }

	public override void SetPrecent(float percent)
	{
		base.SetPrecent(percent);
		fire.alpha = 1 - percent * 0.4f;

		// Rounds to a count from 0 to 7. For example, percent 0.4 gives 4.0 and enables fires 0 to
		// 4, percent 0 gives 7 and enables all seven, and percent 1 leaves only fire 0.
		int count = System.Convert.ToInt32((1 - percent) * 100 * 0.06667f);

		// Sprites are touched only when the count changes, so width updates for small percent
		// changes within one count are skipped.
		if(preCount != count) {
			for(int i = 0; i < FIRE_COUNT; ++i) {
				if(i <= count) {
					fires[i].gameObject.SetActive(true);
					// Width falls to 60% of the original at percent 1, and height copies it to
					// keep the sprite square.
					fires[i].width = System.Convert.ToInt32(sizes[i] * (1 - percent * 0.4f));
					fires[i].height = fires[i].width;
				} else {
					fires[i].gameObject.SetActive(false);
				}
			}
			preCount = count;
		}

	}
	
	public void OnClickCastleFire()
	{
		GKFrameManager.Instance.Show("durabilityview_dialog", "durabilityview_content", null, "popwindow");
	}
}
