/*
 * Animates water by scrolling two bump-map texture offsets on this object's material every frame,
 * but only between play() and stop(). The script starts stopped.
 */
using UnityEngine;

public class WaterScript : MonoBehaviour {

	public Vector2 scrollSpeed1;
	public Vector2 scrollSpeed2;
	public Vector2 displacementSpeed;
	public bool deepWater;
	public bool displacement;
	public float deepColorIntensity = 0.5f;

	private Material material;
	private Vector2 offset1;
	private Vector2 offset2;

    private bool isPlay;


	void Start () {

		// Reading Renderer.material gives this renderer its own material instance, so the offsets
		// move only this object.
		material = GetComponent<Renderer>().material;
		// maximumLOD is set on the shader, which every material using it shares.
		material.shader.maximumLOD = 300;

	}

    public void play()
    {
        isPlay = true;
    }

    public void stop()
    {
        isPlay = false;
    }

	void Update ()
	{
        if (!isPlay)
        {
            return;
        }

		offset1 += Time.deltaTime * scrollSpeed1;
		offset2 += Time.deltaTime * scrollSpeed2;

		// Each component is pulled back by one once it passes ±1, so 1.02 becomes 0.02 and -1.05
		// becomes -0.05. This keeps the offsets small however long the water plays.
		if (Mathf.Abs(offset1.x) > 1)
			offset1.x += (offset1.x > 0) ? -1:1;

		if (Mathf.Abs(offset1.y) > 1)
			offset1.y += (offset1.y > 0) ? -1:1;

		if (Mathf.Abs(offset2.x) > 1)
			offset2.x += (offset2.x > 0) ? -1:1;

		if (Mathf.Abs(offset2.y) > 1)
			offset2.y += (offset2.y > 0) ? -1:1;

		material.SetTextureOffset("_BumpMap1", offset1);
		material.SetTextureOffset("_BumpMap2", offset2);

	}
}
