/*
 * Shows the player's character in the game HUD as four stacked textures (base, weapon, outfit,
 * accessory) and animates it. KInitialize copies either the arcade or the endurance set of
 * textures and anchor transforms into the underscore fields by match type, and the other methods
 * then use those fields. It then loads the textures through SetSprite. KOnEnable slides the base
 * texture in once per initialization and resumes paused tweens, and KOnDisable pauses them.
 * SetTweens plays a hit reaction: a colour blink on every layer plus a back-and-forth slide toward
 * arcadeTweenDestiny.
 */
using UnityEngine;

public class GUIPlayerSprite : MonoBehaviour
{
	public UITexture arcadeBaseTexture;
	public UITexture arcadeAcessoryTexture;
	public UITexture arcadeOutfitTexture;
	public UITexture arcadeWeaponTexture;
	public Transform arcadeStartPosition;
	public Transform arcadeEndPosition;
	public Transform arcadeTweenDestiny;
	
	public UITexture enduranceBaseTexture;
	public UITexture enduranceAcessoryTexture;
	public UITexture enduranceOutfitTexture;
	public UITexture enduranceWeaponTexture;
	public Transform enduranceStartPosition;
	public Transform enduranceEndPosition;
	
	public UITexture		_baseTexture;
	public UITexture		_acessoryTexture;
	public UITexture		_outfitTexture;
	public UITexture		_weaponTexture;
	public Transform		_startPosition;
	public Transform		_endPosition;
	public Texture2D		playerTexture;
	public string			spritePath;
	
	
	/// <summary>
	/// Always points at the current leg of the entrance slide or of the hit slide, so that pause
	/// and resume reach whichever leg is running.
	/// </summary>
	private KTweenNodule _moveTween;
	/// <summary>
	/// Points at the current blink segment while a blink runs and is set back to null when the last
	/// segment ends. SetTweens uses that null to tell whether a blink is still running.
	/// </summary>
	private KTweenNodule _blinkTween;
	
	public float startTweenDuration;
	public float moveTweenDuration;
	public float colorTweenDuration;
	
	public bool hadStarted;
	
	public void KInitialize()
	{
		// If the match type is neither ARCADE nor ENDURANCE, the underscore fields keep whatever
		// they already held, including values set in the inspector.
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{
			_baseTexture = arcadeBaseTexture;
			_acessoryTexture = arcadeAcessoryTexture;
			_outfitTexture = arcadeOutfitTexture;
			_weaponTexture = arcadeWeaponTexture;
			_startPosition = arcadeStartPosition;
			_endPosition = arcadeEndPosition;
		}
		else if(MenusSceneManager.matchType == MatchManager.MatchType.ENDURANCE)
		{
			_baseTexture = enduranceBaseTexture;
			_acessoryTexture = enduranceAcessoryTexture;
			_outfitTexture = enduranceOutfitTexture;
			_weaponTexture = enduranceWeaponTexture;
			_startPosition = enduranceStartPosition;
			_endPosition = enduranceEndPosition;
		}
		
		// Clearing the flag makes the next KOnEnable replay the slide-in from the start position.
		hadStarted = false;
		SetSprite();
	}
	
	public void KOnEnable()
	{
		// The entrance slide is created only on the first enable after each KInitialize. Later
		// enables only resume the tweens that KOnDisable paused.
		if(!hadStarted)
		{
			hadStarted = true;
			_moveTween = KTween.Vector3To(	_startPosition.position, 
											_endPosition.position,
											startTweenDuration, 
											KTweenEase.CUBIC_OUT,
											delegate(Vector3 p_vector)
											{
												// Only the base texture's transform is written by
												// this tween.
												_baseTexture.transform.position = p_vector;
											}
											);
		}
		
		if( _moveTween != null && _moveTween.paused )
		{
			_moveTween.Resume();
		}
		
		if( _blinkTween != null && _blinkTween.paused )
		{
			_blinkTween.Resume();
		}
	}
	
	public void KOnDisable()
	{
		// The tweens are paused rather than stopped, so re-enabling continues each animation from
		// where it left off.
		if( _moveTween != null && !_moveTween.paused )
		{
			_moveTween.Pause();
		}
		
		if( _blinkTween != null && !_blinkTween.paused )
		{
			_blinkTween.Pause();
		}
	}
	
