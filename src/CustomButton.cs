/*
 * Relays click and drop messages to subscribers, passing the GameObject's name on click so one
 * handler can tell buttons apart.
 */
using UnityEngine;

public class CustomButton : MonoBehaviour
{		
	public event System.Action<string> onClick;
	
	public event System.Action onDrop;
	
	void OnClick ()
	{
		if(onClick != null){
			onClick(gameObject.name);
		}
	}
	
	void OnDrop(){
		if(onDrop != null){
			onDrop();
		}
	}
}
