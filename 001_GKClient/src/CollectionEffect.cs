/*
 * Launches batches of icons that fly from a point in the city or on the map to a widget on the
 * chrome UI. Each public method picks a destination, a sprite and a sound, converts the source to
 * an NGUI position where needed, and starts one coroutine per icon with an index i. Each coroutine
 * waits a delay based on i and the travel duration, then calls the base collectResTween overload,
 * which returns a FlyIcon that some coroutines restyle. Icon counts come from the collected
 * amount, clamped to a range.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GKClient;

public class CollectionEffect: FlyEffect
{
	/// <summary>
	/// Finds the slot whose Id matches the building's slot and picks the target chrome icon from
	/// the building type. For a type outside the four listed cases, desPos stays at zero and the
	/// sprite and sound names stay empty.
	/// </summary>
	public void collectionResource(BuildingVO buildingVO)
	{
		GKResource resource = MainGame.Instance.chrome.resource;
		Slot slot = MainGame.Instance.city.Slots.Find(s => {
				return s.Id == buildingVO.slot;
			});
		Vector3 desPos = Vector3.zero;
		string spriteName = string.Empty;
        string soundName = string.Empty;
		switch ((BuildingConstants)buildingVO.type_id)
		{
			case BuildingConstants.FARM:
				desPos = resource.lblFood.transform.parent.Find("ico").position;
				spriteName = "ico_food";
                soundName = "sfx_food";
				break;
			case BuildingConstants.LOGGINGCAMP:
				desPos = resource.lblWood.transform.parent.Find("ico").position;
				spriteName = "ico_wood";
                soundName = "sfx_wood";
				break;
			case BuildingConstants.MINE:
				desPos = resource.lblOre.transform.parent.Find("ico").position;
				spriteName = "ico_ore";
                soundName = "sfx_ore";
				break;
			case BuildingConstants.QUARRY:
				desPos = resource.lblStone.transform.parent.Find("ico").position;
				spriteName = "ico_stone";
                soundName = "sfx_stone";
				break;
		}
        SoundManager.Instance.PlaySound(soundName);
		Camera cam = MainGame.Instance.city.cityCamera.gameObject.GetComponent<Camera>();
		// The count is 100 × resourcePercent converted to int, multiplied by level and clamped to
		// 5..15. For example, resourcePercent 0.04 at level 2 gives 4 × 2 = 8 icons, while 0.5 at
		// level 1 gives 50, which is capped at 15.
		int count = Convert.ToInt32(100 * buildingVO.resourcePercent) * buildingVO.level;
		if (count > 15)
		{
			count = 15;
		}
		else if (count < 5)
		{
			count = 5;
		}
		for (int i = 0; i < count; i++)
		{
			// The slot is passed instead of a position, so each coroutine can recompute the source
			// position after its delay.
			StartCoroutine(collectResTween(slot, desPos, spriteName, cam.orthographicSize, i));
		}
	}
    
    public void collectionExplore(Vector3 res, long[] resources)
    {
        // Map variant: it takes the map camera's orthographic size and defers to the overload
        // below.
        Camera cam = MainGame.Instance.map.mapCamera.gameObject.GetComponent<Camera>();

        collectionExplore(res, resources, cam.orthographicSize);
    }

    public void collectionExplore(Vector3 res, long[] resources, float orthographicSize)
    {
        GKResource resource = MainGame.Instance.chrome.resource;
        Vector3 desPos = Vector3.zero;
        string spriteName = string.Empty;
        string soundName = string.Empty;

        // resources[0] is read as the resource type and resources[1] as the amount. An unknown
        // type returns before any sound or icon. Gold sets no sound name, so PlaySound receives an
        // empty string.
        switch ((ResourceConstants)resources[0])
        {
            case ResourceConstants.FOOD:
                desPos = resource.lblFood.transform.parent.Find("ico").position;
                spriteName = "ico_food";
                soundName = "sfx_food";
                break;
            case ResourceConstants.WOOD:
                desPos = resource.lblWood.transform.parent.Find("ico").position;
                spriteName = "ico_wood";
                soundName = "sfx_wood";
                break;
            case ResourceConstants.STONE:
                desPos = resource.lblStone.transform.parent.Find("ico").position;
                spriteName = "ico_stone";
                soundName = "sfx_stone";
                break;
            case ResourceConstants.ORE:
                desPos = resource.lblOre.transform.parent.Find("ico").position;
                spriteName = "ico_ore";
                soundName = "sfx_ore";
                break;
            case ResourceConstants.GOLD:
                desPos = MainGame.Instance.chrome.gold.goldico.transform.position;
                spriteName = "ico_gold";
                break;
            default: return;
        }
        SoundManager.Instance.PlaySound(soundName);

        long count = 1;
        // One icon per 300 units, kept between 1 and 10. For example, 1,500 gives 5, 299 gives 0
        // and keeps the default of 1, and 6,000 gives 20, which is capped at 10.
        long total = resources[1] / 300;
        if (total > 10)
        {
            count = 10;
        }
        else if (total > 1)
        {
            count = total;
        }
        for (int i = 0; i < count; i++)
        {
            StartCoroutine(collectMapResTween(res, desPos, spriteName, orthographicSize, i));
        }
    }

	/// <summary>
	/// Flies a single bookmark icon from the menu item to the chrome bookmark button, using the
	/// troop tween's timing.
	/// </summary>
	public void collectionBookMark(MenuListItem menuItem)
	{
		Camera cam = MainGame.Instance.map.mapCamera.gameObject.GetComponent<Camera>();
		Vector3 resPos = menuItem.transform.position;
		resPos = Utils.convert3D2NGUIPosition(resPos, cam);
		GameObject chromeBookMarkObj = MainGame.Instance.chrome.bottom.bookmark;
		UIButton button = chromeBookMarkObj.transform.GetComponentInChildren<UIButton>();
		Vector3 desPos = button.transform.position;
		string spriteName = "ico_bookmark";

		StartCoroutine(collectTroopTween(resPos, desPos, spriteName, cam.orthographicSize, 0));
	}
    
	/// <summary>
	/// Sends three icons from the building's slot to the drill grounds slot, both converted to NGUI
	/// space by getCityBuildingResPos.
	/// </summary>
	public void collectionTroop(BuildingVO buildingVO)
	{
		Slot buildSlot = MainGame.Instance.city.Slots.Find(s => {
			return s.Id == buildingVO.slot;
		});
        Vector3 buildPos = getCityBuildingResPos(buildSlot);

		// drillGroundBuilding.slot is read without a null check, so this needs a drill grounds
		// building to exist in the city.
		BuildingVO drillGroundBuilding = CityProxy.Instance.City.FindDrillGroundsBuilding();
		Slot drillGroundSlot = MainGame.Instance.city.Slots.Find(s => {
			return s.Id == drillGroundBuilding.slot;
		});
        Vector3 desPos = getCityBuildingResPos(drillGroundSlot);

        // The walls show the trap icon; every other building shows the troop icon.
        string spriteName = (buildingVO.type_id == (int)BuildingConstants.WALLS ? "ico_trap_collect" : "ico_troop_collect");
        Camera cam = MainGame.Instance.city.cityCamera.gameObject.GetComponent<Camera>();

        int max = 3;
        for (int i = 0; i < max; i++)
        {
            StartCoroutine(collectTroopTween(buildPos, desPos, spriteName, cam.orthographicSize, i));
        }   
	}

    /// <summary>
    /// Flies one icon toward the avatar for ico_xp and toward the sword image for any other sprite
    /// name.
    /// </summary>
    public void collectionExpPower(string spriteName, Vector3 resPos)
    {
        Vector3 desPos = Vector3.zero;
        if (spriteName == "ico_xp")
        {
            desPos = MainGame.Instance.chrome.avatar.avatarIco.transform.position;
        }
        else
        {
            desPos = MainGame.Instance.chrome.resource.imgSword.transform.position;
        }
        string soundName = (spriteName == "ico_xp") ? "sfx_food" : "sfx_ore";
        SoundManager.Instance.PlaySound(soundName);

        // The wait step is one frame at the target frame rate. With count 1, only the starting
        // wait of zero is used.
        float interval = 1.0f / Application.targetFrameRate;
        float time = 0;
        int count = 1;
        int waiveMax = 5;
        // delta = π / (1 + 5 − 1) = π/5. For i = 0 the angle is 4π/5 and its sine is about 0.588,
        // so orthographicSize is about 20 − 5.88 = 14.12. That value later sets the icon's alpha
        // and trail width.
        float delta = Mathf.PI / (count + waiveMax - 1);
        for (int i = 0; i < count; i++)
        {
            float orthographicSize = 20 - 10 * Mathf.Sin(delta * (i + waiveMax - 1));

            StartCoroutine(collectExpPowerTween(resPos, desPos, spriteName, orthographicSize, i, time));
            time += interval;
        }
    }

    public void collectionReses(Vector3 resPos, Vector3 desPos, string spriteName)
    {
        // Nine icons between two given points, using a fixed orthographic size of 10.
        int max = 9;
        for (int i = 0; i < max; i++)
        {
            StartCoroutine(collectMapResTween(resPos, desPos, spriteName, 10, i));
        }
    }

	public void collectionLove(Vector3 resPos, Vector3 desPos, string spriteName)
	{
        float duration = getDuration(resPos, desPos);
        // A single icon with no delay, sent straight to the base overload rather than through a
        // coroutine.
        collectResTween(resPos, desPos, duration, spriteName, null, 10, 0, false, true, false, 0);
	}
    
	private IEnumerator collectResTween(Slot slot, Vector3 desPos, string spriteName, float orthographicSize, int i)
    {
        Vector3 resPos = getCityBuildingResPos(slot);
        float duration = getDuration(resPos, desPos);
		// Waits i × duration × 0.128 s, so the icons leave one after another. For example, with a
		// 1 s duration the fifth icon (i = 4) starts at about 0.51 s.
		yield return new WaitForSeconds(i * duration * 0.128f);

        // Recomputes the source after the wait, so the icon starts from where the slot appears now
        // rather than where it was when queued.
        resPos = getCityBuildingResPos(slot);
        collectResTween(resPos, desPos, duration, spriteName, null, orthographicSize, i);
	}
    
    private IEnumerator collectMapResTween(Vector3 res, Vector3 desPos, string spriteName, float orthographicSize, int i)
    {
        float duration = getDuration(res, desPos);
        yield return new WaitForSeconds(i * duration * 0.128f);

        collectResTween(res, desPos, duration, spriteName, null, orthographicSize, i);
    }
    
	private IEnumerator collectResTween(Vector3 resPos, Vector3 desPos, string spriteName, float orthographicSize, int i)
    {
        float duration = getDuration(resPos, desPos);
        yield return new WaitForSeconds(i * duration * 0.128f);

        collectResTween(resPos, desPos, duration, spriteName, null, orthographicSize, i);
	}

	private IEnumerator collectTroopTween(Vector3 resPos, Vector3 desPos, string spriteName, float orthographicSize, int i)
	{
		// Troop icons travel in 70% of the normal duration and are spaced a quarter of that apart.
		// Each icon is then resized to 78 × 76.
		float duration = getDuration(resPos, desPos) * 0.7f;
		yield return new WaitForSeconds(i * duration * 0.25f);

		FlyIcon flyIcon = collectResTween(resPos, desPos, duration, spriteName, null, orthographicSize, i, false, false);
		flyIcon.sprite.width = 78;
		flyIcon.sprite.height = 76;
	}

    private IEnumerator collectExpPowerTween(Vector3 resPos, Vector3 desPos, string spriteName, float orthographicSize, int i, float waitTime)
    {
        // Uses 20% of the normal duration, and the caller's wait time instead of a delay based on
        // the index.
        float duration = getDuration(resPos, desPos) * 0.2f;
        yield return new WaitForSeconds(waitTime);

        FlyIcon flyIcon = collectResTween(resPos, desPos, duration, spriteName, null, orthographicSize, i, false, false);
        // Alpha is 10 / orthographicSize. With the value of about 14.12 from collectionExpPower,
        // this is about 0.71.
        flyIcon.sprite.alpha = 10 / orthographicSize;
        if (spriteName == "ico_xp")
        {
            flyIcon.sprite.width = 44;
            flyIcon.sprite.height = 35;
            flyIcon.sprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 60));
        }
        else
        {
            flyIcon.sprite.width = 35;
            flyIcon.sprite.height = 34;
        }
        // A linear curve, plus a scale tween whose end equals its start, keeps the icon moving at
        // constant speed without changing size.
        flyIcon.tweenPositionMain.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        TweenScale tweenScale = flyIcon.sprite.GetComponent<TweenScale>();
        tweenScale.to = tweenScale.from;

        // Adds a view-aligned trail that fades from half alpha to zero over 0.5 s. Its start width
        // scales with the sprite width in the same way as the alpha.
        TrailRenderer trail = flyIcon.sprite.gameObject.AddComponent<TrailRenderer>();
        trail.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        trail.receiveShadows = false;
        trail.material = new Material(Shader.Find("Particles/Additive (Soft)"));
        trail.alignment = LineAlignment.View;
        trail.time = 0.5f;
        trail.minVertexDistance = 0.3f;
        trail.startWidth = flyIcon.sprite.width * 10 / orthographicSize;
        trail.endWidth = 1;
        trail.startColor = new Color(1, 1, 1, 0.5f);
        trail.endColor = new Color(1, 1, 1, 0);
    }
    
	private Vector3 getCityBuildingResPos(Slot slot)
	{
		Vector3 resPos = slot.transform.position;
		// Raises z by 3 for slot ids below 100 and by FIELD_BUILDING_POS_OFFSET otherwise, before
		// converting to NGUI space.
		resPos.z += slot.Id < 100 ? 3 : FIELD_BUILDING_POS_OFFSET;
		resPos = Utils.convert3D2NGUIPosition(resPos, MainGame.Instance.city.cityCamera.gameObject.GetComponent<Camera>());
		return resPos;
	}
    
    /// <summary>
    /// Like getCityBuildingResPos but for a map cell. It always adds FIELD_BUILDING_POS_OFFSET and
    /// picks the city or the map camera according to the current scene.
    /// </summary>
    private Vector3 getMapCellResPos(HexCell cell)
    {
        Vector3 resPos = cell.transform.position;
        resPos.z += FIELD_BUILDING_POS_OFFSET;
        if (SceneProxy.Instance.inCity())
        {
            resPos = Utils.convert3D2NGUIPosition(resPos, MainGame.Instance.city.cityCamera.gameObject.GetComponent<Camera>());
        }
        else
        {
            resPos = Utils.convert3D2NGUIPosition(resPos, MainGame.Instance.map.mapCamera.gameObject.GetComponent<Camera>());
        }
        return resPos;
    }
}
