/*
 * Parents each added template under its own transform and activates it, keeping a list so that
 * ClearContent can destroy every one of them and start empty.
 */
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;

public class MessageContent : MonoBehaviour {
	List<BaseMessageContentTemplate> templates = new List<BaseMessageContentTemplate>();

	public BaseMessageContentTemplate Add(BaseMessageContentTemplate template) {
		template.transform.parent = transform;
		template.transform.Reset();
		template.gameObject.SetActive(true);
		templates.Add(template);
		return template;
	}

	public void ClearContent(){
		foreach(BaseMessageContentTemplate baseTemplate in templates){
			GameObject.Destroy(baseTemplate.gameObject);
		}
		templates.Clear();
	}
}
