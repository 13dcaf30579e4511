using UnityEngine;

/// <summary>
/// The city's sky: sprites and meshes tinted with the city's light (sprites normalised so the
/// brightest channel is full), and the weather particles.
/// </summary>
public class SkyLayer : MonoBehaviour
{
	public SpriteRenderer[] sprites;
	public Renderer[] meshes;

	/// <summary>
	/// spriteMax is the brightest channel of color; sprites get color divided by it.
	/// </summary>
	public void setColor(float spriteMax, Color color)
	{
		float max = spriteMax > 0 ? spriteMax : 1;
		foreach (SpriteRenderer sprite in sprites)
			sprite.color = new Color(color.r / max, color.g / max, color.b / max, sprite.color.a);
		foreach (Renderer mesh in meshes)
			mesh.material.color = new Color(color.r, color.g, color.b, mesh.material.color.a);
	}

	public void playParticles()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.gameObject.SetActive(true);
			ps.Play();
		}
	}
}
