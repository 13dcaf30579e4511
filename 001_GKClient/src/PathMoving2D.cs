using UnityEngine;

/// <summary>
/// Walks a flat city figure (a guard, a soldier, a townsman) round the path's nodes for ever at a
/// steady speed, mirroring its sprite to face the way it walks.
/// </summary>
public class PathMoving2D : MonoBehaviour
{
	public Transform moveObject;
	/// <summary>
	/// The nodes; when left empty, the children of path in order.
	/// </summary>
	public Transform[] nodes;
	public Transform path;
	/// <summary>
	/// Units a second.
	/// </summary>
	public float speed = 1f;

	private int nodeIndex;
	private float scaleX = 1;

	public void Init()
	{
		if (moveObject == null)
			moveObject = transform;
		if ((nodes == null || nodes.Length == 0) && path != null)
		{
			nodes = new Transform[path.childCount];
			for (int i = 0; i < nodes.Length; i++)
				nodes[i] = path.GetChild(i);
		}
		scaleX = Mathf.Abs(moveObject.localScale.x);
		nodeIndex = 0;
		if (nodes != null && nodes.Length > 0)
		{
			moveObject.position = nodes[0].position;
			nodeIndex = nodes.Length > 1 ? 1 : 0;
			Face();
		}
	}

	private void Face()
	{
		float dx = nodes[nodeIndex].position.x - moveObject.position.x;
		if (dx == 0)
			return;
		Vector3 scale = moveObject.localScale;
		scale.x = dx > 0 ? scaleX : -scaleX;
		moveObject.localScale = scale;
	}

	void Update()
	{
		if (nodes == null || nodes.Length < 2)
			return;
		float step = speed * Time.deltaTime;
		Vector3 delta = nodes[nodeIndex].position - moveObject.position;
		float distance = delta.magnitude;
		if (distance > step)
		{
			moveObject.position += delta * (step / distance);
			return;
		}
		moveObject.position = nodes[nodeIndex].position;
		nodeIndex = (nodeIndex + 1) % nodes.Length;
		Face();
	}
}
