using UnityEngine;

/// <summary>
/// Moves moveObject through the path's nodes, in order, at a steady speed, turning it to face
/// where it goes. City walkers loop for ever (Init); the city dragon flies one lap when Play is
/// called and stops on the last node. On each node reached it sends PathMovingChanged upwards,
/// so the owner can time its animations to the next leg (getNodeIndex, isLastNote,
/// toTargetTime, isAnticlockwise, getRotateAngle).
/// </summary>
public class PathMoving3D : MonoBehaviour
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
	public bool loop;

	private int nodeIndex = 1;
	private bool playing;

	/// <summary>
	/// A walker: path, start position, then moving.
	/// </summary>
	public void Init()
	{
		loop = true;
		InitPath();
		InitMoveObject();
		Play();
	}

	public void InitPath()
	{
		if ((nodes == null || nodes.Length == 0) && path != null)
		{
			nodes = new Transform[path.childCount];
			for (int i = 0; i < nodes.Length; i++)
				nodes[i] = path.GetChild(i);
		}
	}

	/// <summary>
	/// Puts moveObject on the first node, heading for the second.
	/// </summary>
	public void InitMoveObject()
	{
		playing = false;
		nodeIndex = 1;
		if (nodes != null && nodes.Length > 0)
			moveObject.position = nodes[0].position;
	}

	public void Play()
	{
		playing = nodes != null && nodes.Length > 1;
		if (playing)
			Face(nodes[nodeIndex].position - moveObject.position);
	}

	public bool isPlaying()
	{
		return playing;
	}

	/// <summary>
	/// The node moveObject is heading for.
	/// </summary>
	public int getNodeIndex()
	{
		return nodeIndex;
	}

	/// <summary>
	/// True on the last leg of the path.
	/// </summary>
	public bool isLastNote()
	{
		return nodes != null && nodeIndex == nodes.Length - 1;
	}

	/// <summary>
	/// Seconds until the node moveObject is heading for.
	/// </summary>
	public float toTargetTime()
	{
		if (nodes == null || nodes.Length == 0 || speed <= 0)
			return 0;
		return (nodes[nodeIndex].position - moveObject.position).magnitude / speed;
	}

	/// <summary>
	/// Whether the turn at the node just reached, from the leg before to the next, goes
	/// anticlockwise seen from above.
	/// </summary>
	public bool isAnticlockwise()
	{
		return TurnAngle() > 0;
	}

	/// <summary>
	/// The size of that turn in degrees (0..180).
	/// </summary>
	public float getRotateAngle()
	{
		return Mathf.Abs(TurnAngle());
	}

	/// <summary>
	/// Tints moveObject's materials, as the city's light changes.
	/// </summary>
	public void updateColor(Color color)
	{
		foreach (Renderer r in moveObject.GetComponentsInChildren<Renderer>())
			r.material.color = new Color(color.r, color.g, color.b, r.material.color.a);
	}

	private float TurnAngle()
	{
		if (nodes == null || nodes.Length < 3)
			return 0;
		int n = nodes.Length;
		int cur = (nodeIndex - 1 + n) % n;
		Vector3 before = nodes[cur].position - nodes[(cur - 1 + n) % n].position;
		Vector3 after = nodes[nodeIndex].position - nodes[cur].position;
		float angle = Heading(before) - Heading(after);
		while (angle > 180) angle -= 360;
		while (angle < -180) angle += 360;
		return angle;
	}

	/// <summary>
	/// Compass angle of a direction on the ground plane, in degrees.
	/// </summary>
	private static float Heading(Vector3 dir)
	{
		return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
	}

	private void Face(Vector3 dir)
	{
		if (dir.x != 0 || dir.z != 0)
			moveObject.rotation = Quaternion.Euler(0, Heading(dir), 0);
	}

	void Update()
	{
		if (!playing)
			return;
		float step = speed * Time.deltaTime;
		Vector3 target = nodes[nodeIndex].position;
		Vector3 delta = target - moveObject.position;
		float distance = delta.magnitude;
		if (distance > step)
		{
			moveObject.position += delta * (step / distance);
			return;
		}
		moveObject.position = target;
		if (nodeIndex == nodes.Length - 1)
		{
			// A lap ends on the last node: a loop heads back to the first node, a single lap
			// stops there, ready to head for node 1 next time.
			nodeIndex = loop ? 0 : 1;
			playing = loop;
		}
		else
		{
			nodeIndex++;
		}
		if (playing)
			Face(nodes[nodeIndex].position - moveObject.position);
		SendMessageUpwards("PathMovingChanged", SendMessageOptions.DontRequireReceiver);
	}
}
