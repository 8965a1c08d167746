/*
 * Plays a short on-screen message animation of type 1 or 2 and raises onTweenFinished when it
 * ends. Type 1 slides two textures from opposite sides to the centre, waits, then slides them out
 * past each other. Type 2 fades a texture from beginColor to midColor, waits, then fades it to
 * endColor. Each stage is started from the onFinished callback of the stage before it.
 */
using UnityEngine;

public class InGameMassage : MonoBehaviour
{
	public UITexture type1TopTexture;
	public UITexture type1BottomTexture;
	
	public UITexture type2Texture;
	
	public event System.Action<InGameMassage> onTweenFinished;
	
	public Transform leftTransform;
	public Transform centerTransform;
	public Transform rightTransform;
	
	public Color beginColor;
	public Color midColor;
	public Color endColor;
	
	public float alphaTween1Duration;
	public float alphaTween2Duration;
	public float alphaTimerDuration;
	private KTweenNodule moveTween1;
	private KTweenNodule moveTween2;
	private KTimerNode moveTimer;
	
	public float moveTweenDuration;
	public float moveTimerDuration;
	private KTweenNodule alphaTween;
	private KTimerNode alphaTimer;
	
	
	public void StartTween(int p_massageType)
	{
		// Any type other than 1 or 2 starts nothing and never raises onTweenFinished.
		if(p_massageType == 1)
		{
			moveTween1 = KTween.Vector3To(	leftTransform.position, 
											centerTransform.position,
											moveTweenDuration, 
											KTweenEase.LINEAR,
											delegate(Vector3 p_vec)
											{
												// Only x and z follow the tween; each texture keeps
												// its own height.
												type1TopTexture.transform.position = new Vector3(p_vec.x, type1TopTexture.transform.position.y, p_vec.z);
											}
											);	
			
			moveTween2 = KTween.Vector3To(	rightTransform.position, 
											centerTransform.position,
											moveTweenDuration, 
											KTweenEase.LINEAR,
											delegate(Vector3 p_vec)
											{
												type1BottomTexture.transform.position = new Vector3(p_vec.x, type1BottomTexture.transform.position.y, p_vec.z);
											}
											);	
		
			// Only moveTween1's finish moves the sequence on. The two tweens share a duration, so
			// they finish together.
			moveTween1.onFinished += delegate() 
			{ 
			
				moveTimer = KTimer.WaitSeconds(	moveTimerDuration,
					delegate()
					{
						// If a texture was destroyed during the wait, the timer stops and the exit
						// slide is skipped, so onTweenFinished is not raised.
						if(type1TopTexture == null || type1BottomTexture == null)
						{
							moveTimer.Stop();
							moveTimer = null;
							return;
						}
						moveTween1 = KTween.Vector3To(	centerTransform.position, 
														rightTransform.position,
														moveTweenDuration, 
														KTweenEase.LINEAR,
														delegate(Vector3 p_vec)
														{
															type1TopTexture.transform.position = new Vector3(p_vec.x, type1TopTexture.transform.position.y, p_vec.z);
														}
														);	

						// On the way out the bottom texture exits left and the top exits right,
						// each on the side it did not come from.
						moveTween2 = KTween.Vector3To(	centerTransform.position, 
														leftTransform.position,
														moveTweenDuration, 
														KTweenEase.LINEAR,
														delegate(Vector3 p_vec)
														{
															type1BottomTexture.transform.position = new Vector3(p_vec.x, type1BottomTexture.transform.position.y, p_vec.z);
														}
														);	
						moveTween1.onFinished += delegate() 
						{ 
							if(onTweenFinished != null)
							{
								onTweenFinished(this);
							}
						}; 
					}
				);
			}; 
		}
		
		if(p_massageType == 2)
		{
			// The fade-in uses CUBIC_OUT and the fade-out uses CUBIC_IN.
			alphaTween = KTween.ColorTo(beginColor, midColor, alphaTween1Duration, KTweenEase.CUBIC_OUT, 
				delegate(Color p_color)
				{ type2Texture.color = p_color; }
				); 
			
			alphaTween.onFinished += delegate() 
			{
				alphaTimer = KTimer.WaitSeconds(	alphaTimerDuration,
					delegate() 
					{ 
						alphaTween = KTween.ColorTo(	midColor, endColor, alphaTween2Duration, KTweenEase.CUBIC_IN, 
							delegate(Color p_color)
							{ type2Texture.color = p_color; }
							); 
							
						alphaTween.onFinished += delegate() 
						{ 
							if(onTweenFinished != null)
							{
								onTweenFinished(this);
							}
						}; 
					}
				);
			}; 
		}
	}
}
