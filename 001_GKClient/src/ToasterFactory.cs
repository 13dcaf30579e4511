/*
 * Creates toast and broadcast views by cloning template objects under this transform. Only one
 * toast exists at a time. Broadcasts are laid out in a grid, at most two at once, and extra ones
 * are queued until a shown broadcast removes itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ToasterFactory : MonoBehaviour {
	public ToasterView View;
	/// <summary>
	/// 广播
	/// </summary>
	public GKBroadcast Broadcast;

	Queue<ToasterView> running = new Queue<ToasterView>();
	Queue<BroadCastVO> broadcast_queue = new Queue<BroadCastVO>();

    public UIGrid grid;
    private int increment = 0;
	 
	private ToasterView CreateToaster() {
		
		// Deletes every running toast before cloning, so a new toast replaces any toast still on
		// screen.
		while(Convert.ToBoolean(running.Count)) {
			running.Dequeue().Delete();
		}
		
		ToasterView clone = Instantiate(View) as ToasterView;
		clone.transform.parent = transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = View.gameObject.transform.localPosition;
		clone.gameObject.SetActive(true);
		
		running.Enqueue(clone);
		return clone;
	}
	
	public void AddToaster(string msg, string icon) {
		ToasterView toaster = CreateToaster();
		toaster.Show(msg, icon);
	}

	private GKBroadcast CreateBroadcast() {
        increment++;
        GKBroadcast clone = Instantiate(Broadcast) as GKBroadcast;
        clone.transform.parent = transform;
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Broadcast.gameObject.transform.localPosition;
        // The running counter gives each clone a unique name, which RemoveBoradcast uses to find
        // it in the grid.
        clone.name = increment.ToString() ;

        clone.OnRemove += RemoveBoradcast;

        clone.gameObject.SetActive(true);
        return clone;
    }
	
	public void AddBroadcast(BroadCastVO vo) {

        // Two or more children in the grid mean the slots are full, so the message waits in the
        // queue.
        if (this.grid.GetChildList().Count > 1)
        {
            broadcast_queue.Enqueue(vo);
        }
        else
        {
            GKBroadcast broadcast = CreateBroadcast();
            broadcast.Show(vo);
            grid.AddChild(broadcast.transform);
        }
	}

    /// <summary>
    /// Called by a broadcast's OnRemove with its name. It unsubscribes, removes and destroys the
    /// broadcast, repositions the grid, then pulls the next queued message into the freed slot.
    /// </summary>
    void RemoveBoradcast(string name)
    {
        Transform child = grid.transform.Find(name);
        if (null != child)
        {
            child.GetComponent<GKBroadcast>().OnRemove -= RemoveBoradcast;
            this.grid.RemoveChild(child);
            Destroy(child.gameObject);
            this.grid.Reposition();
            CheckQueue();
        }

    }

    void CheckQueue()
    {
        if (broadcast_queue.Count > 0)
        {
            BroadCastVO vo = broadcast_queue.Dequeue();
            AddBroadcast(vo);
        }
    }
}
