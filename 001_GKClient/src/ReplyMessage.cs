using UnityEngine;

/// <summary>
/// An empty MonoBehaviour; it has no behaviour of its own.
/// </summary>
public class ReplyMessage : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
