/*
 * Holds CollectionFlag references that are set in the inspector, one for each flag kind: wood,
 * food, stone, ore, troop, trap, hospital, castle fire, help, free, equip and peddler. It has no
 * behaviour of its own.
 */
using UnityEngine;

public class CityFlag : MonoBehaviour
{
	public CollectionFlag woodPrefab;

	public CollectionFlag foodPrefab;

	public CollectionFlag stonePrefab;

	public CollectionFlag oreFlag;

	public CollectionFlag troopFlag;

	public CollectionFlag trapFlag;
	
	public CollectionFlag hospitalFlag;
	
	public CollectionFlag castleFireFlag;
	
	public CollectionFlag helpFlag;

	public CollectionFlag freeFlag;

	public CollectionFlag equipFlag;
    
    public CollectionFlag peddlerFlag;
}
