/*
 * Filters drag input from the DragAreaManager and passes it on to the game. Moves and drag ends
 * are dropped while the end-game fade is running or while the drag area is inactive. A drag end
 * turns the drag area off, so only one swipe is accepted until other code turns it back on.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public DragAreaManager	dragAreaManager;
	
	public event System.Action<InputManager, int> onDragEnd;	
	
	public event System.Action<Vector2> onMovePatternOnInputManager;
	
	public void KInitialize()
	{
		dragAreaManager.onDragEnd +=
						delegate(DragAreaManager p_dragAreaManager, int p_direction)
						{
							if(GUIEndGameFade.isFading)
							{
								return;
							}
							
							if(dragAreaManager.gameObject.activeSelf == false)
							{
								return;
							}
							
							// The drag area is turned off before the event is raised, so a second
							// drag end that arrives meanwhile is dropped by the activeSelf check.
							dragAreaManager.gameObject.SetActive(false);
							if(onDragEnd != null)
							{
								onDragEnd(this, p_direction);
							}
						};
						
		dragAreaManager.onMovePatternOnDragAreaManager += 
						delegate(Vector2 p_vec) 
						{
							if(GUIEndGameFade.isFading)
							{
								return;
							}
							
							if(dragAreaManager.gameObject.activeSelf == false)
							{
								return;
							}
							
							if(onMovePatternOnInputManager != null)
								onMovePatternOnInputManager(p_vec);
						};
	}

	public void KOnEnable()
	{
		dragAreaManager.KOnEnable();
	}
	
	public void KOnDisable()
	{
		dragAreaManager.KOnDisable();
	}
}
