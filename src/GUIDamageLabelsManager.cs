/*
 * Spawns floating number labels that move and change color. GUIDamageLabelsManager instantiates
 * the prefab and picks start and end positions and one of three color sets by damage type. It then
 * parents the label under uiRoot and tracks it in damageLabels. Each DamageLabel runs a two-stage
 * color tween, base to mid to destiny, alongside a position tween lasting twice
 * positionTweenDuration. When the position tween finishes, the label raises onTweenFinished, which
 * removes and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageLabel : MonoBehaviour
{
	public event System.Action<DamageLabel> onTweenFinished;
	public UILabel label;
	public float damageTaken;
	
	public Vector3 basePosition;
	public Vector3 destinyPosition;
	
	public Color baseColor;
	public Color midColor;
	public Color destinyColor;
	
	public float colorTweenDuration;
	public float positionTweenDuration;

	KTweenNodule _alphaTween;
	KTweenNodule _positionTween;

	public void StartTweens()
	{
		// Positive values get a plus sign and negative ones keep their minus. "n0" rounds to a
		// whole number with group separators, so 1234.6 shows as "1,235" in an English culture.
		if(damageTaken > 0)
		{
			label.text = "+" + damageTaken.ToString("n0");
		}
		else
		{
			label.text = damageTaken.ToString("n0");
		}
		
		_alphaTween = KTween.ColorTo(
			baseColor, midColor, colorTweenDuration, KTweenEase.CUBIC_OUT, (Color p_color) =>
		{
			label.color = p_color;
		});
		
		// The second color stage starts only after the first ends, so the color change takes twice
		// colorTweenDuration.
		_alphaTween.onFinished += () =>
		{
			_alphaTween = KTween.ColorTo(
				midColor, destinyColor, colorTweenDuration, KTweenEase.CUBIC_OUT, (Color p_color) =>
			{
				label.color = p_color;
			});
		};

		_positionTween = KTween.Vector3To(
			basePosition, destinyPosition, (positionTweenDuration * 2), KTweenEase.CUBIC_OUT, (Vector3 p_vec) =>
		{
			// Stops the tween if the label has been destroyed mid-flight.
			if(label == null)
			{
				_positionTween.Stop();
				_positionTween = null;
				return;
			}
			label.gameObject.transform.position = p_vec;
		});

		_positionTween.onFinished += () =>
		{
			if(onTweenFinished != null)
			{
				onTweenFinished(this);
			}
		};
	}
}

public class GUIDamageLabelsManager : MonoBehaviour
{
	public GameObject uiRoot;
	
	public GameObject damageLabelPrefab;
	
	public Transform basePositionPlayer;
	public Transform destinyPositionPlayer;
	
	public Transform basePositionEnemy;
	public Transform destinyPositionEnemy;
	
	public Transform basePositionPoints;
	public Transform destinyPositionPoints;
	
	public float colorTweenDuration;
	public float positionTweenDuration;
	
	public List<DamageLabel> damageLabels = new List<DamageLabel>();
	
	public Color baseColorGreen;
	public Color midColorGreen;
	public Color destinyColorGreen;
	
	public Color baseColorRed;
	public Color midColorRed;
	public Color destinyColorRed;
	
	public Color baseColorWhite;
	public Color midColorWhite;
	public Color destinyColorWhite;
	
	public void CreateDamageLabel(bool p_isOnPlayer, int p_damageType, float p_damageParam)
	{
		// The label spawns at the player base position; the tween then moves it from basePosition.
		GameObject labelObject = (GameObject)Instantiate(
			damageLabelPrefab, basePositionPlayer.position, Quaternion.identity
		);
		
		DamageLabel damageLabel = labelObject.GetComponent<DamageLabel>();
		
		if(p_isOnPlayer)
		{
			damageLabel.basePosition = basePositionPlayer.position;
			damageLabel.destinyPosition = destinyPositionPlayer.position;
		}
		else
		{
			damageLabel.basePosition = basePositionEnemy.position;
			damageLabel.destinyPosition = destinyPositionEnemy.position;
		}
		
		// Type 1 shows the value as given and type 2 negates it. Type 3 shows it as given and
		// overrides the positions with the points anchors. Any other type leaves the prefab's
		// colors and value.
		if(p_damageType == 1)
		{
			damageLabel.baseColor = baseColorGreen;
			damageLabel.midColor = midColorGreen;
			damageLabel.destinyColor = destinyColorGreen;
			damageLabel.damageTaken = p_damageParam;
		}
		if(p_damageType == 2)
		{
			damageLabel.baseColor = baseColorRed;
			damageLabel.midColor = midColorRed;
			damageLabel.destinyColor = destinyColorRed;
			// For example, damage 5 is shown as "-5".
			damageLabel.damageTaken = (p_damageParam * -1);
		}
		if(p_damageType == 3)
		{
			damageLabel.baseColor = baseColorWhite;
			damageLabel.midColor = midColorWhite;
			damageLabel.destinyColor = destinyColorWhite;
			damageLabel.damageTaken = p_damageParam;
			damageLabel.basePosition = basePositionPoints.position;
			damageLabel.destinyPosition = destinyPositionPoints.position;
		}
		
		damageLabel.colorTweenDuration = colorTweenDuration;
		damageLabel.positionTweenDuration = positionTweenDuration;
		
		damageLabel.transform.parent = uiRoot.transform;
		// Scale is reset after reparenting so the label keeps unit scale under uiRoot.
		damageLabel.transform.localScale = Vector3.one;
		
		damageLabel.onTweenFinished += (DamageLabel obj)  =>
		{
			damageLabels.Remove(obj);
			Destroy (obj.gameObject);
		};

        damageLabels.Add(damageLabel);
		
		damageLabel.StartTweens();
	}
}
