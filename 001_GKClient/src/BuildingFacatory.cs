/*
 * Builds a city building by loading its prefab from Resources and instantiating it. It returns the
 * BaseBuilding on the new root object.
 */
using System;
using UnityEngine;

public class BuildingFacatory
{
    public static BaseBuilding CreateBuilding(int type_id,int level)
    {
        BaseBuilding baseBuilding = null;
        string path = string.Empty;

        path = PrefabManager.Instance.GetBuildingPath(GDSManager.Instance.FindBuildingType(type_id));
        if(type_id==(int)BuildingConstants.WALLS){
			// Walls have one prefab per texture tier. For example, a level whose tier index is 2
			// loads path + "_2".
			path=path+"_"+ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
		}
        GameObject prefabs = Resources.Load<GameObject>(path);
        prefabs = UnityEngine.Object.Instantiate(prefabs);
        baseBuilding = prefabs.GetComponent<BaseBuilding>();

        return baseBuilding;
    }
}
