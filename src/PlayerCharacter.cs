/*
 * Loads the selected character's level and skill-tree points from CharInfo and derives effective
 * damage and health from them. Each skill point adds one fifteenth of the level's base value.
 * KInitialize must run before damageEffective is read, since MatchManager multiplies pattern
 * damage by it.
 */
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
	//Variables
	#region VARIAVEIS
	private float _damageEffective;
	private int _damageSkillTree;
	private int _healthSkillTree;
	private float _healthEffective;
	private int _luckSkillTree;
	/// <summary>
	/// Stored as a float but cast back to int for every per-level lookup.
	/// </summary>
	private float _level;
	//
	#endregion
	
	#region PROPRIEDADES
	public float damageEffective
	{
		get{return _damageEffective;}
		set{_damageEffective = value;}
	}
	
	public int damageSkillTree
	{
		get{return _damageSkillTree;}
		set{_damageSkillTree = value;}
	}
	
	public int healthSkillTree
	{
		get{return _healthSkillTree;}
		set{_healthSkillTree = value;}
	}

	public float healthEffective
	{
		get{return _healthEffective;}
		set{_healthEffective = value;}
	}	
	
	public int luckSkillTree
	{
		get{return _luckSkillTree;}
		set{_luckSkillTree = value;}
	}	
	
	public float level
	{
		get{return _level;}
		set{_level = value;}
	}
	#endregion
	
	#region manipular variaveis
	public void KInitialize()
	{	//Get the skilltrees from database
		damageSkillTree = CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.DAMAGE_SKILL);
		healthSkillTree = CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.HEALTH_SKILL);
		luckSkillTree = CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.LUCK_SKILL);
		
		level = CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL);
		// A base damage of 12 with 5 damage skill points gives 12 + 12 × 5 / 15 = 16. Dividing by
		// 15f keeps the fraction, even if the product is an integer.
		damageEffective = CharInfo.instance.GetDamagePerLevel((int)level) + (CharInfo.instance.GetDamagePerLevel((int)level) * damageSkillTree/15f);
		// A base health of 90 with 3 health skill points gives 90 + 18 = 108.
		healthEffective = CharInfo.instance.GetHPPerLevel((int)level) + (CharInfo.instance.GetHPPerLevel ((int)level) * (float)healthSkillTree/15f);
		Debug.Log ("Vida Efetiva: " + healthEffective + " / Dano Efetivo: " + damageEffective);
	}
	#endregion
}
