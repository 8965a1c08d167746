/*
 * KInitialize loads the texture bg<N> from Resources. ARCADE uses MenusSceneManager.stageIndex;
 * other modes pick a random N from 1 to 8, write it back to stageIndex and start the timer. When
 * the timer fires, a different N is chosen, the game music restarts, the new texture goes on
 * futureBackground, and a color tween fades currentBackground. When the tween ends, the two
 * UITextures swap roles and depths and the timer starts again. KOnDisable and KOnEnable pause and
 * resume both the timer and the tween.
 */
using UnityEngine;

/// <summary>
/// Shows a stage background. Outside ARCADE matches, it cross-fades to a new random one every two
/// music lengths.
/// </summary>
public class GUIBackGround : MonoBehaviour
{
	public UITexture currentBackground;
	public UITexture futureBackground;
	public Texture2D backgroundTexture;
	public string spritePath;
	/// <summary>
	/// Index of the texture on screen, from 1 to 8 outside ARCADE.
	/// </summary>
	public int _currentBackground;
	public float timerWaitDuration;
	public float colorTweenDuration;
	public Transform baseTransform;
	public Transform destinyTransform;
	public Color baseColor;
	public Color destinyColor;
	KTimerNode backgroundTimer;
	KTweenNodule colorTween;

	public void KInitialize()
	{
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{
			SetSprite("BackgroundSprites/bg" + MenusSceneManager.stageIndex);
		}
		else
		{
			_currentBackground = Random.Range(1, 9);
			MenusSceneManager.stageIndex = _currentBackground;
			
			SetSprite("BackgroundSprites/bg" + _currentBackground);
			SetBackgroundTimer();
		}
	}
	
	public void KOnEnable()
	{
		if(colorTween != null && colorTween.paused)
		{
			colorTween.Resume();
		}
		
		if(backgroundTimer != null)
		{
			backgroundTimer.Resume();
		}
	}
	
	public void KOnDisable()
	{
		if(colorTween != null && !colorTween.paused)
		{
			colorTween.Pause();
		}
		
		if(backgroundTimer != null)
		{
			backgroundTimer.Pause();
		}
	}
	
	public void SetSprite(string p_path)
	{
		spritePath = p_path;
		backgroundTexture = Resources.Load(p_path) as Texture2D;
		currentBackground.mainTexture = backgroundTexture;
	}
	
	public void SetBackgroundTimer()
	{
		// The delay is twice the background music length reported by SoundManager.
		backgroundTimer = KTimer.WaitSeconds(
			SoundManager.instance.GetBackgroundMusicLenght() * 2, () => 
		{
			SetBackGroundTweens();
		});
	}
	
	public void SetBackGroundTweens()
	{
		int rand;
		
		do
		{
			// Draws again until the number differs from the current index.
			rand = Random.Range(1, 9);
		}
		while(_currentBackground == rand);
		
		_currentBackground = rand;
		MenusSceneManager.stageIndex = _currentBackground;

		SoundManager.instance.PlayBackgroundMusic(SoundManager.BackgroundType.GAME);
		
		futureBackground.mainTexture = Resources.Load("BackgroundSprites/bg" + _currentBackground) as Texture2D;
		
		// Without both transforms, the texture is loaded but no tween runs, and the timer is not
		// restarted.
		if(baseTransform == null || destinyTransform == null) return;
		
		colorTween = KTween.ColorTo(
			baseColor, destinyColor, colorTweenDuration, KTweenEase.CUBIC_OUT, (Color p_color) =>
		{
			// If futureBackground has been destroyed, the tween stops itself and clears the field.
			if(futureBackground == null)
			{
				colorTween.Stop();
				colorTween = null;
				return;
			}
			
			currentBackground.color = p_color;
		});
		
		colorTween.onFinished += () =>
		{
			// The swap makes the freshly loaded texture current. Depth -1 puts it above the other
			// (-2), which is reset to baseColor for the next fade.
			UITexture temp = futureBackground;
			futureBackground = currentBackground;
			currentBackground = temp;
			
			currentBackground.depth = -1;
			futureBackground.depth = -2;
			futureBackground.color = baseColor;

			SetBackgroundTimer();
		};
	}
}
