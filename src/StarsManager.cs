/*
 * Runs a match's star field. Stars spawn on a timer up to a cap that depends on the mode. Tapping
 * stars chains them into a path; stars move from starsList (free) to selectedStarsList (chained),
 * and pointsList records each chained position in tap order. Each new segment is tested against
 * the earlier ones: a crossing breaks the chain, while tapping the first star again closes a loop.
 * A closed loop is handed to the pattern manager, which later returns its stars to the free list
 * as dead. Asteroid and black hole stars drop the whole chain. KInitialize must run first, because
 * it creates the lists and wires the handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StarsManager : MonoBehaviour {

#region variables

    public List<Star> starsList;
    public List<Star> selectedStarsList;
    /// <summary>
    /// Scratch list that is filled and cleared within SendSelectedStarsToPatternManager.
    /// </summary>
    public List<Star> starsToRemove;

    /// <summary>
    /// XY positions of the chained stars in tap order, with z set to 0; a closed loop ends with a
    /// copy of its first point. Points are matched to stars by exact position equality.
    /// </summary>
    public List<Vector3> pointsList;

    public GameObject starPrefab;

    public StarStateHandler starStateHandler;
    public StarPatternManager starPatternManager;

    private Star _tempStar;
    private Star _firstSelectedStar;
    /// <summary>
    /// Holds the star found at the breaking point while UnselectStars restarts the chain from it.
    /// </summary>
    private Star _tempFirstSelectedStar;

    /// <summary>
    /// True from the moment a loop closes until the pattern manager begins its tween; taps are
    /// ignored while it is true.
    /// </summary>
    public bool patternCompleted;
    /// <summary>
    /// Ensures the spawn timer chain is started only once.
    /// </summary>
    public bool hadStarted;

//	new canvas
	private KTimerNode delayTimer;
	
//	iPhone functions
	public iPhoneGeneration	generation;
	/// <summary>
	/// When the iPhone flag is set, this scale is applied to new stars and its x value scales the
	/// minimum spacing between stars.
	/// </summary>
	public Vector3 starScaleOnIphone;
	private bool _isIphone;
	

//	spawn box

	public Vector4	spawnBox;
	
#endregion

#region delegates

	// new canvas delegates
	public event Action<StarsManager, List<Star>, int, int> onStarPatternRemoved;
	public event Action<StarsManager, List<Star>, int, int> onStarPatternLeftScreen;
	public event Action<StarsManager> onAsteroidGotSelected;
	public event Action<StarsManager> onBlackHoleGotSelected;
	public event Action<StarsManager> onBrokeShape;
	/// <summary>
	/// The two ints are a message type and a parameter; this class sends (2, 5) for an obstacle and
	/// (2, 6) for a broken shape.
	/// </summary>
	public event Action<StarsManager, int, int> onInGameMassageCall;
	public event Action<StarsManager, Boolean> onPatternCompleted;
	public event Action<StarsManager, Star.StarBonusType> onStarTapped;

#endregion

#region KGameCore functions

// ################################################ KInitialize ################################################
	public void KInitialize(MatchManager.MatchType p_matchType) {
        this.hadStarted = false;
        this._isIphone = false;

		this.starsList = new List<Star>();
		this.starsToRemove = new List<Star>();
		this.pointsList = new List<Vector3>();
		
		// The state handler asks for a new position, and the star is moved to a random free spot
		// in the spawn box.
		this.starStateHandler.onChangeStarPosition += (StarStateHandler p_stateHandler, Star p_star) => {
			if (p_star != null) {
				p_star.transform.position = ChangeStarPosition(p_star);
			}
		};
		this.starStateHandler.KInitialize();

		this.starPatternManager.onPatternTweenBegin += (StarPatternManager p_patternManager) => {
			this.patternCompleted = false;
		};
		this.starPatternManager.onPatternLeftScreen += (StarPatternManager p_PatternManager, List<Star> p_starsList, int p_side, int p_size) => {
			if (this.onStarPatternLeftScreen != null) {
				this.onStarPatternLeftScreen(this, p_starsList, p_side, p_size);
			}
		};
		// Stars of a cleared pattern come back to the free list here.
		this.starPatternManager.onPatternStarsListCleared += (StarPatternManager p_PatternManager, List<Star> p_starsList, int p_side, int p_size) => {
			this.RecieveStarFromPatternManager(p_starsList);
		};
		//new canvas PatternManager callbacks
		this.starPatternManager.onInGameMassageCall += (StarPatternManager p_patternManager, int p_massageType, int p_massageParam) => {
			if (this.onInGameMassageCall != null) {
				this.onInGameMassageCall(this, p_massageType, p_massageParam);
			}
		};
		this.starPatternManager.KInitialize();

        this.SetSpawnBox();


		this.pointsList.Clear();
	}

// ################################################ KOnEnable ################################################
	public void KOnEnable() {

		// While the tutorial is open on the first enable, spawning waits for a later enable.
		if (!hadStarted && !GUITutorialManager.isTutorialOpen) {
			this.hadStarted = true;
			this.CreateStarAfter( 0.3f );
		}
		// Re-enabling resumes the star timers that KOnDisable paused, so the stars carry on from
		// where they stopped.
		foreach (Star star in this.starsList) {
			star.gameObject.SetActive(true);
			if (star.starTimer != null) {
				star.starTimer.Resume();
			}
		}
		foreach (Star star in this.selectedStarsList) {
			star.gameObject.SetActive(true);
			if (star.starTimer != null) {
				star.starTimer.Resume();
			}
		}
	}

// ################################################ KOnDisable ################################################
	public void KOnDisable() {
		foreach (Star star in this.starsList) {
			star.gameObject.SetActive(false);
			if (star.starTimer != null) {
				star.starTimer.Pause();
			}
		}
		foreach (Star star in this.selectedStarsList) {
			star.gameObject.SetActive(false);
			if (star.starTimer != null) {
				star.starTimer.Pause();
			}
		}
	}

// ################################################ KUpdate ################################################
	public void KUpdate()
	{
		foreach (Star star in this.starsList) {
			star.KUpdate();
		}
		foreach (Star star in this.selectedStarsList) {
			star.KUpdate();
		}

	//	TEST
		if (Input.GetKeyDown(KeyCode.Space)) {
			// The space key spawns an extra star without checking the spawn cap.
			this.CreateStar();
		}
	}

#endregion

#region external functions

// ################################################ DragPattern ################################################
	public void DragPattern(Vector2 p_vec)
	{
		this.starPatternManager.DragStarPattern(p_vec );
	}

// ################################################ CheckLoop ################################################
	public void CheckLoop(Star p_star)
	{
		// Runs when an already chained star is tapped again. It closes the loop only when there
		// are at least three points and the tapped star sits at the first point.
		Vector3 tempVec = new Vector3(p_star.gameObject.transform.position.x, p_star.gameObject.transform.position.y);

		if (this.pointsList.Count > 2 && this.pointsList[0] == tempVec) {
			// The first point is appended again so the path is closed, and AddPoint checks the
			// closing segment for crossings while skipping segment 0, which shares that point.
			this.AddPoint( p_star, true );

			// A crossing makes AddPoint reset the chain to a single point, so a count of 1 here
			// means the loop was broken and must not be sent. For example, A,B,C,A has four points
			// and is accepted.
			if (this.pointsList.Count > 1) {	// if statement added to disable the starting point as an ending point
				SoundManager.instance.PlayStarTapSound(p_star.starBonusType);
				p_star.SetPulse(false);
				this.SendSelectedStarsToPatternManager();
				this.patternCompleted = true;
				// The completion event fires 0.1 seconds after the loop is sent.
				this.delayTimer = KTimer.WaitSeconds(0.1f, () => {
                    if (this.onPatternCompleted != null) {
                        this.onPatternCompleted(this, true);
                    }
				});
			}
		}
	}

// ################################################ AddPoint ################################################
	public void AddPoint(Star p_star, bool p_lastPoint)
	{
		// The first point of a new chain records which star started it.
		if (this.pointsList.Count == 0) {
			this._firstSelectedStar = p_star;
		}
		Vector2 tempVec2 = new Vector2(p_star.gameObject.transform.position.x, p_star.gameObject.transform.position.y);
		this.pointsList.Add( (Vector3)tempVec2 );
		this.starsList.Remove(p_star);
		
		this.selectedStarsList.Add(p_star);
		
		this.starStateHandler.ChangeStateToSelected( p_star );
		this.starStateHandler.HandleStarState( p_star );

		// A crossing breaks the chain, and the star just added becomes the start of a new one.
		if( this.CheckLineColision( p_lastPoint ) )
		{
			this.UnselectStars(false);
		}
		else
		{
			// From three chained stars on, the first star pulses to show that tapping it closes
			// the loop.
			if( this.selectedStarsList.Count > 2)
			{
				this.selectedStarsList[0].SetPulse(true);
			}
		}


	}

// ################################################ GetLastPoint ################################################
	public Vector3 GetLastPoint()
	{
		// Returns the previous point with z = 1 so the new star draws its line back to it. With
		// fewer than two points, z = 100 tells CreateStar not to draw one; for example, the first
		// tap gives a count of 1, so no line.
		if(pointsList.Count < 2)
		{
			return new Vector3(0, 0, 100);
		}
		
		return new Vector3(pointsList[ pointsList.Count - 2 ].x, pointsList[ pointsList.Count - 2 ].y, 1f);
		
	}
	
// ################################################ ObstacleSelected ################################################
	public void ObstacleSelected( bool p_isAsteroid )
	{
		if (p_isAsteroid) {
			if (this.onAsteroidGotSelected != null) {
				this.onAsteroidGotSelected(this);
			}
		} else {
			if (this.onBlackHoleGotSelected != null) {
				this.onBlackHoleGotSelected(this);
			}
		}

		// Obstacle taps always send message (2, 5) and then drop the whole chain.
		if (this.onInGameMassageCall != null) {
			this.onInGameMassageCall(this, 2, 5);
		}
		this.DeleteSelectedStars();
	}

// ################################################ GetPatternManagerCount ################################################
	public int GetPatternManagerCount()
	{
		return this.starPatternManager.patternList.Count;
	}
	
// ################################################ GetPatternHasBonus ################################################
	public bool GetPatternHasBonus()
	{
		return this.starPatternManager.HasBonusStar();
	}

// ################################################ RecieveStarFromPatternManager ################################################
	public void RecieveStarFromPatternManager(List<Star> p_starsList)
	{
		// Each returned star gets its line cleared, is detached from the pattern, goes back on the
		// free list and is set dead.
		foreach( Star star in p_starsList)
		{
			star.ResetLineRenderer();
			star.transform.parent = null;	//do not use transform.SetParent there is a bug on Unity that will destroy the object
			this.starsList.Add( star );
			this.starStateHandler.ChangeStateToDead( star );
			this.starStateHandler.HandleStarState( star );
		}
	}

// ################################################ ChangeStarPosition ################################################
	public Vector3 ChangeStarPosition(Star p_star)
	{
		// Draws random points in the spawn box and rejects any point closer than the spacing to a
		// free or chained star. It makes at most 41 tries, since the loop condition allows
		// tempCount from 1 to 41. For example, a spacing of 0.25 with an iPhone scale x of 0.8
		// gives 0.2.
		Vector3 tempPos;
		
		bool ok = false;
		int tempCount = 0;

		float distance = 0.25f;
		if (this._isIphone) {
			distance *= this.starScaleOnIphone.x;
		}
		
		do {
			tempCount = tempCount + 1;
			ok = true;

			// spawnBox holds x as min X, y as max X, z as min Y and w as max Y.
			tempPos = new Vector3(UnityEngine.Random.Range(spawnBox.x, spawnBox.y), UnityEngine.Random.Range(spawnBox.z, spawnBox.w), 0f);

			foreach (Star star in this.starsList)
			{
				if (star == null) {
					UnityEngine.Object.Destroy(this);
					break;
				}
				if (Vector3.Distance(star.gameObject.transform.position, tempPos) < distance)
				{
					ok = false;
				}
			}

			foreach (Star star in this.selectedStarsList)
			{
				if (star == null) {
					UnityEngine.Object.Destroy(this);
					break;
				}
				if (Vector3.Distance(star.gameObject.transform.position, tempPos) < distance)
				{
					ok = false;
				}
			}

			if (this == null) {
				ok = true;
				tempCount = 41;
				if (p_star == null) {
					GameObject.Destroy(p_star.gameObject);
					return new Vector3(0f, 1000f, 0f);
				}
				else {
					UnityEngine.Object.Destroy(this);
					return new Vector3(0f, 1000f, 0f);
				}
			}
					
		}
		while(ok == false && tempCount <= 40);

		// When every try failed the star goes to the off-screen position.
		if (ok == false) {
			tempPos = new Vector3 (0f, 1000f, 0f);
		}
		return tempPos;
	}
	
	public void StarPatternManagerSetDestiny(int p_direction)
	{
		starPatternManager.SetDestiny( p_direction );
	}

    /// <summary>
    /// Converts the screen edges to world space and scales them toward the world origin: 50%
    /// horizontally on the three listed generations, 70% on the rest, and 60% vertically on all.
    /// For example, world edges at x = -3 and 3 give a box from -2.1 to 2.1 at 70%.
    /// </summary>
    private void SetSpawnBox() {
        if (this.generation == iPhoneGeneration.iPhone5 || this.generation == iPhoneGeneration.iPhone5C || this.generation == iPhoneGeneration.iPhone5S) {
            this.spawnBox = new Vector4(Camera.main.ScreenToWorldPoint(Vector3.zero).x * 0.5f,
                                        Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x * 0.5f,
                                        Camera.main.ScreenToWorldPoint(Vector3.zero).y * 0.6f,
                                        Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y * 0.6f);
        }
        else {
            this.spawnBox = new Vector4(Camera.main.ScreenToWorldPoint(Vector3.zero).x * 0.7f,
                                        Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x * 0.7f,
                                        Camera.main.ScreenToWorldPoint(Vector3.zero).y * 0.6f,
                                        Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y * 0.6f);
        }
    }

#endregion

#region internal functions

// ################################################ CheckLineColision ################################################
	private bool CheckLineColision( bool p_dontTestFirst )
	{
		// Tests the newest segment (the last two points) against every earlier segment except the
		// one next to it, which shares an endpoint. So at least four points are needed before
		// there is anything to test.
		int tempLegnth = this.pointsList.Count;
		if( tempLegnth > 3 )
		{
			Vector2 tempA = new Vector2( pointsList[ tempLegnth - 2 ].x, pointsList[ tempLegnth - 2 ].y );
			Vector2 tempB = new Vector2( pointsList[ tempLegnth - 1].x, pointsList[ tempLegnth - 1].y );
			
			int tempI;
			// When a loop closes, the new point equals point 0, so segment 0 would touch it at
			// that shared endpoint and must be skipped.
			if( p_dontTestFirst )
			{
				tempI = 1;
			}
			else
			{
				tempI = 0;
			}
			
			for( ;tempI < tempLegnth -3; tempI++ )
			{
			
				Vector2 tempC = new Vector2( pointsList[tempI].x, pointsList[tempI].y );
				Vector2 tempD = new Vector2( pointsList[ tempI +1 ].x, pointsList[ tempI + 1 ].y );
				
				double tempr, tempq;
				
				// Parametric segment test: tempr is the position along CD and tempq the position
				// along AB, and the segments touch when both lie in [0, 1]. For example, A(2,2)
				// B(1,-1) C(0,0) D(2,0) gives den 6 and r = q = 0.667, a crossing at (1.33, 0).
				double tempden = (tempB.x - tempA.x) * (tempD.y - tempC.y) - (tempB.y - tempA.y) * (tempD.x - tempC.x);
				tempr = ((tempB.x - tempA.x) * (tempA.y - tempC.y) - (tempB.y - tempA.y) * (tempA.x - tempC.x))/tempden;
				tempq = ((tempD.x - tempC.x) * (tempA.y - tempC.y) - (tempD.y - tempC.y) * (tempA.x - tempC.x))/tempden;
				
				// Parallel segments give a zero denominator, so r and q become infinite or NaN,
				// fail the range test and are not reported.
				if( tempr >= 0 && tempr <= 1 && tempq >= 0 && tempq <= 1 )
				{
					return true;
				}
				
			}
		}

		return false;
	}

// ################################################ CreateStar() ################################################
	private void CreateStar()
	{
		this._tempStar = ((GameObject) UnityEngine.Object.Instantiate(this.starPrefab, Vector3.zero, Quaternion.identity)).GetComponent<Star>();
		
		this._tempStar.onStarGotSelected += (Star p_star) => {
            // Taps are ignored during the end-game fade, while the tutorial is open, and after a
            // loop has closed.
            if (GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen) {
                return;
            }
			if (!this.patternCompleted) {
				if (p_star.starBonusType == Star.StarBonusType.ASTEROID) {
					this.starStateHandler.ChangeStateToDead(p_star);
					this.starStateHandler.HandleStarState(p_star);
					this.ObstacleSelected(true);
				}
				else if (p_star.starBonusType == Star.StarBonusType.BLACKHOLE) {
					this.starStateHandler.ChangeStateToDead(p_star);
					this.starStateHandler.HandleStarState(p_star);
					this.ObstacleSelected(false);
				}
				else {
					p_star.SetPulse(false);
					this.AddPoint(p_star, false);
					// With the previous point available (z < 10), a line is drawn from this star
					// back to it at z 0.1.
					p_star.tempPosition = this.GetLastPoint();
					if (p_star.tempPosition.z < 10f) {
						p_star.SetLineRenderer(new Vector3(p_star.tempPosition.x, p_star.tempPosition.y, 0.1f));
					}
					p_star._selected = true;
				}
			    // Raised for every accepted tap, obstacles included.
			    if (this.onStarTapped != null) {
			        this.onStarTapped(this, p_star.starBonusType);
			    }
			}
		};
		this._tempStar.onStarGotSelectedAgain += (Star p_star) => {
            if (GUIEndGameFade.isFading || GUITutorialManager.isTutorialOpen) {
                return;
            }
			if (!this.patternCompleted) {
				this.CheckLoop(p_star);
			}
		};

	//	iPhone mod
		if (this._isIphone) {
			this._tempStar.transform.localScale = this.starScaleOnIphone;
		}

		this._tempStar.KInitialize();

		this.starsList.Add(this._tempStar);
		this.starStateHandler.HandleStarState(this._tempStar);
	}

    /// <summary>
    /// Self-rescheduling timer chain: while the free list is under the mode's cap (arcade or
    /// endurance), it waits, spawns one star and schedules itself again. Once the count check
    /// fails, the chain of timers ends.
    /// </summary>
    public void CreateStarAfter(float p_time) {
        if (MenusSceneManager.matchType == MatchManager.MatchType.ARCADE) {
            if (starsList.Count < GeneralBalancing.StarAmountInArcade) {
                KTimer.WaitSeconds(p_time, () => {
                    CreateStar();
                    CreateStarAfter(p_time);
                });
            }
        }
        else {
            if (starsList.Count < GeneralBalancing.StarAmountInEndurance) {
                KTimer.WaitSeconds(p_time, () => {
                    CreateStar();
                    CreateStarAfter(p_time);
                });
            }
        }
    }

// ################################################ UnselectStars() ################################################
	private void UnselectStars( bool p_unselectLast )
	{
        // Used when a new segment crosses the path. Every chained star returns to the free list,
        // and those still flagged as selected are marked as failed and sent back to their peak.
        foreach (Star star in this.selectedStarsList) {
            if (star.GetSelected()) {
                star._failedToCompletePattern = true;
                this.starStateHandler.ChangeStateToPeak(star, false);
                this.starStateHandler.HandleStarState(star);
            }
            this.starsList.Add(star);
        }

        this.selectedStarsList.Clear();
		
		// The last point belongs to the star whose tap caused the crossing; pointsList must not be
		// empty here.
		Vector2 tempVec = (Vector2)pointsList[pointsList.Count - 1];
		this.pointsList.Clear();

        SoundManager.instance.PlayStarTapSound(Star.StarBonusType.ASTEROID);
		if (this.onInGameMassageCall != null) {
			this.onInGameMassageCall(this, 2, 6);
		}
		if (this.onBrokeShape != null) {
	        this.onBrokeShape(this);
		}
		
		// That star is found by exact position and restarted as a one-star chain, so the player
		// can carry on from it.
		if (!p_unselectLast) {
			foreach (Star star in this.starsList) {
				if (star.transform.position.x == tempVec.x) {
					if (star.transform.position.y == tempVec.y) {
						this.starStateHandler.ChangeStateToSelected(star);
						this.starStateHandler.HandleStarState(star);
						star.SetSelected(true);
						if (star.gameObject.transform.position.x == tempVec.x) {
							if (star.gameObject.transform.position.y == tempVec.y) {
								this._tempFirstSelectedStar = star;
							}
						}
					}
				}
			}
			this.pointsList.Add( tempVec );
			this._firstSelectedStar = this._tempFirstSelectedStar;
			
			this.selectedStarsList.Add(this._firstSelectedStar);
			this.starsList.Remove(this._firstSelectedStar);
			
			this.starsList.Remove(this._firstSelectedStar);

            this.selectedStarsList[0].SetPulse(false);
		}

	}
	
// ################################################ CompleteStarLoop ################################################
	private void CompleteStarLoop()
	{
		// The second-to-last point is the last distinct star, because the final point repeats the
		// first; this draws the closing line from the first star back to it.
		Vector3 tempVec = new Vector3( this.pointsList[ this.pointsList.Count - 2 ].x,
									   this.pointsList[ this.pointsList.Count - 2 ].y, 0f );
			
		this._firstSelectedStar.SetLineRenderer( tempVec );
	}
	
// ################################################ SendSelectedStarsToPatternManager ################################################
	private void SendSelectedStarsToPatternManager()
	{
			for(int j = 0; j < this.selectedStarsList.Count; j++ )
			{
				// The pulse texture is chosen from the chain length.
				this.selectedStarsList[j].SetPulseTexture( this.selectedStarsList.Count );
				this.selectedStarsList[j].SetPulse(false);
			}

			// The closing duplicate point is skipped, and each point takes the first
			// selected-state star at that exact position, so the pattern receives its stars in
			// path order.
			for (int j = 0; j < this.pointsList.Count - 1; j++) {
				for (int i = 0; i < this.selectedStarsList.Count; i++) {
					if (this.selectedStarsList[i].GetComponent<Star>().starState == Star.StarState.SELECTED &&
					   this.selectedStarsList[i].transform.position == this.pointsList[j]) {
						this.starsToRemove.Add(this.selectedStarsList[i]);
						this.starPatternManager.AddStarToList(this.selectedStarsList[i]);
						break;
					}
				}
			}
			
			this.starPatternManager.CreatePattern();

			this.selectedStarsList.Clear();
			
			// This must run before pointsList is cleared, because it reads the points.
			this.CompleteStarLoop();
		
		for (int i = 0; i < this.starsToRemove.Count; i++) {
			this.selectedStarsList.Remove(this.starsToRemove[i]);
		}
		
		this.starsToRemove.Clear ();
		this.pointsList.Clear();
	}
	
// ################################################ DeleteSelectedStars ################################################
	private void DeleteSelectedStars()
	{
		// Chained stars still in the selected state die, every chained star goes back to the free
		// list, and the chain is emptied.
		foreach (Star star in this.selectedStarsList) {
			if (star.GetComponent<Star>().starState == Star.StarState.SELECTED) {
				this.starStateHandler.ChangeStateToDead(star);
				this.starStateHandler.HandleStarState(star);
			}
			this.starsList.Add(star);
		}
		this.selectedStarsList.Clear();
		this.pointsList.Clear();
	}
#endregion
}
