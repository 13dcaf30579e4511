using UnityEngine;

/// <summary>
/// Greys a texture out (locked, claimed or unavailable) and brings it back, by switching the
/// widget between NGUI's colored shader and its grey variant.
/// </summary>
public class ImageEffect
{
	public const string NORMAL_SHADER = "Unlit/Transparent Colored";
	public const string GRAY_SHADER = "Unlit/Transparent Colored Gray";

	public static void TurnGray(UITexture texture)
	{
		if (texture != null)
		{
			texture.shader = Shader.Find(GRAY_SHADER);
		}
	}

	public static void TurnNormal(UITexture texture)
	{
		if (texture != null)
		{
			texture.shader = Shader.Find(NORMAL_SHADER);
		}
	}
}
