using UnityEngine;

/// <summary>
/// Pulls damage and health for an enemy index from EnemyInfo. Both are plain mutable properties
/// afterwards.
/// </summary>
public class EnemyCharacter : MonoBehaviour
{
	float _damage;
	public float damage
	{
		get{ return _damage; }
		set{ _damage = value; }
	}

	float _health;
	public float health
	{
		get{ return _health; }
		set{ _health = value; }
	}

	public void KInitialize(int p_enemyIndex)
	{
		SetAttributes(p_enemyIndex);
	}

	//Setar o dano e a vida de acordo com o indice do inimigo
	void SetAttributes(int p_enemyIndex)
	{
		// Sets the stats for the given enemy index.
		damage = EnemyInfo.instance.GetEnemyDamage(p_enemyIndex);
		health = EnemyInfo.instance.GetEnemyHP(p_enemyIndex);
		Debug.Log("Dano Inimigo: " + damage + " / Vida Inimiga: " + health);
	}
}
