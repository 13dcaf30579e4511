/*
 * Pairs a level-up kind, player or dragon, with an untyped payload object.
 */
using UnityEngine;

public class LevelupData
{
	public enum LEVELUP_TYPE{
		Player,
		Dragon
	}

	public LEVELUP_TYPE type;

	public object obj;

	public LevelupData(LEVELUP_TYPE type, object obj){
		this.type = type;
		this.obj = obj;
	}
}
