using System;
using System.Collections;
using UnityEngine;
using GKClient;

/// <summary>
/// A march on the world map: the route from start through the corner to the end, drawn by line,
/// and the troop moving along it with the march's progress in server time (currentPos). When an
/// attack lands, ShowAttack plays the fight at the target before the line is removed.
/// </summary>
public class MarchLine : MonoBehaviour
{
	public LineRenderer line;
	public Transform troop;
	/// <summary>
	/// Shown on the troop while it carries loot home.
	/// </summary>
	public GameObject lootObj;
	public GameObject attackEffect;
	/// <summary>
	/// Seconds the fight at the target lasts.
	/// </summary>
	public float attackTime = 2f;

	private MarchLineVO _marchline;
	private MapLayout layout;
	private Vector3[] points = new Vector3[0];
	private int lastServerTime;
	private float lastTickTime;

	public MarchLineVO marchline
	{
		get { return _marchline; }
		set
		{
			_marchline = value;
			if (layout != null)
				UpdatePath();
		}
	}

	/// <summary>
	/// Where the troop is now, in map space.
	/// </summary>
	public Vector3 currentPos { get; private set; }

	public void Create(MarchLineVO vo, MapLayout layout)
	{
		this.layout = layout;
		marchline = vo;
		if (attackEffect != null)
			attackEffect.SetActive(false);
		setWalkingAnimation(false);
		UpdatePosition();
	}

	private void UpdatePath()
	{
		points = new Vector3[] {
			layout.MapCoordToWorldPosition(_marchline.startWorldX, _marchline.startWorldY),
			layout.MapCoordToWorldPosition(_marchline.cornerWorldX, _marchline.cornerWorldY),
			layout.MapCoordToWorldPosition(_marchline.endWorldX, _marchline.endWorldY)
		};
		if (line != null)
		{
			line.positionCount = points.Length;
			for (int i = 0; i < points.Length; i++)
				line.SetPosition(i, points[i]);
		}
	}

	/// <summary>
	/// withLoot shows the loot on a troop coming home from a city or camp.
	/// </summary>
	public void setWalkingAnimation(bool withLoot)
	{
		if (troop != null)
			troop.gameObject.SetActive(true);
		if (lootObj != null)
			lootObj.SetActive(withLoot);
	}

	/// <summary>
	/// Plays the fight at the target, then calls done. isCity marks a city or camp target.
	/// </summary>
	public void ShowAttack(Action done, bool isCity)
	{
		StartCoroutine(Attack(done));
	}

	private IEnumerator Attack(Action done)
	{
		if (points.Length > 0)
			currentPos = points[points.Length - 1];
		if (troop != null)
			troop.localPosition = currentPos;
		if (line != null)
			line.gameObject.SetActive(false);
		if (attackEffect != null)
		{
			attackEffect.transform.localPosition = currentPos;
			attackEffect.SetActive(true);
		}
		yield return new WaitForSeconds(attackTime);
		if (attackEffect != null)
			attackEffect.SetActive(false);
		if (done != null)
			done();
	}

	void Update()
	{
		if (_marchline != null)
			UpdatePosition();
	}

	/// <summary>
	/// Places the troop by the share of the march's time gone, along the route's length. Server
	/// time counts whole seconds, so the time since its last tick is added.
	/// </summary>
	private void UpdatePosition()
	{
		if (points.Length == 0)
			return;
		if (Settings.ServerTime != lastServerTime)
		{
			lastServerTime = Settings.ServerTime;
			lastTickTime = Time.time;
		}
		float now = lastServerTime + Mathf.Min(Time.time - lastTickTime, 1f);
		float t = _marchline.duration > 0 ? Mathf.Clamp01((now - _marchline.start_time) / _marchline.duration) : 1f;

		float total = 0;
		for (int i = 1; i < points.Length; i++)
			total += (points[i] - points[i - 1]).magnitude;
		float left = t * total;
		Vector3 pos = points[0];
		Vector3 dir = Vector3.zero;
		for (int i = 1; i < points.Length; i++)
		{
			Vector3 leg = points[i] - points[i - 1];
			float length = leg.magnitude;
			dir = leg;
			if (left <= length || i == points.Length - 1)
			{
				pos = points[i - 1] + (length > 0 ? leg * (Mathf.Min(left, length) / length) : Vector3.zero);
				break;
			}
			left -= length;
		}
		currentPos = pos;
		if (troop != null)
		{
			troop.localPosition = pos;
			if (dir.x != 0 || dir.z != 0)
				troop.localRotation = Quaternion.Euler(0, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0);
		}
	}
}
