/*
 * Base class for UI pieces that build their children from Resources prefabs. Add instantiates a
 * prefab under this transform, resets it and returns its GKUI, and Remove destroys a piece.
 */
using UnityEngine;

public class GKUI : MonoBehaviour {

	protected virtual void Start ()
    {
	}

    public System.Action OnLoad;

    public virtual GKUI Add(string prefabPath)
    {
        GameObject go = Resources.Load<GameObject>(prefabPath);
        go = GameObject.Instantiate(go) as GameObject;
        go.transform.parent = this.transform;
        ExtraMethods.Reset(go.transform);
        return go.GetComponent<GKUI>();
    }

    public virtual void Remove(GKUI gk)
    {
        if(gk!=null)
        {
            Destroy(gk.gameObject);
        }
    }
}
