/*
 * Static JSON conversion through JsonFx: ToObject deserializes with JsonReader, and ToJson
 * serializes with JsonWriter.
 */
using JsonFx.Json;
using UnityEngine;

public class JsonUtil
{
	public JsonUtil ()
	{
	}

	public static void InitJsonConfig ()
	{

	}



	public static T ToObject<T>(string json)
	{
		return JsonReader.Deserialize<T> (json);
	}

	public static string ToJson (object obj)
	{
		return JsonWriter.Serialize (obj);
	}
}
