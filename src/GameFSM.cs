/*
 * Runs a two-team, turn-based battle on a hex grid and serves as the shared hub that states,
 * buttons and AI reach through the static Instance. Start spawns each side's warriors from the
 * blackboard's roster and mission, wires their life bars and the player thumbnails, and gives team
 * 0 a Human input component and team 1 an AI one. It then adds the FSM and hands control to
 * statePreTurn. States such as StateChangeTeam read and change the teams array, selection and
 * camera helpers while the turn loop runs. Button clicks arrive through a static UI event hooked
 * at the end of Start and unhooked in OnDestroy. Camera moves share one tween, which user dragging
 * or scrolling cancels.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameFSM : MonoBehaviour {

	// references
	public GameUI ui;
	/// <summary>
	/// Start fills this as { playerTeam, enemyTeam }, so index 0 is the player side and index 1 the
	/// enemy side wherever teams are indexed, including warrior.team and
	/// StateChangeTeam.currentTeam.
	/// </summary>
	public Team[] teams;
	[HideInInspector] public StatePreTurn statePreTurn;
	public StateChangeTeam stateChangeTeam;
	public StateSelectTroop stateSelectTroop;
	public StateGameOver stateGameOver;
	public HexGrid hexGrid; // assigned from inspector
	public GameObject placeholderNode; // assigned from inspector
	[HideInInspector] public LineRenderer pathRenderer;
	[HideInInspector] public GameObject antenna;

	// vars
	public Team playerTeam = new Team();
	public Team enemyTeam = new Team();
	/// <summary>
	/// Cells currently tinted for the active warrior; ClearSelection resets the colour of only the
	/// cells it finds here before emptying the set.
	/// </summary>
	public HashSet<HexCell> selection = new HashSet<HexCell>();
	/// <summary>
	/// Shot objects gathered during targeting; ClearShoots deactivates them rather than destroying
	/// them, then empties the list.
	/// </summary>
	[HideInInspector] public List<GameObject> shoots = new List<GameObject>();

	// internal vars
	[HideInInspector] public FSM fsm {
		get; private set;
	}
	/// <summary>
	/// The one camera tween in flight, or null; MoveCamera replaces it, MoveCameraIfOutsideViewport
	/// will not start while it is set, and Update kills it on user input.
	/// </summary>
	private Tweener cameraTweener;

	/// <summary>
	/// Raised from RemoveWarrior with the team index and the warrior just taken out of that team.
	/// </summary>
	public event Action<int, Warrior> OnWarriorKilled;
	public static GameFSM Instance { get; private set; }

	private void Awake() {
		// Set in Awake so that other components can reach this object through Instance from their
		// own Start; a second GameFSM's Awake would overwrite it.
		Instance = this;
	}

	private void OnDestroy() {
		Instance = null;
		// ChangeSpeed alters the global time scale, so it is restored here, and the static button
		// event is unhooked so that it stops calling into this destroyed object.
		Time.timeScale = 1;
		UIButtonClick.onAnyButtonClick -= OnButtonClicked;
	}

#region START-UP

	private List<WarriorThumbnail> thumbnails = new List<WarriorThumbnail>();

	private void Start() {
		
		// destroy temp nodes
		if( SceneManager.sceneCount != 1 ) {
			// When more than one scene is loaded, the placeholder is removed and the grid's
			// draggable camera is pointed at the main camera and at the CameraLimits found in the
			// loaded scenes.
			Destroy( placeholderNode );
			DragableCamera cam = hexGrid.GetComponent<DragableCamera>();
			cam.cam = Camera.main;
			cam.cameraLimits = FindObjectOfType<CameraLimits>();
		}

		MusicManager.Play(ui.music);

		// fill references
		teams = new Team[] { playerTeam, enemyTeam };
		ui.teams = new GameUI.Team[] { ui.playerTeam, ui.enemyTeam };

		// create warriors
		Vector3[] avgPos = new Vector3[2];
		// The round label starts at 1 out of the blackboard's round count; StateChangeTeam
		// advances it.
		ui.roundText.text = string.Format("1/{0}", WarRobotsBlackboard.Instance.numRounds);
		MissionConfig mission = WarRobotsBlackboard.Instance.mission;
		for( int t = 0; t < 2; t++ ) {
			Vector2[] points = t == 0 ? mission.playerPoints : mission.enemyPoints;
			List<Warrior> warriors = teams[ t ].warriors;
			// Team 0 uses the player's roster and team 1 the mission's enemy list; the loop stops
			// when either the roster or the spawn points run out, so 6 warriors and 4 points place
			// only the first 4.
			List<WarRobotsBlackboard.WarriorDef> source = t == 0 ? WarRobotsBlackboard.Instance.warriors : mission.enemies;
			// One copied material, tinted blue, is shared by every player thumbnail created below.
			Material mat = new Material( ui.thumbnailPrefab.GetComponent<WarriorThumbnail>().materialNormal );
			mat.color = WarRobotsTools.ThumbnailBlue;
			for( int i = 0; i < source.Count && i < points.Length; i++ ) {
				
				// instantiate
				HexCell cell = hexGrid.GetCell( new HexCoordinates( (int) points[ i ].x, (int) points[ i ].y ) );
				// Indexing warriors[ i ] right after Add relies on the team list starting empty,
				// so warriors[ i ] is always the warrior just created.
				warriors.Add( Instantiate( source[ i ].prefab, cell.transform.position, Quaternion.identity ).GetComponent<Warrior>() );
				warriors[ i ].level = source[ i ].level;
				// The life bar is parented to the warrior, reset to identity rotation, moved onto
				// the UI layer and raised 3.72 units; the shield bar is the ShieldBar child inside
				// it.
				warriors[ i ].lifeBar = GameObjectExtensions.InstantiateOnParent( ui.lifeBarPrefab, warriors[ i ].gameObject ).GetComponent<LifeBar>();
				warriors[ i ].lifeBar.transform.rotation = Quaternion.identity; // reset rot
				warriors[ i ].lifeBar.gameObject.ChangeLayerRecursively( LayerMask.NameToLayer("UI") );
				warriors[ i ].lifeBar.transform.Translate(Vector3.up * 3.72f);
				warriors[ i ].lifeBar.Set( warriors[ i ].JustLife, 20);
				LifeBarIcons lifeBarIcon = warriors[i].lifeBar.GetComponent<LifeBarIcons>();
				lifeBarIcon.SetClass(warriors[i].warriorClass);
				warriors[ i ].shieldBar = warriors[ i ].lifeBar.transform.Find( "ShieldBar" ).GetComponent<LifeBar>();
				warriors[ i ].SetCell( cell );
				warriors[ i ].transform.localPosition = Vector3.zero; // reset pos
				warriors[ i ].team = t;
				warriors[ i ].AddSelector( ui.selectorPrefab );
				// Summed here and divided by the team size after the loop to give each team's
				// centre, which the other team's warriors turn to face.
				avgPos[ t ] += cell.transform.position;

				// ui
				if( t == 0 ) {
					// Only player warriors get a thumbnail; thumbnails are collected in spawn
					// order and laid out by SortThumbnails.
					WarriorThumbnail thumbnail = Instantiate( ui.thumbnailPrefab ).GetComponent<WarriorThumbnail>();
					thumbnail.gameObject.name = "Thumbnail" + i;
					thumbnail.materialNormal = mat;
					thumbnail.transform.SetParent( ui.thumbnailsPivot, false );
					thumbnail.Set( warriors[ i ] );
					thumbnails.Add( thumbnail );
					thumbnail.SetBlackAndWhite( false );
				}
			}

			// color
			this.DoOnNextFrame(()=>{
				// This is scheduled from inside the team loop and runs a frame later, after both
				// teams exist. Each enemy skinned mesh gets its own material copy before the red
				// tint, so the tint lands on that copy.
				for( int j = 0; j < teams[ 1 ].warriors.Count; j++ ) {
					foreach( SkinnedMeshRenderer skin in teams[ 1 ].warriors[ j ].GetComponentsInChildren<SkinnedMeshRenderer>() ) {
						skin.material = new Material( skin.sharedMaterial );
						skin.sharedMaterial.SetColor( "_Color", new Color( 0.57254905f, 0.08627451f, 0.08627451f ) );
					}
				}
			});

			// competitor type
			switch( t == 0 ? Team.Input.Human : Team.Input.AI ) {
				// The switch always picks Human for team 0 and AI for team 1; the chosen component
				// is added to this GameObject and then told its team index.
				case Team.Input.Human:
					teams[ t ].input = Team.Input.Human;
					teams[ t ].teamInput = gameObject.AddComponent<Human>();
					break;
				case Team.Input.AI:
					teams[ t ].input = Team.Input.AI;
					teams[ t ].teamInput = gameObject.AddComponent<AI>();
					break;
			}
			teams[ t ].teamInput.team = t;
			// The AI toggle shows Play while the team is human-controlled and Pause while it is
			// AI-controlled; ChangeAuto keeps the same pairing.
			ui.teams[ t ].AIButton.transform.Find( "Play" ).gameObject.SetActive( teams[ t ].input == Team.Input.Human );
			ui.teams[ t ].AIButton.transform.Find( "Pause" ).gameObject.SetActive( teams[ t ].input == Team.Input.AI );
    }

    // order thumbnails
    SortThumbnails( false );

		// orientate camera
		Camera.main.transform.RotateAround( new Vector3( 28.8f, 25.7f, 12.6f ), Vector3.up, WarRobotsBlackboard.Instance.mission.orientation );
		// Each team's summed spawn positions become its average; warriors then face the opposing
		// average, with (t + 1) % 2 picking the other index.
		avgPos[ 0 ] /= teams[ 0 ].warriors.Count;
		avgPos[ 1 ] /= teams[ 1 ].warriors.Count;
		for( int t = 0; t < 2; t++ ) {
			foreach( Warrior warrior in teams[ t ].warriors ) {
				warrior.transform.rotation = Quaternion.LookRotation( avgPos[ ( t + 1 ) % 2 ] - warrior.transform.position );
			}
		}

		// power ups
		ui.warriorSelector.SetActive( false );
		for( int i = 0; i < ui.powerUpButtons.Length; i++ ) {
			ui.powerUpButtons[ i ].gameObject.SetActive( false );
		}
		// One shared line renderer for path previews is created inactive, and the antenna is
		// parented under it so that deactivating the renderer's object hides both.
		pathRenderer = Instantiate( ui.lineRendererPrefab ).GetComponent<LineRenderer>();
		pathRenderer.gameObject.SetActive( false );
		antenna = Instantiate( ui.antennaPrefab );
		antenna.transform.parent = pathRenderer.transform;

		// start event queue
		fsm = gameObject.AddComponent<FSM>();
		// The FSM component only exists from this point, so fsm is null for anything that reads it
		// before Start finishes.
		fsm.ChangeState( statePreTurn, 1 );

		// start on color team 0 head
		Instance.MoveCamera( teams[ 0 ].warriors[ 0 ].transform.position, 0f );

		// button events
		UIButtonClick.onAnyButtonClick += OnButtonClicked;

		// analytics
		AnalyticsManager analyticsManager = AnalyticsManager.Instance;
		// The mission id joins the mission name and the current UTC time, so repeated runs of the
		// same mission get different ids.
		analyticsManager.missionID = WarRobotsBlackboard.Instance.mission.name + "--" + DateTime.UtcNow.ToString();
		analyticsManager.MissionStarted( 1 );
	}

	/// <summary>
	/// Centres the thumbnails 90 units apart around the pivot's origin: with 3 thumbnails they sit
	/// at x -90, 0 and 90. The animate flag chooses a 1 second tween or an immediate move.
	/// </summary>
	private void SortThumbnails( bool animate ) {
		Vector3 pos = Vector3.zero + Vector3.left * Mathf.Clamp( thumbnails.Count - 1, 0, Int32.MaxValue ) * 90f * 0.5f;
		for( int i = 0; i < thumbnails.Count; i++ ) {
			thumbnails[ i ].transform.DOLocalMove( pos + Vector3.right * 90f * i, animate ? 1f : 0f );
		}
	}

	public void ClearShoots() {
		foreach( GameObject s in shoots ) {
			s.SetActive( false );
		}
		shoots.Clear();
	}

	/// <summary>
	/// Returns every selected cell to normal colour and empties the set; passing false skips the
	/// grid mesh rebuild and leaves it to the caller. Shots are cleared as well.
	/// </summary>
	public void ClearSelection( bool rebuildMesh = true ) {
		foreach( HexCell cell in selection ) {
			cell.SetColor( hexGrid, HexCell.CellColor.Normal );
		}
		selection.Clear();
		if( rebuildMesh ) {
			hexGrid.RefreshMesh( false );
		}
		ClearShoots();
	}

#endregion // START-UP

#region DRAGABLE UI BUTTONS

	public void Reset() {
		// Reloads the active scene by name, so the battle restarts from Awake and Start.
		SceneManager.LoadScene( SceneManager.GetActiveScene().name );
	}

	/// <summary>
	/// Dispatches by button id; ids not listed here are ignored.
	/// </summary>
	public void OnButtonClicked( string _id, UIButtonClick _button ) {
		if( _id == "changeTurn" ) {
			ChangeTurn();
		} else if( _id == "changeSpeed" ) {
			ChangeSpeed( _button.GetComponentInChildren<Text>() );
		} else if( _id == "changePlayerAuto" ) {
			ChangeAuto( 0 );
		} else if( _id == "changeEnemyAuto" ) {
			ChangeAuto( 1 );
		} else if( _id == "showSettings" ) {
			ShowSettings();
		}
	}

#endregion

#region ADDITIONAL BUTTONS

	public void ChangeTurn() {
		stateSelectTroop.ForceTurnEnd();
	}

	/// <summary>
	/// Cycles the game speed 1, 2, 3, back to 1, and writes x1, x2 or x3 on the clicked button's
	/// label.
	/// </summary>
	public void ChangeSpeed( Text _text ) {
		Time.timeScale = Time.timeScale + 1;
		if( Time.timeScale > 3f ) {
			Time.timeScale = 1f;
		}
		_text.text = "x" + (int) Time.timeScale;
	}

	/// <summary>
	/// Toggles a team between human and AI control. Switching to Human only flips the input flag;
	/// StateChangeTeam swaps the AI component for a Human one at the next change of team.
	/// </summary>
	public void ChangeAuto( int _team ) {
		Team team = teams[ _team ];
		GameUI.Team uiTeam = ui.teams[ _team ];
		if( team.input == Team.Input.AI ) {
			uiTeam.AIButton.transform.Find( "Play" ).gameObject.SetActive( true );
			uiTeam.AIButton.transform.Find( "Pause" ).gameObject.SetActive( false );
			team.input = Team.Input.Human;
		} else {
			uiTeam.AIButton.transform.Find( "Play" ).gameObject.SetActive( false );
			uiTeam.AIButton.transform.Find( "Pause" ).gameObject.SetActive( true );
			team.input = Team.Input.AI;
			// A Human component is replaced only once the turn-end lock is free: the lock is
			// taken, the selection is cleared without a mesh rebuild, and a one-shot handler is
			// attached before the lock is released.
			if( team.teamInput.GetType() == typeof(Human) ) {
				stateSelectTroop.turnEndLock.Lock();
				stateSelectTroop.ClearSelection( false );
				Action<LockCounter> changeToAI = null;
				// The handler unsubscribes itself first so that it runs once, then rechecks the
				// component type in case it has already changed.
				changeToAI = ( _l ) => {
					stateSelectTroop.turnEndLock.OnUnlocked -= changeToAI;
					if( team.teamInput.GetType() == typeof(Human) ) {
						Destroy( team.teamInput );
						team.teamInput = gameObject.AddComponent<AI>();
						team.teamInput.team = _team;
						// If this team is the one currently choosing troops, the new AI starts
						// acting right away instead of waiting for the next turn.
						if( fsm.currentState == stateSelectTroop && stateChangeTeam.currentTeam == _team ) {
							team.teamInput.OnTurnStart();
						}
					}
				};
				stateSelectTroop.turnEndLock.OnUnlocked += changeToAI;
				stateSelectTroop.turnEndLock.Unlock( false );
			}
		}
	}

	public void ShowSettings() {
		SettingsPopup.Show("SettingsPopup");
	}

#endregion // ADDITIONAL BUTTONS

#region CALL BACKS

	/// <summary>
	/// Detaches the warrior and drops it from its team list. On the enemy side the counter shows
	/// kills out of the mission's enemy total, so 5 enemies with 2 left reads 3/5.
	/// </summary>
	public void RemoveWarrior( int _team, Warrior _warrior ) {
		_warrior.transform.parent = null;
		teams[ _team ].warriors.Remove( _warrior );
		if (_team == 1) {
			int enemiesTotal = WarRobotsBlackboard.Instance.mission.enemies.Count;
			Instance.ui.enemiesText.text = string.Format("{0}/{1}",enemiesTotal- teams[1].warriors.Count, enemiesTotal);
		}
		if( _warrior.thumbnail != null ) {
			_warrior.thumbnail.MarkAsDead();
		}
		OnWarriorKilled.SafeInvoke( _team, _warrior );
	}

#endregion CALL BACKS

#region SELECTION

	public HashSet<HexCell> GetMovableCells( Warrior _warrior ) {
		HashSet<HexCell> cells = new HashSet<HexCell>();
		if( _warrior.moveDone ) {
			cells.Add( _warrior.GetCell() );															// for manual control, if warrior has already moved, show only his current position
		} else {
			Transform parent = _warrior.transform.parent;													// temporarily reparent the warrior to cancel self influence
			_warrior.transform.SetParent( hexGrid.GetCell( _warrior.transform.position ).transform );
			hexGrid.GetCells( cells, _warrior.GetCell(), _warrior.movement, 2, new HexGrid.MovementCellValidator( _warrior.jump ) );		// find all teams' positions (avoid obstacles and other units)
			_warrior.transform.SetParent( parent );
		}
		return cells;
	}

	/// <summary>
	/// Collects the attack outcome for every cell in the power-up's range when fired from _cell. An
	/// entry is kept when it succeeds with damage, or when it fails and includeFails is set.
	/// </summary>
	public HashSet<PowerUp.HexAttackInfo> GetAttackableCells( Warrior _warrior, HexCell _cell, PowerUp _powerUp, bool includeFails = false ) {
		// get cells for current range
		HashSet<HexCell> cells = new HashSet<HexCell>();
		_powerUp.GetRangeCells( hexGrid, _warrior, _cell, cells );

		// calculate damages for the current range cells
		PowerUp.HexAttackInfo taunted = null;
		HashSet<PowerUp.HexAttackInfo> attackableCells = new HashSet<PowerUp.HexAttackInfo>();
		foreach( HexCell c in cells ) {
			var aInfo = _powerUp.GetAttackInfo( hexGrid, _warrior, _cell, c, includeFails );
			if( (!aInfo.fail && aInfo.damages.Count > 0 ) || (aInfo.fail && includeFails) ) {
				attackableCells.Add( aInfo );
				// A successful hit whose impact cell holds an enemy with taunt becomes the forced
				// target; if several do, the last one met in set order wins.
				Warrior other = hexGrid.GetCell(aInfo.impactEnd).GetComponentInChildren<Warrior>();
				if (!aInfo.fail && other != null && other.team != _warrior.team && other.taunt) {
					taunted = aInfo;
				}

			}
		}

		// When there is a taunted target, the result narrows to that single entry, or, with
		// includeFails, every other entry stays but is marked failed.
		if (taunted != null) {
			if (includeFails) {
				foreach (var info in attackableCells) {
					info.fail = (info != taunted);
				}
			}
			else {
				attackableCells.Clear();
				attackableCells.Add(taunted);
			}
		}

		return attackableCells;															// return influenced hexcells
	}

#endregion

#region OTHER

	public void Update() {
		// A running camera tween is cancelled as soon as the user drags or scrolls, so manual
		// control takes priority.
		if( cameraTweener != null ) {
			if( IsDragableCameraDragging() || Input.GetAxis( "Mouse ScrollWheel" ) != 0 ) {
				cameraTweener.Kill();
				cameraTweener = null;
			}
		}
	}

	private bool IsDragableCameraDragging() {
		DragableCamera cam = hexGrid.GetComponent<DragableCamera>();
		return cam.IsDragging();
	}

	/// <summary>
	/// Finds where the screen-centre ray meets the horizontal plane through _target and tweens the
	/// camera by the difference, so _target ends at screen centre with rotation unchanged. While
	/// dragging, nothing moves and _onDone is never called.
	/// </summary>
	public void MoveCamera( Vector3 _target, float time = 1f, Action _onDone = null ) {
		if( !IsDragableCameraDragging() ) {
			Plane ground = new Plane( Vector3.up, _target );
			Ray screenCenter = Camera.main.ViewportPointToRay( Vector3.one * 0.5f );
			float distCenterToGround;
			ground.Raycast( screenCenter, out distCenterToGround );
			if( cameraTweener != null ) {
				cameraTweener.Kill();
			}
			cameraTweener = Camera.main.transform.DOMove( Camera.main.transform.position + _target - screenCenter.GetPoint( distCenterToGround ), time ).OnComplete( () => {
				cameraTweener = null;
				_onDone.SafeInvoke();
			});
		}
		else {
			Debug.Log("Camera is locked");
		}
	}

	public void MoveCameraIfOutsideViewport( Vector3 _target, float time = 1f, float minZoom = 25f ) {
		Vector3 p = Camera.main.WorldToViewportPoint( _target );
		// Acts only when no camera tween is running, the user is not dragging and the target lies
		// outside safeRect. The camera is moved temporarily to measure, then put back at origPos
		// and tweened.
		if( cameraTweener == null && !IsDragableCameraDragging() && !safeRect.Contains( p ) ) {
		Vector3 origPos = Camera.main.transform.position;

		// manual zoom by optimal size
		Vector3 target = origPos;
		// A camera lower than minZoom is pulled back along its view axis until it reaches that
		// height: at y 15, with the backward direction 30° above horizontal, shift = 10 / sin 30°
		// = 20.
		if (target.y < minZoom) {
			float shift = (minZoom - target.y) / Mathf.Sin(Mathf.Deg2Rad * (90f - Vector3.Angle(Vector3.up, -Camera.main.transform.forward)));
			Camera.main.transform.Translate(new Vector3(0, 0, -shift), Space.Self);
			p = Camera.main.WorldToViewportPoint(_target);
			target = Camera.main.transform.position;
		}
		// properly move target inside safe rect
		if( !safeRect.Contains( p ) ) {
			Plane ground = new Plane( Vector3.up, _target );
			Ray safePoint = Camera.main.ViewportPointToRay( GetClosestViewportPoint( p ) );
		    float distCenterToGround;
			ground.Raycast( safePoint, out distCenterToGround );
			target = target - safePoint.GetPoint( distCenterToGround ) + _target;
		}
		Camera.main.transform.position = origPos;
		if( target != origPos ) {
		    cameraTweener = Camera.main.transform.DOMove( target, time ).OnComplete( () => {
		        cameraTweener = null;
		    } );
		}
	}
	}

	/// <summary>
	/// Viewport region treated as well in view: x from 0.15 to 0.85 and y from 0.3 to 0.8.
	/// </summary>
	private Rect safeRect = new Rect( 0.15f, 0.3f, 0.7f, 0.5f );

	/// <summary>
	/// Clamps each axis into safeRect; a point already inside comes back unchanged, and z is kept
	/// for ViewportPointToRay.
	/// </summary>
	private Vector3 GetClosestViewportPoint( Vector3 viewportPoint ) {
		viewportPoint.x = Mathf.Min( viewportPoint.x, safeRect.xMax );
		viewportPoint.x = Mathf.Max( viewportPoint.x, safeRect.xMin );
		viewportPoint.y = Mathf.Min( viewportPoint.y, safeRect.yMax );
		viewportPoint.y = Mathf.Max( viewportPoint.y, safeRect.yMin );
		return viewportPoint;
	}

#endregion

#region TEAM

	/// <summary>
	/// Per-side state: input records who should control the team and teamInput is the component
	/// actually driving it. The two can differ until ChangeAuto or StateChangeTeam swaps the
	/// component, and warriors shrinks as RemoveWarrior drops units.
	/// </summary>
	public class Team {

		public enum Input {
			Human,
			AI
		}

		public Input input;
		public TeamInput teamInput;
		public List<Warrior> warriors = new List<Warrior>();
	}

#endregion

}