	public void SetSprite()
	{
		// For example, a characterName of "Nova" gives "PlayerSprites/Nova", and its layers load
		// from "PlayerSprites/Nova-Weapon2", "-Outfit" and so on.
		spritePath = "PlayerSprites/"+MenusSceneManager.characterName;
		playerTexture = Resources.Load<Texture2D>(spritePath);
		_baseTexture.mainTexture = playerTexture;
		
		// Weapon level 2 is checked first, so it wins when both weapon upgrades are owned. With
		// neither upgrade the layer is set to null, so a weapon from a previous character does not
		// stay on screen.
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_2) > 0)
		{
			_weaponTexture.mainTexture = Resources.Load<Texture2D>(spritePath+"-Weapon2");
		}
		else if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_WEAPON_1) > 0)
		{
			_weaponTexture.mainTexture = Resources.Load<Texture2D>(spritePath+"-Weapon1");
		}
		else
		{
			_weaponTexture.mainTexture = null;
		}
		
		// The outfit and accessory layers follow the same rule: they load when the upgrade value
		// is above zero and are cleared to null otherwise.
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_OUTFIT) > 0)
		{
			_outfitTexture.mainTexture = Resources.Load<Texture2D>(spritePath+"-Outfit");
		}
		else
		{
			_outfitTexture.mainTexture = null;
		}
		
		if(CharInfo.instance.GetCharacterInfoByName(MenusSceneManager.characterName, CharInfo.CharInfoType.UPGRADE_ACESSORY) > 0)
		{
			_acessoryTexture.mainTexture = Resources.Load<Texture2D>(spritePath+"-Acessory");
		}
		else
		{
			_acessoryTexture.mainTexture = null;
		}
	}
	
	private void SetColorToTextures(Color p_color)
	{
		// All four layers get the same colour, so the blink tints the whole composed sprite.
		_baseTexture.color = p_color;
		_weaponTexture.color = p_color;
		_outfitTexture.color = p_color;
		_acessoryTexture.color = p_color;
	}
	
	
	public Color beginColor;
	public Color endColor;
	
    /// <summary>
    /// On a last hit every segment takes twice as long. For example, a colorTweenDuration of 0.1
    /// gives four 0.2-second blink segments, 0.8 in total.
    /// </summary>
    public void SetTweens(bool p_isLastHit)
	{
		float __multiplier;
		
		if(p_isLastHit)
		{
			__multiplier = 2;
		}
		else
		{
			__multiplier = 1;
		}
		
		// A call made while a blink is running returns before any tween is created, so that hit
		// starts neither a blink nor a slide.
		if(_blinkTween != null)
		{
			return;
		}
		
        // Four chained colour segments run begin→end, end→begin, begin→end and end→begin, which
        // gives two blinks that finish on beginColor. Each onFinished creates the next segment and
        // stores it in _blinkTween.
        _blinkTween =
				KTween.ColorTo(	beginColor,
								endColor,
								colorTweenDuration * __multiplier,
								KTweenEase.LINEAR,
								delegate(Color p_color) 
								{
									SetColorToTextures(p_color);
								}
				);
		_blinkTween.onFinished +=
				delegate() 
				{
					_blinkTween =
						KTween.ColorTo(	endColor,
										beginColor,
										colorTweenDuration * __multiplier,
										KTweenEase.LINEAR,
										delegate(Color p_color) 
										{
											SetColorToTextures(p_color);
										}

										);
					_blinkTween.onFinished +=
						delegate() 
						{
							_blinkTween =
							KTween.ColorTo(	beginColor,
											endColor,
											colorTweenDuration * __multiplier,
											KTweenEase.LINEAR,
											delegate(Color p_color) 
											{
												SetColorToTextures(p_color);
											}

											);
							_blinkTween.onFinished +=
								delegate() 
								{
									_blinkTween =
									KTween.ColorTo(	endColor,
													beginColor,
													colorTweenDuration * __multiplier,
													KTweenEase.LINEAR,
													delegate(Color p_color) 
													{
														SetColorToTextures(p_color);
													}

													);
									_blinkTween.onFinished +=
										delegate() 
										{
											// Resetting the field to null here is what allows the
											// next SetTweens call to run.
											_blinkTween = null;
										};
								};
						};
				};
		
		// The slide has four legs: end position → arcadeTweenDestiny → end → destiny → end, so the
		// sprite comes to rest where the entrance slide left it. arcadeTweenDestiny is used in
		// both match types.
		_moveTween = KTween.Vector3To(	_endPosition.position, 
										arcadeTweenDestiny.position,
										moveTweenDuration * __multiplier, 
										KTweenEase.LINEAR,
										delegate(Vector3 p_vector)
										{
											_baseTexture.transform.position = p_vector;
										}
										);
		
		_moveTween.onFinished +=
			delegate()
			{
				_moveTween = KTween.Vector3To(	arcadeTweenDestiny.position, 
												_endPosition.position,
												moveTweenDuration * __multiplier, 
												KTweenEase.LINEAR,
												delegate(Vector3 p_vector)
												{
													_baseTexture.transform.position = p_vector;
												}
												);
				
				_moveTween.onFinished +=
					delegate()
					{
						_moveTween = KTween.Vector3To(	_endPosition.position, 
														arcadeTweenDestiny.position,
														moveTweenDuration * __multiplier, 
														KTweenEase.LINEAR,
														delegate(Vector3 p_vector)
														{
															_baseTexture.transform.position = p_vector;
														}
														);
						
						_moveTween.onFinished +=
							delegate()
							{
								_moveTween = KTween.Vector3To(	arcadeTweenDestiny.position, 
																_endPosition.position,
																moveTweenDuration * __multiplier, 
																KTweenEase.LINEAR,
																delegate(Vector3 p_vector)
																{
																	_baseTexture.transform.position = p_vector;
																}
																);
							};
						
					};
			
			};
		
    }
}
