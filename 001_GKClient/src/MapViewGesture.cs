using UnityEngine;

/// <summary>
/// Turns presses on the world map (not on the UI) into HexLayer calls, once a frame from
/// HexLayer.Update: a drag moves the map (OnMoveBegin, Move, OnMoveEnd, which lets it glide on),
/// a press released without moving taps the cell under it (Hit), two fingers zoom it as they come
/// closer or go apart (Scale).
/// </summary>
public class MapViewGesture
{
	/// <summary>
	/// Screen pixels a press may wander and still count as a tap.
	/// </summary>
	const float TAP_DISTANCE = 10f;

	private readonly HexLayer layer;
	private bool isEnabled = true;
	private bool pressed;
	private bool moved;
	private Vector2 startPos;
	private Vector2 lastPos;
	private float pinchDistance;

	public MapViewGesture(HexLayer layer)
	{
		this.layer = layer;
	}

	/// <summary>
	/// Turning it off ends a drag in progress.
	/// </summary>
	public bool IsEnabled
	{
		get { return isEnabled; }
		set
		{
			if (!value && pressed && moved)
				layer.OnMoveEnd();
			if (!value)
				pressed = false;
			isEnabled = value;
		}
	}

	public void Update()
	{
		if (!isEnabled)
			return;
		if (Input.touchCount >= 2)
		{
			// A pinch: the press its first finger began is neither a tap nor a drag.
			if (pressed && moved)
				layer.OnMoveEnd();
			pressed = false;
			float distance = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
			if (pinchDistance > 0 && distance > 0)
				layer.Scale(pinchDistance / distance);
			pinchDistance = distance;
			return;
		}
		pinchDistance = 0;
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			if (UICamera.Raycast(Input.mousePosition))
				return;
			pressed = true;
			moved = false;
			startPos = lastPos = pos;
			return;
		}
		if (!pressed)
			return;
		if (Input.GetMouseButtonUp(0))
		{
			pressed = false;
			if (moved)
				layer.OnMoveEnd();
			else
				layer.Hit(pos);
			return;
		}
		if (pos == lastPos)
			return;
		if (!moved)
		{
			if ((pos - startPos).magnitude < TAP_DISTANCE)
				return;
			moved = true;
			layer.OnMoveBegin();
		}
		layer.Move(pos, lastPos);
		lastPos = pos;
	}
}
