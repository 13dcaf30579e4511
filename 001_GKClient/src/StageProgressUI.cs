/*
 * Builds stage marks along a bar and animates its fill up to the player's points. InitProgress
 * first makes the child count under m_body equal the segment count, cloning stageTag or destroying
 * extras. It then places each tag Marks[i]*Height from the template's x and labels it with its
 * segment value. Finally it tweens mFG width from 0 to progress*Height over one second. Segments
 * must not be empty, since its last entry is read first.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;

public class StageProgressUI : MonoBehaviour {
	/// <summary>
	/// 进度条的标签，根据标签生成进度条
	/// </summary>
	public GameObject stageTag;
	public UISprite mFG;
	public GameObject m_body;
	public int Height;

	public enum GMovement{
		//水平移动
		Horizontal = 0,
		//垂直移动
		Vertical = 1,
	};

	public GMovement movement = GMovement.Vertical;

	public void InitProgress(List<int> Segments, int point)
	{
		// Both GMovement values take this branch, and tags are placed along local x in either
		// case.
		if(movement == GMovement.Vertical || movement == GMovement.Horizontal){
			int max = Segments[Segments.Count - 1];
			float[] Marks = ACTIVITY_STAGE.GetSegments(Segments.Count);

			int m_bodyCount = m_body.transform.childCount;
			int SegmentCount = Segments.Count;
			int diff = SegmentCount - m_bodyCount;


			if(diff > 0){
				// New tags are named by their index so the Find calls below can locate them.
				for(int i = m_bodyCount; i < SegmentCount; i++){
					GameObject go = GameObject.Instantiate(stageTag) as GameObject;
					go.transform.parent = m_body.transform;
					go.transform.Reset();
					go.SetActive(true);
					go.name = i.ToString();
				}
			}else if(diff < 0){
				// Tags are removed from the highest index down; the loop below only looks up
				// indices under SegmentCount.
				for(int i = m_bodyCount - 1; i >= SegmentCount; i--){
					Transform extraTag = m_body.transform.Find(i.ToString());
					GameObject.Destroy(extraTag.gameObject);
				}
			}

			for(int i = 0; i < SegmentCount; i++){
				Transform tagNode = m_body.transform.Find(i.ToString());
				GameObject tagObject = tagNode.gameObject;
				// For example, a template x of 10, a mark of 0.5 and Height 400 give x 210.
				int x = System.Convert.ToInt32(stageTag.transform.localPosition.x) + System.Convert.ToInt32(Marks[i] * Height);
				tagObject.transform.localPosition = new Vector3(x, stageTag.transform.localPosition.y, stageTag.transform.localPosition.z);

				UILabel lb = tagObject.GetComponentInChildren<UILabel>();
				if(null != lb){
	            	lb.text = Segments[i].FormatWithComma();
            	}
			}
			float progress = Utils.calculateStage(Segments, System.Convert.ToInt32(point));

			// Zero points hides the fill and skips the tween.
			if(point == 0){
				mFG.gameObject.SetActive(false);
			}else{
				mFG.gameObject.SetActive(true);
				// The width is reset so each call animates from empty.
				mFG.width = 0;
				Go.to(mFG, 1, new GoTweenConfig().intProp("width", System.Convert.ToInt32(progress * Height),false)
					.setIterations(1).setEaseType(GoEaseType.Linear));
			}

		}
	}
}
