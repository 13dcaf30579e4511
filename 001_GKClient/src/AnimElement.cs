/*
 * Shows one of three variants for a type id: 1 shows big and moves it, 2 shows middle and moves
 * it, and any other id shows normal and keeps its position.
 */
using UnityEngine;

public class AnimElement: MonoBehaviour {

	public GameObject normal;
	public GameObject middle;
	public GameObject big;

	
	public void init(int type_id){
		if(type_id==1){
			big.SetActive(true);
			normal.SetActive(false);
			middle.SetActive(false);
			transform.localPosition=new Vector3(1.62f,0f,0.32f);
		}else if(type_id==2){
			big.SetActive(false);
			normal.SetActive(false);
			middle.SetActive(true);
			transform.localPosition=new Vector3(0,0f,0.81f);
		}else{
			big.SetActive(false);
			normal.SetActive(true);
			middle.SetActive(false);
		} 
	}
}
