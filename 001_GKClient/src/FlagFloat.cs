using UnityEngine;

/// <summary>
/// Makes a flag mesh wave: each vertex swings along z by a sine wave running along x, growing
/// with its distance from the pole (the mesh's smallest x). isStop pauses it where it is, as
/// windows with the flag hide; notRun keeps it still until its view starts it.
/// </summary>
public class FlagFloat : MonoBehaviour
{
	public bool isStop;
	public bool notRun;
	public float amplitude = 0.1f;
	public float waveLength = 1f;
	public float speed = 4f;

	private Mesh mesh;
	private Vector3[] original;
	private Vector3[] moved;
	private float pole;
	private float length = 1;

	void Start()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			return;
		mesh = filter.mesh;
		original = mesh.vertices;
		moved = new Vector3[original.Length];
		if (original.Length == 0)
			return;
		float min = original[0].x, max = original[0].x;
		foreach (Vector3 v in original)
		{
			min = Mathf.Min(min, v.x);
			max = Mathf.Max(max, v.x);
		}
		pole = min;
		length = max > min ? max - min : 1;
	}

	void Update()
	{
		if (isStop || notRun || mesh == null || original.Length == 0)
			return;
		float t = Time.time * speed;
		for (int i = 0; i < original.Length; i++)
		{
			Vector3 v = original[i];
			float along = (v.x - pole) / length;
			v.z += amplitude * along * Mathf.Sin(t - (v.x - pole) / waveLength);
			moved[i] = v;
		}
		mesh.vertices = moved;
	}
}
