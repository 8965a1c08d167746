/*
 * Base class for match rules. Its virtual hooks do nothing, and CallDelegates maps a
 * MatchChangeValueType index to one of five value-change events.
 */
using UnityEngine;

public class Match : MonoBehaviour
{
	public event System.Action<Match, float> onDealDamage;
	public event System.Action<Match, float> onAddSpecial;
	public event System.Action<Match, float> onAddHealth;
	public event System.Action<Match, float> onAddTime;
	public event System.Action<Match, float> onAddPoints;
	
	public virtual void KInitialize()
	{
	}
	
	public virtual void KUpdate()
	{
	}
	
	public virtual void ProcessPattern(MatchManager.BonusStruct p_bonusStruct, int p_side, int p_size)
	{
	}
	
	public virtual void AsteroidSelected()
	{
	}
	
	public virtual void BlackHoleSelected()
	{
	}
	
	/// <summary>
	/// TIME, ENEMYDAMAGE, SPECIAL and HEALTH each map to their own event; any other index goes to
	/// onAddPoints. An event with no subscribers is skipped.
	/// </summary>
	protected void CallDelegates(int p_delegateIndex, float p_param)
	{
		if(p_delegateIndex == (int)MatchChangeValueType.TIME)
		{
			if(onAddTime != null)
			{
				onAddTime(this, p_param);
			}
		}
		else if(p_delegateIndex == (int)MatchChangeValueType.ENEMYDAMAGE)
		{
			if(onDealDamage != null)
			{
				onDealDamage(this, p_param);
			}
		}
		else if(p_delegateIndex == (int)MatchChangeValueType.SPECIAL)
		{
			if(onAddSpecial != null)
			{
				onAddSpecial(this, p_param);
			}
		}
		else if(p_delegateIndex == (int)MatchChangeValueType.HEALTH)
		{
			if(onAddHealth != null)
			{
				onAddHealth(this, p_param);
			}
		}
		else
		{
			if(onAddPoints != null)
			{
				onAddPoints(this, p_param);
			}
		}
	}
}
