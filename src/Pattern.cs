using UnityEngine;
using System;
using System.Collections.Generic;

public class Pattern : MonoBehaviour
{
	#region Variables
	//Public
	public List<Star> patternStarsList;
	public Transform patternDestinyLeft;
	public Transform patternDestinyRight;
	public Transform patternDestinyUp;
	public Transform patternDestinyDown;
	public Transform patternActiveDestiny;
	public Transform patternBaseTransform;
	//Boolean
	public bool isMoving;
	//Tween
	private KTweenNodule _sendPatternToDestinationTween;
	//Private
	private int _direction;
	private bool _canDragStars;
	private bool _hasLeft;
	//Pattern Guide
	public Star guideStar;
	#endregion
	
	#region Delegates
	public event Action<Pattern> onTweenBegin;
	public event Action<Pattern, List<Star>, int, int> onClearList;
	//p_0 -> Pattern
	//p_1 -> Stars List
	//p_2 -> Direction
	//p_3 -> Amount
	public event Action<Pattern, List<Star>, int, int> onLeftScreen;
	//p_0 -> Pattern
	//p_1 -> Stars List
	//p_2 -> Direction
	//p_3 -> Amount
	#endregion
	
	#region Publics
	public void KInitialize(Transform p_up, Transform p_right, Transform p_down, Transform p_left)
	{	
		patternDestinyUp = p_up;
		patternDestinyRight = p_right;
		patternDestinyDown = p_down;
		patternDestinyLeft = p_left;
		//Create Stars List
		patternStarsList = new List<Star> ();	
		isMoving = false;
		_canDragStars = false;
		_hasLeft = false;
	}

	public void AddStarToList(Star p_star)
	{	
		_canDragStars = true;
		patternStarsList.Add (p_star);
		p_star.transform.parent = patternBaseTransform;
		// Static copy of the base position, overwritten by every pattern each frame.
		basePosition = patternBaseTransform.position;
	}

	public static Vector3 basePosition;
	public void Update()
	{
		basePosition = patternBaseTransform.position;
	}

	public void ClearStarsList(int p_side)
	{
		_canDragStars = true;
		if(onClearList != null)
			onClearList(this, patternStarsList, p_side, patternStarsList.Count);
		patternStarsList.Clear ();
	}

	public int GetStarsListSize()
	{
		return patternStarsList.Count;
	}

	public void DragStarPattern(Vector2 p_vec)
	{
		// Set false once the pattern is sent, so nothing can move it while it flies away.
		if(_canDragStars == false) //Impede que o manager force o movimento de uma peça que foi destruida
			return;
		
		//-9999 is a default value to not change a value, X or Y
		if(p_vec.x <= -998)
			p_vec.x = patternBaseTransform.transform.position.x;
		else if(p_vec.y <= -998)
			p_vec.y = patternBaseTransform.transform.position.y;
		//
		
		patternBaseTransform.position = new Vector3 (p_vec.x, p_vec.y, 0);
		for(int i = 0; i < patternStarsList.Count; i++){
			if(i == 0){
				// The first star links to the last, so the shape's outline is drawn closed.
				patternStarsList[i].SetLineRenderer(patternStarsList[patternStarsList.Count-1].transform.position);
			}else{
				patternStarsList[i].SetLineRenderer(patternStarsList[i-1].transform.position);
			}
		}
	}

	public void SetDestiny(int p_direction)
	{	//Check if not empty
		if(patternStarsList.Count > 0){
			//
			_direction = p_direction;
			isMoving = true;
			//Set destiny Transform
			switch (p_direction) {
			case 0:
				// 0 up, 1 right, 2 down, anything else left.
				patternActiveDestiny = patternDestinyUp;		//Monster is in Right Side		
				break;
			case 1:
				patternActiveDestiny = patternDestinyRight;	//Monster is in Down Side			
				break;
			case 2:
				patternActiveDestiny = patternDestinyDown;	//Monster is in Left Side		
				break;
			default:
				patternActiveDestiny = patternDestinyLeft;	//Monster is in Up Side
				break;
			}
			//
			//Check Guide Star
			SetGuideStar();
			//
			//Send Pattern
			SendToDestiny (p_direction);
		}
	}

