using SELSAVIO;
using SELSAVIO.AssetBundles;
using UnityEngine;

/// <summary>
/// Has no behavior of its own.
/// </summary>
public class TroopDetail : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
