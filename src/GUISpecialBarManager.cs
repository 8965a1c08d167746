/*
 * Moves the special bar between its empty and full marks to show a 0–1 fraction, and lights the
 * weapon button when the bar is full. Each ChangeFraction call starts a new tween from the bar's
 * current position.
 */
using UnityEngine;

public class GUISpecialBarManager : MonoBehaviour 
{
	public GameObject		specialBar;
	public Transform		specialBarFull;
	public Transform		specialBarEmpty;
	public float			tweenDuration;
	public UISprite			weaponBackground;
	
	private float _lerpParameter;
	private KTweenNodule	_lerpTween;
	
	public void ChangeFraction(float p_param)
	{
		_lerpParameter = p_param;
		
		// Only an exact value of 1 switches the button to the lit sprite; for example, 0.99 keeps
		// the normal sprite.
		if(_lerpParameter == 1)
		{
			weaponBackground.spriteName = "character-UI-weaponbuttonOn";
		}
		else
		{
			weaponBackground.spriteName = "character-UI-weaponbutton";
		}
		
		// A fraction of 0.5 aims at the midpoint between the empty and full marks.
		Vector3 v = Vector3.Lerp( specialBarEmpty.position, specialBarFull.position, _lerpParameter);
		
		KTweenNodule tween = null;
		_lerpTween = tween = KTween.Vector3To(	specialBar.transform.position,
										v,
										tweenDuration,
										KTweenEase.LINEAR,
										delegate(Vector3 p_vec) 
										{
											// Stops this tween, not a newer one, if the bar was
											// destroyed, so it does not write to a missing object.
											if(specialBar == null)
											{
												tween.Stop();
												_lerpTween = null;
												return;
											}
											specialBar.transform.position = p_vec;
										}
										);
	}
}
