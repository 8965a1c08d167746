/*
 * Tracks the sizes of consecutive shapes and derives a score multiplier from them, while also
 * recording the largest size in GameSceneManager.greatestShapeSizeOfTheMatch. The first size sets
 * the multiplier to 1. After that, while no combo is active, each addition looks for a 3-4-5 run
 * (growing) or three equal sizes above 4 (same size). When one is found, the list is trimmed to
 * those three and CREATE_A_COMBO is unlocked if it isn't yet. Each later size either continues the
 * combo and raises the multiplier, capped at 9, or breaks it and clears all state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboManager : MonoBehaviour 
{
	public enum ComboType
	{
		NONE,
		GROWING,
		SAMESIZE
	}
	ComboType _currentCombo;
	
	float _multiplier;
	int _lastSize;
	public List<int> sizesList;
	
	public void KInitialize ()
	{
		_currentCombo = ComboType.NONE;
	}

	public float GetMultiplier()
	{
		return _multiplier;
	}
	
	public void AddSize(int p_param)
	{
		if(p_param > GameSceneManager.greatestShapeSizeOfTheMatch)
		{
			GameSceneManager.greatestShapeSizeOfTheMatch = p_param;
		}

		sizesList.Add(p_param);
		// _lastSize always equals p_param here; the combo checks compare the earlier entries
		// against it.
		_lastSize = sizesList[sizesList.Count - 1];
		
		if(sizesList.Count > 1)
		{
			if(_currentCombo == ComboType.NONE)
			{
				ChangeComboType();
			}
			
			ManageCombo();
		}
		else
		{
			_multiplier = 1.0f;
		}
	}

	public void ClearCombo()
	{
		_lastSize = 0;
		_multiplier = 1.0f;
		_currentCombo = ComboType.NONE;
		sizesList.Clear();
	}

	void ChangeComboType()
	{
	    // Only the last three entries are tested, and trimming keeps just them, so the count
	    // restarts at 3.
	    if(sizesList.Count >= 3 &&
	       (sizesList[sizesList.Count - 3] == 3 && sizesList[sizesList.Count - 2] == 4 && sizesList[sizesList.Count - 1] == 5) ) 
	    {
	        sizesList.RemoveRange (0, sizesList.Count - 3);
	        _currentCombo = ComboType.GROWING;
	    }
	    else if(sizesList.Count >= 3 &&
	            _lastSize > 4 && 
	            sizesList[sizesList.Count - 2] == _lastSize &&
	            sizesList[sizesList.Count - 3] == _lastSize) 
	        {

            sizesList.RemoveRange (0, sizesList.Count - 3);
	        _currentCombo = ComboType.SAMESIZE;
		}

		if(_currentCombo != ComboType.NONE && !AchievementsManager.instance.CheckIfAchievementIsUnlocked(AchievementsManager.AchievementType.CREATE_A_COMBO))
		{
			AchievementsManager.instance.UnlockAchievement(AchievementsManager.AchievementType.CREATE_A_COMBO);
		}
	}

	void ManageCombo() 
	{
	    if(_currentCombo == ComboType.NONE) 
	    {
	        _multiplier = 1.0f;
	    }
	    else if (_currentCombo == ComboType.GROWING)
		{
	        
	        // A growing combo continues only if the new size is exactly one more than the previous
	        // one. The trimmed 3, 4, 5 list gives 1 + 3 * 0.5 = 2.5, and each further step adds
	        // 0.5 until the cap.
	        if(sizesList[sizesList.Count - 2] == (_lastSize - 1))
	        {
	            _multiplier = 1 + (sizesList.Count * 0.5f);
	            
	            if(_multiplier > 9)
	            {
	                _multiplier = 9;
	            }
	        } 
	        else 
	        {
	            // Clearing also empties sizesList, so the size that broke the run is not kept as
	            // the start of a new one.
	            ClearCombo();
	        }
	    }
	    else if  (_currentCombo == ComboType.SAMESIZE)
		{
	        if(sizesList[sizesList.Count - 2] == _lastSize)
	        {
	            // The multiplier equals the number of equal sizes, so 5, 5, 5 gives 3.
	            _multiplier = sizesList.Count;
	            
	            if(_multiplier > 9)
	            {
	                _multiplier = 9;
	            }
	        } 
	        else 
	        {
	            ClearCombo();
	        }
	    }
	}
}
