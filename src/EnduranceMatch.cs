/*
 * Turns completed shapes in an ENDURANCE match into time and point changes sent through
 * CallDelegates. Sides 0 and 1 scale time with shape size and add points only from bonus points.
 * Other sides scale points with size and add time only from a time bonus. Asteroids cost 10 time
 * and black holes cost 40.
 */
using UnityEngine;

public class EnduranceMatch : Match 
{
	// ================ GENERAL METHODS ====================
	#region General Methods
	
	// Use this for initialization
	public override void KInitialize() 
	{
		base.KInitialize();
	}

	// Update is called once per frame
	public override void KUpdate() 
	{
		base.KUpdate();
	}

	public override void ProcessPattern(MatchManager.BonusStruct p_bonusStruct, int p_side, int p_size)
	{
		base.ProcessPattern(p_bonusStruct, p_side, p_size);
		// Star and Square Sides
		if(p_side == 0 || p_side == 1)
		{
			CallDelegates((int)MatchChangeValueType.TIME, CalcTime(p_bonusStruct, p_size));
			if(p_bonusStruct.BonusPoints > 0)
			{
				// Size 0 leaves only the bonus term, scaled by 1 + 0.25 * (0 - 3) = 0.25.
				CallDelegates((int)MatchChangeValueType.POINTS, CalcPoints(p_bonusStruct, 0));
			}
		}
		else
		{
			CallDelegates((int)MatchChangeValueType.POINTS, CalcPoints(p_bonusStruct, p_size));
			
			if(p_bonusStruct.BonusTime > 0)
			{
				// Size 0 gives the bonus time alone, so one time bonus gives 2 * 2 = 4.
				CallDelegates((int)MatchChangeValueType.TIME, CalcTime(p_bonusStruct, 0));
			}
		}
	}

	public override void AsteroidSelected()
	{
		base.AsteroidSelected();
		CallDelegates((int)MatchChangeValueType.TIME, (-10.0f));
	}
	
	public override void BlackHoleSelected()
	{
		base.BlackHoleSelected();
		CallDelegates((int)MatchChangeValueType.TIME, (-40.0f));
	}


	#endregion

	// ================ SCORE CALCULATION METHODS ====================
	#region Result Calculation methods

	float CalcTime(MatchManager.BonusStruct p_bonusStruct, float p_size)
	{
		// Size 4 without bonus gives (8 + 0) * 2 = 16; size 3 with one time bonus (6 + 2) * 2 = 16.
		return (((p_size * 2) + (p_bonusStruct.BonusTime * 2)) * 2);
	}

	float CalcPoints(MatchManager.BonusStruct p_bonusStruct, float p_size)
	{
		float sum = ((p_size * GeneralBalancing.EndurancePointsPerStar) + (p_bonusStruct.BonusPoints * GeneralBalancing.EndurancePointsPerBonusPointsStar));
		// Size 3 gives a multiplier of 1 and size 5 gives 1.5.
		return (sum * (1 + 0.25f * (p_size - 3)));
	}

	#endregion
}
