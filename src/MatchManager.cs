/*
 * Runs one match between the player and an enemy: it holds both health pools, the special gauge,
 * the points and a countdown timer. Patterns come in through ProcessPattern, which tallies star
 * bonuses and forwards them to the active Match. That Match answers through events that
 * SetDelegates routes into the health, special, points and time handlers here. KUpdate advances
 * the timer each frame after a start-up delay. UI listeners receive the results through this
 * class's own events. SetMatchType must run before any pattern is processed, since it picks the
 * Match object and wires its events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MatchManager : MonoBehaviour
{
	#region Datas
	//Structs
	public struct BonusStruct {
		public int None;
		public int BonusDamage;
		public int BonusHealth;
		public int BonusPoints;
		public int BonusSpecial;
		public int BonusTime;
	}
	//Enums
	public enum MatchType {
		ARCADE,
		ENDURANCE
	}
	#endregion

	#region Memebers
	//Public
	public ArcadeMatch arcadeMatch;
	public EnduranceMatch enduranceMatch;
	public ComboManager comboManager;
	public PlayerCharacter playerCharacter;
	public EnemyCharacter enemyCharacter;
	public CustomButton weaponButton;
	public TweenAlpha alphaTween;
	//Private
	private Match _actualMatch;
	private float _enemyMaxHealth;
	private float _enemyCurrentHealth;
	private float _playerMaxHealth;
	private float _playerCurrentHealth;
	private float _specialMaxValue;
	private float _specialCurrentValue;
	private float _points;
	/// <summary>
	/// Multiplies every hit on the enemy; it is 1, 1.5 or 2 depending on the weapon upgrades owned.
	/// </summary>
	private float _playerWeaponUpgradeDamageBonus;
	/// <summary>
	/// Counts the start-up delay and then keeps counting, so the endurance duration it reports
	/// includes that delay.
	/// </summary>
	private float _startUpTimePassed;
	private bool _isStartingUp;
	//Timer
	private float _timerFullTime;
	private float _timePassed;
	private float _timePassedBetweenAdditions;
	private float _enduranceTimerMultiplier;
	private float _enduranceTimeBetweenMultiplierAdditions;
	private float _enduranceMultiplierAddition;
	/// <summary>
	/// Static and recomputed after every enemy health change as 2 minus the enemy's remaining
	/// fraction, so it runs from 1 at full health to 2 at zero.
	/// </summary>
	public static float _enemyHealthMultiplier;
	//
	//ComboMultiplier
	private float _comboMultiplier;
	//
	//Bonus
	public int healthBonus;
	public int timeBonus;
	public int specialBonus;
	public int pointsBonus;
	public int damageBonus;
	#endregion

	#region Delegates
	public event Action<MatchManager, int> onAddTime;
	public event Action<MatchManager, float, bool> onChangeEnemyHealth;
	public event Action<MatchManager, float, bool, bool> onChangePlayerHealth;
	public event Action<MatchManager, float> onChangeSpecial;
	public event Action<MatchManager, float> onChangePoints;
	public event Action<MatchManager> onSpecialWeaponUsed;
	/// <summary>
	/// Arguments are whether the target is the player, a kind (1 bonus or heal, 2 damage, 3 points)
	/// and the amount.
	/// </summary>
	public event Action<MatchManager, bool, int, float> onDamageDealt;
	public event Action<MatchManager, float> onChangeTimeBar;
	public event Action<MatchManager, float> onTimeBarEmpty;
	public event Action<MatchManager, int, int> onInGameMassageCall;
	public event Action<MatchManager, bool> onGameEnd;
	#endregion

	#region Publics
	public void KInitialize()
	{
		GameSceneManager.greatestShapeSizeOfTheMatch = 0;
		SetInitialValues ();
		comboManager.KInitialize ();
		enemyCharacter.KInitialize (MenusSceneManager.enemyIndex);
		playerCharacter.KInitialize ();
		ResetBonusCount ();
		_isStartingUp = true;
		_timePassed = 0;
		_timePassedBetweenAdditions = 0;
		_enduranceTimerMultiplier = 1;
		_playerWeaponUpgradeDamageBonus = 1;
		if (CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_1) > 0) {
			_playerWeaponUpgradeDamageBonus = 1.5f;
		}
		// Checked after the first upgrade, so owning both upgrades leaves the bonus at 2.
		if (CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_2) > 0) {
			_playerWeaponUpgradeDamageBonus = 2;
		}
		if (MenusSceneManager.matchType == MatchType.ARCADE) {
			_timerFullTime = GeneralBalancing.ArcadeFullTime;
		} else {
			_enduranceMultiplierAddition = GeneralBalancing.EnduranceMultiplierAddition;
			_enduranceTimeBetweenMultiplierAdditions = GeneralBalancing.EnduranceTimeBetweenMultiplierAdditions;
			_timerFullTime = GeneralBalancing.EnduranceFullTime;
		}

		// Each call adds another handler to the button.
		weaponButton.onClick += ( (a) => {
			if(GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen)
				return;
			
			// A threshold of 99.5 rather than 100 still lets a gauge that was clamped to 100 fire.
			// Firing empties the gauge before the damage is dealt.
			if(_specialCurrentValue >= 99.5f){
				if(GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen)
					return;
				
				_specialCurrentValue = 0;
				if(onSpecialWeaponUsed != null)
					onSpecialWeaponUsed(this);
				if(onChangeSpecial != null)
					onChangeSpecial(this, _specialCurrentValue/_specialMaxValue);
				// The damage is positive here because the special branch of ChangeEnemyHealth
				// subtracts its argument directly.
				ChangeEnemyHealth(CharInfo.instance.GetWeaponDamagePerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL)), true);
			}
		});
	}
	/// <summary>
	/// Re-broadcasts the special fraction so the gauge UI matches the stored value after
	/// re-enabling.
	/// </summary>
	public void KOnEnable()
	{
		if(onChangeSpecial != null)
			onChangeSpecial(this, _specialCurrentValue/_specialMaxValue);
	}
	public void KOnDisable()
	{
	}
	public void KUpdate()
	{	
		// While a fade or tutorial is showing, time is frozen; only the bar is refreshed.
		if(GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen){
			if(onChangeTimeBar != null)
				onChangeTimeBar(this, _timePassed/_timerFullTime);
			return;
		}
			
		if(_isStartingUp){
			_startUpTimePassed += Time.deltaTime;
			if(_startUpTimePassed >= GeneralBalancing.StartUpTime)
				_isStartingUp = false;
		}else{
			_startUpTimePassed += Time.deltaTime;
			if(MenusSceneManager.matchType == MatchType.ARCADE)
			{
				// Arcade time runs faster as the enemy weakens: at 25% enemy health the multiplier
				// is 1.75, so one real second uses 1.75 seconds of the timer.
				_timePassed += Time.deltaTime * _enemyHealthMultiplier;
			}
			else{
				// The interval counter is itself scaled, so each speed-up arrives sooner than the
				// last; every interval adds _enduranceMultiplierAddition to the rate.
				_timePassedBetweenAdditions += Time.deltaTime * _enduranceTimerMultiplier;
				if(_timePassedBetweenAdditions >= _enduranceTimeBetweenMultiplierAdditions){
					_enduranceTimerMultiplier += _enduranceMultiplierAddition;
					_timePassedBetweenAdditions = 0;
				}
				_timePassed += Time.deltaTime * _enduranceTimerMultiplier;
			}
			// Running out ends an endurance match as a loss; in arcade it restarts the timer and
			// costs the player one enemy hit.
			if(_timePassed >= _timerFullTime){
				if(MenusSceneManager.matchType == MatchType.ENDURANCE){
					GameSceneManager.matchduration = _startUpTimePassed;
					GameSceneManager.score = (int)_points;
					if(onGameEnd != null)
						onGameEnd(this, false);
				}else{
					_timePassed = 0;
					// Only the sign matters: any negative value makes ChangePlayerHealth subtract
					// enemyCharacter.damage.
					ChangePlayerHealth(-3);
				}
			}
			if(onChangeTimeBar != null)
				onChangeTimeBar(this, _timePassed/_timerFullTime);
		}
	}

	/// <summary>
	/// Refills the player's health and restarts the timer. Enemy health, points and special are
	/// left as they are.
	/// </summary>
	public void RestartMatch()
	{	
		_timePassed = 0;
		_playerCurrentHealth = _playerMaxHealth;
		if(onChangePlayerHealth != null)
			onChangePlayerHealth(this, _playerCurrentHealth / _playerMaxHealth, false, false);
		if(onDamageDealt != null)
			onDamageDealt(this, true, 1, _playerMaxHealth);
	}

	public void SetMatchType(MatchType p_type)
	{
		if(p_type == MatchType.ARCADE){
			_actualMatch = arcadeMatch;
		}else{
			_actualMatch = enduranceMatch;
		}
		// Adds handlers to the newly chosen Match, so this has to run before patterns arrive.
		SetDelegates ();
	}

	/// <summary>
	/// Resets _enemyHealthMultiplier to 1, which returns the arcade timer to normal speed.
	/// </summary>
	private void SetInitialValues()
	{
		_enemyMaxHealth = EnemyInfo.instance.GetEnemyHP(MenusSceneManager.enemyIndex);
		_enemyCurrentHealth = _enemyMaxHealth;
		_playerMaxHealth = CharInfo.instance.GetHPPerLevel(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL));
		_playerCurrentHealth = _playerMaxHealth;
		_specialMaxValue = 100;
		_specialCurrentValue = 0;
		_points = 0;
		_timePassed = 0;
		_enemyHealthMultiplier = 1;
	}

	private void ResetBonusCount()
	{
		this.healthBonus = 0;
		this.damageBonus = 0;
		this.timeBonus = 0;
		this.pointsBonus = 0;
		this.specialBonus = 0;
		GameSceneManager.healthBonus = 0;
		GameSceneManager.damageBonus = 0;
		GameSceneManager.timeBonus = 0;
		GameSceneManager.pointsBonus = 0;
		GameSceneManager.specialBonus = 0;
	}
	#endregion

	#region Handle Pattern
	public void ProcessPattern(List<Star> p_starsList, int p_side, int p_size)
	{
		comboManager.AddSize (p_size);
		_comboMultiplier = comboManager.GetMultiplier ();

		if(_comboMultiplier > 1 && onInGameMassageCall != null) //2 - Combo / 4 - X
			onInGameMassageCall (this, 2, 4);

		//Verify bonus
		BonusStruct bonusStruct;
		// Every field is assigned so that the local struct counts as definitely assigned before it
		// is read and passed on.
		bonusStruct.None = 0;
		bonusStruct.BonusDamage = 0;
		bonusStruct.BonusHealth = 0;
		bonusStruct.BonusPoints = 0;
		bonusStruct.BonusSpecial = 0;
		bonusStruct.BonusTime = 0;

		// Any star type other than the first five listed falls through to the time bonus.
		foreach(Star item in p_starsList){
			if(item.starBonusType == Star.StarBonusType.NONE)
				bonusStruct.None++;
			else if(item.starBonusType == Star.StarBonusType.DAMAGE)
				bonusStruct.BonusDamage++;
			else if(item.starBonusType == Star.StarBonusType.HEALTH)
				bonusStruct.BonusHealth++;
			else if(item.starBonusType == Star.StarBonusType.POINTS)
				bonusStruct.BonusPoints++;
			else if(item.starBonusType == Star.StarBonusType.SPECIAL)
				bonusStruct.BonusSpecial++;
			else
				bonusStruct.BonusTime++;
		}

		if(bonusStruct.BonusDamage > 0 && onInGameMassageCall != null) //1 - Bonus / 0 - Dano
			onInGameMassageCall(this, 1, 0);
		if(bonusStruct.BonusHealth > 0 && onInGameMassageCall != null) //1 - Bonus / 1 - Vida
			onInGameMassageCall(this, 1, 1);
		if(bonusStruct.BonusPoints > 0 && onInGameMassageCall != null) //1 - Bonus / 2 - Pontos
			onInGameMassageCall(this, 1, 2);
		if(bonusStruct.BonusSpecial > 0 && onInGameMassageCall != null) //1 - Bonus / 3 - Especial
			onInGameMassageCall(this, 1, 3);
		if(bonusStruct.BonusTime > 0 && onInGameMassageCall != null) //1 - Bonus / 4 - Tempo
			onInGameMassageCall(this, 1, 4);

		// The session-wide totals accumulate across patterns until ResetBonusCount.
		GameSceneManager.healthBonus += bonusStruct.BonusHealth;
		GameSceneManager.damageBonus += bonusStruct.BonusDamage;
		GameSceneManager.timeBonus += bonusStruct.BonusTime;
		GameSceneManager.pointsBonus += bonusStruct.BonusPoints;
		GameSceneManager.specialBonus += bonusStruct.BonusSpecial;

		_actualMatch.ProcessPattern (bonusStruct, p_side, p_size);
	}

	public void AsteroidSelected()
	{
		// Choosing an asteroid or black hole breaks the combo before the Match reacts.
		comboManager.ClearCombo ();
		_actualMatch.AsteroidSelected ();
	}

	public void BlackHoleSelected()
	{
		comboManager.ClearCombo ();
		_actualMatch.BlackHoleSelected ();
	}

	public void ClearCombo()
	{
		comboManager.ClearCombo ();
	}
	
	private void SetDelegates()
	{
		//Set Match Delegates
		_actualMatch.onAddTime += ( (Match p_match, float p_param) => {
			// In arcade, a parameter of 1 gives back half the full time; any other value resets
			// the elapsed time to zero, refilling the bar.
			if(MenusSceneManager.matchType == MatchType.ARCADE)
			{
				if(p_param == 1) //Slower Time
					_timePassed -= _timerFullTime/2;
				else //Clear Time
					_timePassed = 0;
			}
			else
			{
				if(p_param >= 0){
					// Positive endurance values return seconds scaled by the combo: 5 at a combo
					// of 2 gives back 10.
					_timePassed -= p_param * _comboMultiplier;
				}
				else{
					// Negative values are a percentage of the full time and advance the timer: -10
					// with a full time of 60 gives _timePassed -= -6, so 6 seconds are used up.
					_timePassed -= ((p_param/100) * _timerFullTime);
				}
			}

			// Only the lower bound is clamped; overrunning the full time is handled by KUpdate.
			if(_timePassed < 0)
				_timePassed = 0;
		});
		_actualMatch.onDealDamage += ( (Match p_match, float p_param) => {
			// The sign is flipped so that a positive amount from the Match reaches the damage
			// branch (p_param <= 0); a negative amount becomes an enemy heal.
			ChangeEnemyHealth(p_param * (-1f), false);
		});
		_actualMatch.onAddSpecial += ( (Match p_match, float p_param) => {
			ChangeSpecial(p_param);
		});
		_actualMatch.onAddHealth += ( (Match p_match, float p_param) => {
			ChangePlayerHealth(p_param);
		});
		_actualMatch.onAddPoints += ( (Match p_match, float p_param) => {
			// Gains are scaled by the combo; losses are applied as they are.
			if(p_param >= 0)
				_points += p_param * _comboMultiplier;
			else
				_points += p_param;
			
			if(MenusSceneManager.matchType == MatchType.ENDURANCE && onDamageDealt != null)
				onDamageDealt(this, false, 3, p_param >= 0 ? p_param * _comboMultiplier : p_param);
			if(onChangePoints != null)
				onChangePoints(this, _points);
		});
		//
	}

	private void ChangePlayerHealth(float p_param)
	{	
		if(GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen)
			return;
		
		bool isEnemyAttack;
		// Heals scale with level: levels 1–5 give 10 per unit and 6–10 give 15, so level 7 with 2
		// gives 30. Levels 11–30 use 2 × damage-per-level. Any other level heals nothing but still
		// fires the health event.
		if(p_param >= 0){
			isEnemyAttack = false;
			int charlevel = CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL);
			if(charlevel >= 1 && charlevel <= 5){
				_playerCurrentHealth += p_param * 10;
				if(onDamageDealt != null)
					onDamageDealt(this, true, 1, p_param * 10); //1 is Bonus, true is player , false is enemy, p_param is value.
			}
			else if(charlevel >= 6 && charlevel <= 10){
				_playerCurrentHealth += p_param * 15;
				if(onDamageDealt != null)
					onDamageDealt(this, true, 1, p_param * 15); //1 is Bonus, true is player , false is enemy, p_param is value.
			}
			else if(charlevel > 1 && charlevel <= 30){
				_playerCurrentHealth += p_param * 2 * CharInfo.instance.GetDamagePerLevel(charlevel);
				if(onDamageDealt != null)
					onDamageDealt(this, true, 1, p_param * 2 * CharInfo.instance.GetDamagePerLevel(charlevel)); //1 is Bonus, true is player , false is enemy, p_param is value.
			}
		}else{
			// Any negative input costs exactly one enemy hit, whatever its size.
			_playerCurrentHealth -= enemyCharacter.damage;
			isEnemyAttack = true;
			if(onDamageDealt != null)
				onDamageDealt(this, true, 2, enemyCharacter.damage); 
		}
		// Clamping to zero makes the exact equality test below reliable for detecting a loss.
		_playerCurrentHealth = Mathf.Clamp(_playerCurrentHealth, 0, _playerMaxHealth);
		//Game Over
		if(_playerCurrentHealth == 0){
			// The score and the enemy's remaining fraction are stored for the results screen
			// before the loss is announced.
			GameSceneManager.score = (int)_points;
			GameSceneManager.enemyLivePercentual = _enemyCurrentHealth / _enemyMaxHealth;
			if(onChangePlayerHealth != null)
				onChangePlayerHealth(this, _playerCurrentHealth / _playerMaxHealth, true, isEnemyAttack);
			if(onGameEnd != null)
				onGameEnd(this, false);
		}
		else{
			if(onChangePlayerHealth != null)
				onChangePlayerHealth(this, _playerCurrentHealth / _playerMaxHealth, false, isEnemyAttack);
		}
	}

	private void ChangeEnemyHealth(float p_param, bool p_isSpecialAttack)
	{	
		if(GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen)
			return;
		
		if(p_isSpecialAttack){ //Special Attack
			if(CharInfo.instance.GetCharWeaponName(MenusSceneManager.characterName) == EnemyInfo.instance.GetEnemyWeakness(MenusSceneManager.enemyIndex)){
				// Matching the enemy's weakness doubles the hit: 40 with a 1.5 upgrade becomes
				// 120, and 60 without the match.
				_enemyCurrentHealth -= (p_param * 2) * _playerWeaponUpgradeDamageBonus;
				if(onDamageDealt != null)
					onDamageDealt(this, false, 2, (p_param * 2) * _playerWeaponUpgradeDamageBonus); //2 is Damage, true is player , false is enemy, p_param is value.
			}
			else{
				_enemyCurrentHealth -= p_param * _playerWeaponUpgradeDamageBonus;
				if(onDamageDealt != null)
					onDamageDealt(this, false, 2, p_param * _playerWeaponUpgradeDamageBonus); //2 is Damage, true is player , false is enemy, p_param is value.
			}
		}
		else{
			if(p_param <= 0){ //Pure damage //Handled with Player Character level
				// Damage takes the magnitude of the input: -2 with combo 1.5, damageEffective 10
				// and upgrade 1 gives 30. An input of zero also lands here and deals nothing.
				_enemyCurrentHealth -= -1 * p_param * _comboMultiplier * playerCharacter.damageEffective * _playerWeaponUpgradeDamageBonus;
				if(onDamageDealt != null)
					onDamageDealt(this, false, 2, -1 * p_param * _comboMultiplier * playerCharacter.damageEffective * _playerWeaponUpgradeDamageBonus); //2 is Damage, true is player , false is enemy, p_param is value.
			}
			else{ //Heal
				// Positive input heals the enemy by the raw amount, with no multipliers.
				_enemyCurrentHealth += p_param;
				if(onDamageDealt != null)
					onDamageDealt(this, false, 1, p_param); //1 is Bonus, true is player , false is enemy, p_param is value.
			}
		}
		_enemyCurrentHealth = Mathf.Clamp(_enemyCurrentHealth, 0, _enemyMaxHealth);

		// A lower enemy health speeds up the arcade timer on the next frames.
		_enemyHealthMultiplier = 2f - (_enemyCurrentHealth/_enemyMaxHealth);

		//Game Over
		if(_enemyCurrentHealth == 0){
			GameSceneManager.score = (int)_points;
			GameSceneManager.enemyLivePercentual = _enemyCurrentHealth / _enemyMaxHealth;
			if(onChangeEnemyHealth != null){
				onChangeEnemyHealth(this, _enemyCurrentHealth / _enemyMaxHealth, true);
			}
			if(onGameEnd != null)
				onGameEnd(this, true);
		}
		else{
			if(onChangeEnemyHealth != null){
				onChangeEnemyHealth(this, _enemyCurrentHealth / _enemyMaxHealth, false);
			}
		}
	}

	private void ChangeSpecial(float p_param)
	{
		// Gains are 15 per unit, or 20 when a combo is active. A last combo size above 4 adds 10
		// per extra star: 1 unit at combo 1 with size 6 gives 15 + 20 = 35. Negative input also
		// fills the gauge, by 15 × combo × its magnitude.
		if(p_param >= 0){
			if(_comboMultiplier > 1)
				_specialCurrentValue += 20 * p_param;
			else
				_specialCurrentValue += 15 * p_param;

			if(comboManager.sizesList.Count > 0 && comboManager.sizesList[comboManager.sizesList.Count-1] > 4){
				_specialCurrentValue +=  Mathf.Clamp(( (comboManager.sizesList[comboManager.sizesList.Count-1] - 4f) * 10f), 0f, 10000f);
			}
		}else
			_specialCurrentValue += 15 * _comboMultiplier * p_param * -1;

		Debug.Log(_specialCurrentValue);
		// The gauge is kept within 0 to 100; the event reports it as a 0–1 fraction.
		if(_specialCurrentValue > _specialMaxValue)
			_specialCurrentValue = _specialMaxValue;
		else if(_specialCurrentValue < 0)
			_specialCurrentValue = 0;
		if(onChangeSpecial != null)
			onChangeSpecial(this, _specialCurrentValue/_specialMaxValue);
	}
	#endregion
}
