using UnityEngine;

/// <summary>
/// Which match value a throw changes; the index of the delegate Match.CallDelegates raises.
/// </summary>
public enum MatchChangeValueType
{
	TIME = 0,
	ENEMYDAMAGE = 1,
	SPECIAL = 2,
	HEALTH = 3,
	POINTS = 4
}
