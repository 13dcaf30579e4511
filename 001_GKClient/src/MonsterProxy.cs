/*
 * Gathers monster helpers behind a proxy that callers reach through the facade by its name:
 * building monster value objects from a type id, loading and instantiating monster prefabs by
 * avatar with a local fallback, fog tower textures, attack-streak timing and bonus values, and
 * name lookups. Most methods keep no state. The only shared state is a map-update notification,
 * created on first use and then reused, plus a public dictionary of object stacks keyed by int.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;
using SELSAVIO.I18N;
using GKClient;


public class MonsterProxy: Proxy
{
	public new const string NAME = "MonsterProxy";

	public const int ATTACK_STREAK_DURATION = 3600;	//	seconds
	public const int AVATAR_DEFAULT = 10;
	/// <summary>
	/// Avatars with their own prefab; getRealAvatar maps any other value to AVATAR_DEFAULT, so 6
	/// becomes 10 and 9 stays 9.
	/// </summary>
	public readonly int[] avatars = new int[]{
		2,3,4,5,
		7,8,9,10, 13
	};

	public Dictionary <int, Stack<GameObject>> monsterDic =new Dictionary <int, Stack<GameObject>> ();

	UpdateMapNotication updateMapNoti;
	
	public MonsterProxy() : base(NAME, null) 
	{
		
	}
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{	

	}

	public static MonsterProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(MonsterProxy.NAME) as MonsterProxy;
		}
	}

	public MonsterVO getMonster(long id, int typeId)
	{
		return new MonsterVO(id, typeId);
	}

	public string getMonsterDesc(MonsterVO monster)
	{
		return monster != null? monster.desc: "None";
	}
		
	public void loadAvatarAnimator(int avatar, UnityEngine.Object obj, GameObject indictor, System.Action<GameObject> callback)
	{
		string textureName = "monster_level_"+avatar;
		Bundles.Instance.LoadAsset(obj,textureName, typeof(GameObject), delegate(UnityEngine.Object receive) {
			if(textureName != "monster_level_"+avatar) {
				return;
			}
			// When the bundle yields nothing, the default avatar's prefab is loaded from local
			// resources instead.
			if(receive == null){
				receive = Resources.Load<GameObject>("Textures/localbundle/monster_level_"+AVATAR_DEFAULT);
			}
			if(callback != null) {
				callback(receive as GameObject);
			}
		}, string.Empty, false);
	}
	
	public Texture2D loadFogTowerTexture(int level = 0)
	{
		Texture2D tex = Resources.Load<Texture2D>("Textures/Building/mapfog/fogtower_"+level);
		if(tex == null){
			tex = Resources.Load<Texture2D>(DefaultTower);
		}
		return tex;
	}

	public string DefaultTower
	{
		get
		{
			return "Textures/Building/mapfog/fogtower";
		}
	}

	public int getHeroAttackStreakLeftTime(int attackTime)
	{
		if(attackTime == 0){
			return 0;
		}

		// A zero attackTime means no streak. Otherwise, with attackTime 1000 and server time 2000,
		// the result is 3600 - 2000 + 1000 = 2600 seconds; past the window it is clamped to 0.
		return Math.Max(ATTACK_STREAK_DURATION-Settings.ServerTime + attackTime, 0);
	}

	public int getHeroAttackStreakValue(int attackStreakLevel)
	{
		if(attackStreakLevel <= 0) {
			return 0;
		}

		int rate = 0;

		try{
			// A level with no matching row uses the table's last row. If anything throws, the
			// warning is logged and the rate reached so far is returned, which is 0 if the lookup
			// itself failed.
			HeroAttackStreakGDS gds = GDSManager.Instance.heroAttackStreakGDS.Find( a => {
				return a.ATTACK_STREAK_LEVEL == attackStreakLevel;
			});

			if(gds == null){
				gds = GDSManager.Instance.heroAttackStreakGDS[GDSManager.Instance.heroAttackStreakGDS.Count - 1];
			}

			rate = gds.ATTACK_BONUS_RATE;

			// The table's base rate is passed through the property modifiers, then floored.
			rate = Mathf.FloorToInt(
				PropertyProxy.Instance.GetProperty(
				PropertyConstants.HERO_ATTACK_STREAK,
				rate));

		}catch{
			Debug.LogWarning("-----No Attack Streak Level: "+attackStreakLevel);
		}

		return rate;
	}

	public void CheckMonsterProgress()
	{
		// The update is sent only while the map object is active.
		if (MainGame.Instance != null && MainGame.Instance.map.gameObject.activeSelf)
		{
			if (this.updateMapNoti == null)
			{
				this.updateMapNoti = new UpdateMapNotication("update_map_monster");
			}
			this.SendNotification(this.updateMapNoti);
		}
	}

	public int getStaminaCost(float baseValue)
	{
		return (int)PropertyProxy.Instance.GetProperty(PropertyConstants.HERO_STAMINA_COST, baseValue);
	}

	public bool isFogTower(int typeID)
	{
		MonsterVO monster = getMonster(0, typeID);
		return monster.isFogTower;
	}

	public void InstantiateMonster(int avatar, Action<Monster> callBack)
	{


		// The callback runs only after the asynchronous load finishes. The Monster component is
		// null if the loaded prefab has none.
		loadAvatarAnimator(avatar, MainGame.Instance, null, (GameObject obj) =>
		{ 
			GameObject o = GameObject.Instantiate(obj)as GameObject;
			Monster m = o.GetComponent<Monster>();
		
			
			if(callBack!= null)
			{
				callBack(m);
			}
		});

		
	}

	public void setMonsterTransform( Transform obj, Transform parent)
	{
		// Zeroing the local transform puts the monster at the parent's origin, unrotated and at
		// unit scale.
		obj.parent = parent;
		obj.localPosition = UnityEngine.Vector3.zero;
		obj.localRotation = UnityEngine.Quaternion.identity;
		obj.localScale = UnityEngine.Vector3.one;
	}

	public int getRealAvatar(int avatar)
	{
		foreach(int a in avatars) {
			if(a == avatar) {
				return avatar;
			}
		}
		return AVATAR_DEFAULT;
	}

	public bool isMapMerchant(int typeID)
	{
		MonsterVO monster = getMonster(0, typeID);
		return monster.isMerchant;
	}
	
	public bool isMapMerchantStation(int typeID)
	{
		MonsterVO monster = getMonster(0, typeID);
		return monster.isMerchantStation;
	}

	public string getMonsterName(MonsterGDS _monstergds)
	{	
		
		return I18n.T("monster.name."+_monstergds.NAME, null);
	}

	public bool isMonsterDeath(int obj_type, int hp)
	{
		// Only monster-type objects count as dead, and only when hp is exactly 0.
		return obj_type == (int)MapTypeConstants.MONSTER && hp == 0;
	}
	
    public string GetMonsterNameByResourceLevel(int type, int kind, int level){
        ResourcesLevelGDS levelGDS = GDSManager.Instance.resourceLevelGDS.Find(r=>{
            // Table IDs sit 3 below the given type, so type 5 matches ID 2. An empty string is
            // returned when no row matches or its MONSTER_ID is not positive.
            return r.ID == type - 3 && r.RESOURCE_TYPE == kind && r.LEVEL == level;
        });

        string result = string.Empty;
        if(levelGDS!=null && levelGDS.MONSTER_ID > 0) {
            MonsterVO monster = getMonster(0, levelGDS.MONSTER_ID);
            result = monster.name;
        }
        return result;
    }
}
