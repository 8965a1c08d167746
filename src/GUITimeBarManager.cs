/*
 * Places and colours the time bar from a 0–1 fraction, using the arcade or the endurance sprite
 * and end marks chosen in KInitialize. KInitialize must run before ChangeFraction.
 */
using UnityEngine;


public class GUITimeBarManager : MonoBehaviour 
{
	public UISprite 	arcadeTimeBar;
	public Transform 	arcadeBegin;
	public Transform 	arcadeEnd;
	
	public UISprite 	enduranceTimeBar;
	public Transform 	enduranceBegin;
	public Transform 	enduranceEnd;
	
	
	public Transform	transformBegin;
	public Transform 	transformEnd;
	public UISprite 	timeBar;
	public Color		startColor;
	public Color		midColor;
	public Color		endColor;
	
	public event System.Action<GUITimeBarManager> onTimeBarEmpty;
	
	public void KInitialize()
	{
		// Every match type other than ARCADE uses the endurance bar and marks.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{
			timeBar = arcadeTimeBar;
			transformBegin = arcadeBegin;
			transformEnd = arcadeEnd;
		}
		else
		{
			timeBar = enduranceTimeBar;
			transformBegin = enduranceBegin;
			transformEnd = enduranceEnd;
		}
	}
	
	public void ChangeFraction(float p_param)
	{
		timeBar.transform.position = Vector3.Lerp(transformBegin.position, transformEnd.position, p_param);
		// The colour is a two-part gradient. For example, 0.25 is halfway from startColor to
		// midColor, and 0.75 is halfway from midColor to endColor.
		if(p_param <= 0.5f)
		{
			timeBar.color = Color.Lerp(startColor, midColor, p_param*2);
		}
		else
		{
			timeBar.color = Color.Lerp(midColor, endColor, (p_param-0.5f)*2);
		}
	}
}
