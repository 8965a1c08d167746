/*
 * Turns EasyTouch drag gestures into movement of a pattern along one axis and a final side index.
 * KOnEnable subscribes to the drag events, and KOnDisable or OnDestroy unsubscribes. The axes a
 * swipe may use depend on MenusSceneManager's match type and enemy index. During a drag, the
 * position on the chosen axis is raised through onMovePatternOnDragAreaManager, and on drag end
 * onDragEnd receives the swipe mapped to a side number. The offset between the touch and
 * Pattern.basePosition is kept so the pattern follows the finger without jumping to it.
 */
using UnityEngine;

public class DragAreaManager : MonoBehaviour 
{
	/// <summary>
	/// The axis currently accepted; it changes only to swipes that the current mode allows.
	/// </summary>
	EasyTouch.SwipeType _swipeType;
	/// <summary>
	/// The swipe from the previous drag frame, used to detect when the axis changes.
	/// </summary>
	EasyTouch.SwipeType _previousSwipeType;
	/// <summary>
	/// Touch point minus Pattern.basePosition, subtracted from later touches to get the pattern
	/// position.
	/// </summary>
	Vector3 _deltaPosition;
	
	public void KOnEnable()
	{
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;
		_swipeType = EasyTouch.SwipeType.Other;
	}
	
	public void KOnDisable()
	{
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}

	void On_DragStart(Gesture gesture)
	{
		Vector3 touchPos = gesture.GetTouchToWordlPoint(0.0f);
		// Aqui é onde eu defino o delta
		_deltaPosition = touchPos - Pattern.basePosition;
		// Both start equal, so the first drag frame measures the offset again only if mode
		// filtering leaves a different axis.
		_swipeType = _previousSwipeType = gesture.swipe;
	}
	
	// On drag event
	void On_Drag(Gesture gesture)
	{
		// Frames with a None or Other swipe move nothing, but the end of the method still copies
		// _swipeType.
		if(gesture.swipe != EasyTouch.SwipeType.None && gesture.swipe != EasyTouch.SwipeType.Other)
		{
			// ARCADE with enemy 6 or above allows both axes. Enemies 1 to 5 allow horizontal only.
			// ENDURANCE allows vertical only. ARCADE enemy 0 changes no axis.
			if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && MenusSceneManager.enemyIndex >= 6)
			{
				_swipeType = gesture.swipe;
			}
			else if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && 
			        MenusSceneManager.enemyIndex >= 1 && MenusSceneManager.enemyIndex <= 5)
			{
				if(gesture.swipe == EasyTouch.SwipeType.Left || gesture.swipe == EasyTouch.SwipeType.Right) 
				{
					_swipeType = gesture.swipe;
				}
			}
			else if(MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE)
			{
				if(gesture.swipe == EasyTouch.SwipeType.Up || gesture.swipe == EasyTouch.SwipeType.Down) 
				{
					_swipeType = gesture.swipe;
				}
			}
	
			Vector3 movePos;
			Vector3 touchPos = gesture.GetTouchToWordlPoint(0.0f);
			
			if(_previousSwipeType != _swipeType)
			{
				// On an axis change the offset is measured again, so movePos equals
				// Pattern.basePosition for that frame and the pattern does not jump.
				_deltaPosition = touchPos - Pattern.basePosition;
				movePos = touchPos - _deltaPosition;
			}
			else 
			{
				movePos = touchPos - _deltaPosition;
			}
		       
			if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && MenusSceneManager.enemyIndex >= 6)
			{
				if(_swipeType == EasyTouch.SwipeType.Up || _swipeType == EasyTouch.SwipeType.Down)
				{
					if(onMovePatternOnDragAreaManager != null)
					{
                		// -999 fills the component of the axis that is not being dragged.
                		onMovePatternOnDragAreaManager(new Vector2(-999, movePos.y));
					}
				}
				else if(_swipeType == EasyTouch.SwipeType.Right || _swipeType == EasyTouch.SwipeType.Left)
				{
					if(onMovePatternOnDragAreaManager != null)
					{
						onMovePatternOnDragAreaManager(new Vector2(movePos.x, -999));
					}
				}
			}
			else if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE && 
			        MenusSceneManager.enemyIndex >= 1 && MenusSceneManager.enemyIndex <= 5)
			{
				if(_swipeType == EasyTouch.SwipeType.Right || _swipeType == EasyTouch.SwipeType.Left)
				{
					if(onMovePatternOnDragAreaManager != null)
					{
						onMovePatternOnDragAreaManager(new Vector2(movePos.x, -999));
					}
				}
			}
			else
			{
				// Reached by ENDURANCE and by ARCADE enemy 0. Enemy 0 only moves if the drag start
				// already set a vertical swipe.
				if(_swipeType == EasyTouch.SwipeType.Up || _swipeType == EasyTouch.SwipeType.Down)
				{
					if(onMovePatternOnDragAreaManager != null)
					{
						onMovePatternOnDragAreaManager(new Vector2(-999, movePos.y));
					}
				}
			}
		}
		
		// Runs on every drag frame, including those with no usable swipe.
		_previousSwipeType = _swipeType;
	}
	
	void On_DragEnd(Gesture gesture)
	{
		// Swipe direction maps to side: Up 0, Right 1, Down 2, Left 3. Non-ARCADE matches report
		// only vertical ends.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{	
			// Swipes are compared by enum name; a name not listed raises no event.
			if(_swipeType.ToString() == "Up")
			{
				if(onDragEnd != null)
					onDragEnd(this, 0);
			}
			else if(_swipeType.ToString() == "Right")
			{
				if(onDragEnd != null)
					onDragEnd(this, 1);
			}
			else if(_swipeType.ToString() == "Down")
			{
				if(onDragEnd != null)
					onDragEnd(this, 2);
			}
			else if(_swipeType.ToString() == "Left")
			{
				if(onDragEnd != null)
					onDragEnd(this, 3);
			}
		}
		else
		{
			// Left and Right ends raise nothing here.
			if(_swipeType.ToString() == "Up")
			{
				if(onDragEnd != null)
					onDragEnd(this, 0);
			}
			else if(_swipeType.ToString() == "Down")
			{
				if(onDragEnd != null)
					onDragEnd(this, 2);
			}
		}
	}

	/// <summary>
	/// Receives this manager and a side index from 0 to 3.
	/// </summary>
	public event System.Action<DragAreaManager, int> onDragEnd;
	public event System.Action<Vector2> onMovePatternOnDragAreaManager;
}
