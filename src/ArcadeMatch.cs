/*
 * Turns a completed shape in an ARCADE match into value changes sent through CallDelegates, one
 * call per change type. Every shape awards points. The side the shape was played on decides which
 * value scales with shape size: time for side 0, enemy damage for side 1, special for side 2 and
 * health for side 3. The other values are sent only when their bonus count is positive. Selecting
 * an asteroid subtracts asteroidDamage from health, and selecting a black hole subtracts
 * blackholeDamage from special.
 */
using UnityEngine;

public class ArcadeMatch : Match
{
	/// <summary>
	/// Set as a positive amount; AsteroidSelected sends its negation as a health change.
	/// </summary>
	public float asteroidDamage;
	public float blackholeDamage;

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

		// Points use the shape size and the bonus point count on every side.
		CallDelegates((int)MatchChangeValueType.POINTS, CalcPoints(p_size, p_bonusStruct.BonusPoints));

		// Star Side
		if(p_side == 0)
		{
			// CalcTime ignores the size, so this is 1 without a time bonus and 2 with any time
			// bonus.
			CallDelegates((int)MatchChangeValueType.TIME, CalcTime(p_size, p_bonusStruct.BonusTime));


			if(p_bonusStruct.BonusDamage > 0)
			{
				CallDelegates((int)MatchChangeValueType.ENEMYDAMAGE, CalcDamage(0, p_bonusStruct.BonusDamage));
			}

			// Shapes of five or more always send a special change, and CalcSpecial's five-or-more
			// branch returns a negative amount (-1, or -2 with a special bonus). Smaller shapes
			// send a change only when a special bonus is present.
			if(p_bonusStruct.BonusSpecial > 0 || p_size >= 5)
			{
				if(p_size >= 5)
				{
					CallDelegates((int) MatchChangeValueType.SPECIAL, CalcSpecial(p_side, 0, p_bonusStruct.BonusSpecial, true));
				}
				else if(p_bonusStruct.BonusSpecial > 0)
				{
					CallDelegates((int) MatchChangeValueType.SPECIAL, CalcSpecial(p_side, 0, p_bonusStruct.BonusSpecial, false));
				}
			}

			if(p_bonusStruct.BonusHealth > 0)
			{
				CallDelegates((int)MatchChangeValueType.HEALTH, CalcHealth(p_side, 0, p_bonusStruct.BonusHealth));
			}
		}
		// Square Side
		else if(p_side == 1)
		{
			if(p_bonusStruct.BonusTime > 0)
			{
				CallDelegates((int)MatchChangeValueType.TIME, CalcTime(0, p_bonusStruct.BonusTime));
			}

			// Side 1 always damages the enemy. For example, size 5 with no bonus gives (1 + 2 *
			// 0.25) * 1 = 1.5.
			CallDelegates((int)MatchChangeValueType.ENEMYDAMAGE, CalcDamage(p_size, p_bonusStruct.BonusDamage));


			if(p_bonusStruct.BonusSpecial > 0 || p_size >= 5)
			{
				if(p_size >= 5)
				{
					CallDelegates((int) MatchChangeValueType.SPECIAL, CalcSpecial(p_side, 0, p_bonusStruct.BonusSpecial, true));
				}
				else if(p_bonusStruct.BonusSpecial > 0)
				{
					CallDelegates((int) MatchChangeValueType.SPECIAL, CalcSpecial(p_side, 0, p_bonusStruct.BonusSpecial, false));
				}
			}

			if(p_bonusStruct.BonusHealth > 0)
			{
				CallDelegates((int)MatchChangeValueType.HEALTH, CalcHealth(p_side, 0, p_bonusStruct.BonusHealth));
			}
		}
		// Triangle Side
		else if(p_side == 2)
		{
			if(p_bonusStruct.BonusTime > 0)
			{
				CallDelegates((int)MatchChangeValueType.TIME, CalcTime(0, p_bonusStruct.BonusTime));
			}

			if(p_bonusStruct.BonusDamage > 0)
			{
				CallDelegates((int)MatchChangeValueType.ENEMYDAMAGE, CalcDamage(0, p_bonusStruct.BonusDamage));
			}
			// Side 2 passes false even for large shapes, so here special never goes down;
			// CalcSpecial returns 1, or 2 with a bonus, whatever the size.
			CallDelegates((int)MatchChangeValueType.SPECIAL, CalcSpecial(p_side, p_size, p_bonusStruct.BonusSpecial, false));

			if(p_bonusStruct.BonusHealth > 0)
			{
				CallDelegates((int)MatchChangeValueType.HEALTH, CalcHealth(p_side, 0, p_bonusStruct.BonusHealth));
			}
		}
		// Circle Side
		else
		{
			if(p_bonusStruct.BonusTime > 0)
			{
				CallDelegates((int)MatchChangeValueType.TIME, CalcTime(0, p_bonusStruct.BonusTime));
			}

			if(p_bonusStruct.BonusDamage > 0)
			{
				CallDelegates((int)MatchChangeValueType.ENEMYDAMAGE, CalcDamage(0, p_bonusStruct.BonusDamage));
			}

			if(p_bonusStruct.BonusSpecial > 0 || p_size >= 5)
			{
				if(p_size >= 5)
				{
					CallDelegates((int) MatchChangeValueType.SPECIAL, CalcSpecial(p_side, 0, p_bonusStruct.BonusSpecial, true));
				}
				else if(p_bonusStruct.BonusSpecial > 0)
				{
					CallDelegates((int) MatchChangeValueType.SPECIAL, CalcSpecial(p_side, 0, p_bonusStruct.BonusSpecial, false));
				}
			}

			// Side 3 always heals. For example, size 4 with no bonus gives 1 + 1 * 0.25 = 1.25.
			CallDelegates((int)MatchChangeValueType.HEALTH, CalcHealth(p_side, p_size, p_bonusStruct.BonusHealth));
		}
	}

	public override void AsteroidSelected()
	{
		base.AsteroidSelected();
		CallDelegates((int)MatchChangeValueType.HEALTH, (asteroidDamage * -1.0f));
	}

	public override void BlackHoleSelected()
	{
		base.BlackHoleSelected();
		CallDelegates((int)MatchChangeValueType.SPECIAL, (blackholeDamage * -1.0f));
	}
	
	#endregion
	
	// ================ SCORE CALCULATION METHODS ====================
	#region Result Calculation methods


	float CalcTime(int p_size, int p_bonusSize)
	{
		if(p_bonusSize > 0)
		{
			return 2.0f;
		}

		return 1.0f;
	}
	
	float CalcDamage(int p_size, int p_bonusSize)
	{
		// Size 3 gives a base of 1, and each extra step adds 0.25; the result is then multiplied
		// by bonus + 1. The other sides pass size 0, so the base is 0.25 and one damage bonus
		// gives 0.5.
		float sum = (1.0f + (p_size - 3) * 0.25f);
		return (sum * (p_bonusSize + 1.0f));
	}
	
	float CalcSpecial(int p_side, int p_size, int p_bonusSize, bool p_isFiveOrMore)
	{
		// Outside the five-or-more case, side 2 yields 1 or 2, while the other sides yield 1 only
		// with a bonus and 0 otherwise.
		if(!p_isFiveOrMore)
		{
			if(p_side == 2)
			{
				if(p_bonusSize > 0)
					return 2.0f;
				else return 1.0f;
			}
			else
			{
				if(p_bonusSize > 0)
				{
					return 1.0f;
				}
				else return 0.0f;
			}
		}
		else
		{
			if(p_bonusSize > 0)
			{
				return -2.0f;
			}

			return -1.0f;
		}
	}
	
	float CalcHealth(int p_side, int p_size, int p_bonusSize)
	{
		// On side 3 a bonus doubles both the base and the size step, so size 5 gives 2 + 2 * 0.25
		// * 2 = 3. Other sides pass size 0, so a bonus heals 1 - 0.75 = 0.25.
		if(p_side == 3)
		{
			if(p_bonusSize > 0)
				return 2.0f + (p_size - 3.0f) * 0.25f * 2;
			else return 1.0f + (p_size - 3.0f) * 0.25f;
		}
		else
		{
			if(p_bonusSize > 0)
				return 1.0f + (p_size - 3.0f) * 0.25f;
			else return 0.0f;
		}
	}
	
	float CalcPoints(int p_size, int p_bonusSize)
	{
		// Size 4 with no bonus gives 4 * ArcadePointsPerStar * 1.25; size 3 applies no multiplier.
		float sum = ((p_size * GeneralBalancing.ArcadePointsPerStar) + (p_bonusSize * GeneralBalancing.ArcadePointsPerBonusPointsStar));
		return (sum * (1 + 0.25f * (p_size - 3)));
	}

	#endregion
}