	private void SetGuideStar()
	{	//Set for the first object
		// The guide is the star furthest in the throw direction; it decides when the shape has
		// left the screen.
		guideStar = patternStarsList [0];
		//
		//Check for nearest star to screen Border
		for(int i = 0; i < patternStarsList.Count; i++)
		{
			if(patternStarsList[i].transform.position.y >= guideStar.transform.position.y && _direction == 0){
				//0 é up, logo será quem estiver mais acima :D
				guideStar = patternStarsList[i];
				continue;
			}
			if(patternStarsList[i].transform.position.y <= guideStar.transform.position.y && _direction == 2){
				//2 é down, logo será quem estiver mais abaixo
				guideStar = patternStarsList[i];
				continue;
			}
			if(patternStarsList[i].transform.position.x >= guideStar.transform.position.x && _direction == 1){
				//1 é right, logo será quem estiver mais a direita
				guideStar = patternStarsList[i];
				continue;
			}
			if(patternStarsList[i].transform.position.x <= guideStar.transform.position.x && _direction == 3){
				//3 é left, logo será quem estiver mais a esquerda
				guideStar = patternStarsList[i];
				continue;
			}
		}
		//
	}

	private bool CheckGuideStarOutOfScreen()
	{
		if(_direction == 0){
			if(guideStar.transform.position.y > Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y){
				return true;
			}
		}
		if(_direction == 2){
			if(guideStar.transform.position.y < Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y){
				return true;
			}
		}
		if(_direction == 1){
			if(guideStar.transform.position.x > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x){
				return true;
			}
		}
		if(_direction == 3){
			if(guideStar.transform.position.x < Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x){
				return true;
			}
		}
		return false;
	}

	public void SendToDestiny(int p_direction)
	{	
		if(_canDragStars == false) //Impede que o manager force o movimento de uma peça que foi destruida
			return;
		
		_canDragStars = false;
		
		Vector3 destiny = patternActiveDestiny.transform.position;
		// Only the axis of travel moves toward the target; the other stays where the player let
		// go.
		if(p_direction == 0 || p_direction == 2){ //This is Up or Down
			destiny = new Vector3(patternBaseTransform.position.x, destiny.y, 0);
		}   //Keep x and update Y
		else{ //right or left
			destiny = new Vector3(destiny.x, patternBaseTransform.position.y, 0);
		}   //Update X and Keep Y


		if (onTweenBegin != null)
			onTweenBegin (this);
		// Lasts 0.7 s no matter the distance, so longer throws move faster.
		_sendPatternToDestinationTween = KTween.Vector3To (patternBaseTransform.position, destiny, 0.7f, KTweenEase.LINEAR, ((p_vec) => {
			patternBaseTransform.position = new Vector3(p_vec.x, p_vec.y, 0);
			//
			for(int i = 0; i < patternStarsList.Count; i++){
				//Update Lines Renderer
				if(i == 0){
					patternStarsList[i].SetLineRenderer(patternStarsList[patternStarsList.Count-1].transform.position);
				}else{
					patternStarsList[i].SetLineRenderer(patternStarsList[i-1].transform.position);
				}
			}
			//Verify if guide star Left Screen
			if(CheckGuideStarOutOfScreen() && _hasLeft == false){ //Verify if pattern has not left screen (This offset the Computation of stars that are offScreen at
				if(onLeftScreen != null)						//the same time as isMoving = false
					onLeftScreen(this, patternStarsList, _direction, patternStarsList.Count);
				_hasLeft = true;
			}
			//
		}));
		_sendPatternToDestinationTween.onFinished += (() => {
			// The tween's end clears the list and puts the base back at the origin, with the
			// left-screen flag cleared, for the next shape.
			ClearStarsList(_direction);
			//
			//Reset Position for next pattern instance
			patternBaseTransform.transform.position = new Vector3(0, 0, 0);
			_hasLeft = false;
		});
	}
	#endregion
}
