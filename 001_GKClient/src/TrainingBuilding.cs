/*
 * Training building that adds an extra animated part, hidden on Awake and toggled by
 * showTrainAnimator and hideTrainAnimator. Color changes applied to the building are pushed down
 * through that part's whole hierarchy.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;
using GKView;

public class TrainingBuilding : BuildingElement {
	public Transform trainAnimator;
	
	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		trainAnimator.gameObject.SetActive(false);
	}

	public override void UpdateColor (Color color)
	{
		base.UpdateColor (color);
		setRendererColor(color, trainAnimator);
	}

	/// <summary>
	/// Recurses depth-first through every descendant. Each node tints its Renderer's material if it
	/// has one, otherwise its UISprite, and nodes with neither are skipped but their children are
	/// still visited.
	/// </summary>
	private void setRendererColor(Color color, Transform trans)
	{
		Renderer renderer = trans.GetComponent<Renderer>();
		if(renderer != null)
		{
			renderer.material.color = color;
		}
		else
		{
			UISprite sprite = trans.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.color = color;
			}
		}
		int count = trans.childCount;
		for (int i = 0; i < count; ++i)
		{
			setRendererColor(color, trans.GetChild(i));
		}
	}

	public void showTrainAnimator(){
		trainAnimator.gameObject.SetActive(true);
	}

	public void hideTrainAnimator(){
		trainAnimator.gameObject.SetActive(false);
	}
}
