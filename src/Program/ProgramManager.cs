/*
 * Edits, records and plays back a list of timed movement cells shown in a scrolling grid. Each
 * cell's number is its list index plus one; Delete_Cell depends on that, and ResortingLogicCell
 * restores it from the cells' heights. Start_ProgramPlay resets the counters, then
 * Update_ProgramPlay waits out each cell's time in hundredths of a second before Play_NextCell
 * turns its move into one of _main's click flags for the current control mode. Recording, playback
 * and twin control exclude one another, and both recording and playback turn off cell and
 * scrollbar colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgramManager : MonoBehaviour {

	public main				_main;
	/// <summary>
	/// Vertical step between cells; cell n is placed at y -56*(n-1), so the 4th cell sits at -168.
	/// </summary>
	protected float			_fCellOffsetY = -56;
	public Transform 		_trGrid;
	public GameObject		_goCellTemp;
	public List<Each_Cell>	_lstCell;


	///////////////

	public Each_Cell		_scrSelectCell;
	public GameObject		_goCellEdit;
	public UILabel			_lblTimeBox;

	//scrollbar
	public UIScrollBar		_scrollCell;
	public BoxCollider		_colScrollBox;
	public BoxCollider		_colScrollThumb;

	//rec_play
	public UISprite			_spr_REC;
	public bool				_bIsREC;
	public UILabel			_lblREC;
	public UISprite			_sprCN_REC;
	/// <summary>
	/// Recorded duration in seconds; Set_CellData stores it in hundredths.
	/// </summary>
	public float			_fREC_Time;

	public bool				_bIsProgramPlay;
	/// <summary>
	/// Duration of the next cell to trigger, in hundredths of a second.
	/// </summary>
	public float			_fPlayTimeCheck;
	/// <summary>
	/// Seconds spent so far on the current cell; reset to 0 whenever a cell triggers.
	/// </summary>
	public float			_fCurPlayTime;
	/// <summary>
	/// One-based index of the next cell to trigger; a value past the list end ends playback.
	/// </summary>
	public int				_nPlayCellNumber = 1;
	public UISprite			_spr_Play;
	public UILabel			_lblPlay;
	public UISprite			_sprCN_Play;

	public GameObject		_goTimeBar;
	public Transform		_trGauge;
	/// <summary>
	/// Sum of all cell times in seconds, used to scale the overall gauge.
	/// </summary>
	protected float			_fTotalTime;
	protected float			_fCurTime;
	public Transform		_trCellGrid;

	public UILabel			_lblCurNum;
	public UILabel			_lblTotalNum;

	public GameObject		_goPlayMark;
	public Transform		_trEachGauge;
	public GameObject		_goCellStart;

	///////////////

	void Start () {
		
		_goCellEdit.SetActive (false);
	}

	//Cell Edit
	public void Add_Cell(){
		// The list is capped at 300 cells; calls beyond that are ignored.
		if(_lstCell.Count >= 300)
			return;

		GameObject goCell = (GameObject)Instantiate (_goCellTemp);
		Each_Cell scrCell = goCell.GetComponent<Each_Cell> ();
		
		goCell.transform.parent = _trGrid;
		goCell.transform.localScale = Vector3.one;
		// Placed below the existing cells and numbered Count+1 before it is added, which keeps
		// numbers equal to list index plus one.
		goCell.transform.localPosition = new Vector3(0, _fCellOffsetY * _lstCell.Count, 0);
		scrCell._ProgramManager = this;
		scrCell.Set_Number (_lstCell.Count + 1);
		_lstCell.Add (scrCell);

		scrCell.SelectMark ();


		// Up to 5 cells the scroll stays at the top; past that it jumps to the bottom after a 0.1
		// s delay.
		if(_lstCell.Count <= 5){
			CellPosition_Top();


		}else if(_lstCell.Count > 5){
			Invoke("CellPosition_Bottom", 0.1f);
		}
		
	}

	public void Delete_Cell(){
		if(_scrSelectCell == null)
			return;

		// Uses the cell's number as its list index, so numbering must match list order.
		_lstCell.RemoveAt (_scrSelectCell._nNumber - 1);
		_scrSelectCell._UIDragDropItem.OnDragDropStart ();


		Destroy (_scrSelectCell.gameObject);
		// Renumbers the remaining cells; the destroyed one is already out of the list.
		ResortingLogicCell ();

		_scrSelectCell = null;
		_goCellEdit.SetActive(false);

		if(_lstCell.Count <= 5){
			Invoke("CellPosition_Top", 0.2f);
		}
	}

	/// <summary>
	/// Destroys every cell, clears the selection and scrolls back to the top after 0.2 s.
	/// </summary>
	public void Delete_AllCells(){
		foreach(Each_Cell scrCell in _lstCell){
			Destroy(scrCell.gameObject);
		}
		
		_lstCell.Clear ();

		_scrSelectCell = null;
		_goCellEdit.SetActive(false);

		Invoke("CellPosition_Top", 0.2f);
	}

	void CellPosition_Top(){
		_scrollCell.value = 0.0f;
	}

	void CellPosition_Bottom(){
		_scrollCell.value = 1.0f;
	}

	public void ResortingLogicCell(){
		// Sorts by local y ascending, then reverses so the highest cell comes first; cells at y 0,
		// -56 and -112 get numbers 1, 2 and 3.
		_lstCell.Sort (compare);
		_lstCell.Reverse ();
		
		for(int i = 0; i < _lstCell.Count; ++i){
			_lstCell[i].Set_Number(i + 1);
		}
	}


	public int compare(Each_Cell _pA, Each_Cell _pB){
		// Orders cells by local y, lowest first.
		return _pA.gameObject.transform.localPosition.y.CompareTo(_pB.gameObject.transform.localPosition.y);
	}

	public void DeselectCurCell(){
		if(_scrSelectCell != null)
			_scrSelectCell.DeselectMark ();
	}

	//Each Edit
	public void SetMoveArrow_Up(){
		_scrSelectCell.SetMoveArrow (EMove.UP);
	}

	public void SetMoveArrow_Down(){
		_scrSelectCell.SetMoveArrow (EMove.DOWN);
	}

	public void SetMoveArrow_Left(){
		_scrSelectCell.SetMoveArrow (EMove.LEFT);
	}

	public void SetMoveArrow_Right(){
		_scrSelectCell.SetMoveArrow (EMove.RIGHT);
	}

	public void SetMoveArrow_Forward(){
		_scrSelectCell.SetMoveArrow (EMove.FORWARD);
	}

	public void SetMoveArrow_Backward(){
		_scrSelectCell.SetMoveArrow (EMove.BACKWARD);
	}

	public void SetMoveArrow_LeftTurn(){
		_scrSelectCell.SetMoveArrow (EMove.LEFT_TURN);
	}

	public void SetMoveArrow_RightTurn(){
		_scrSelectCell.SetMoveArrow (EMove.RIGHT_TURN);
	}

	public void SetMoveArrow_ResetYaw(){
		_scrSelectCell.SetMoveArrow (EMove.RESET_YAW);
	}

	public void SetMoveArrow_Landing(){
		_scrSelectCell.SetMoveArrow (EMove.LANDING);
	}

	public void Set_OnOff(){
		_scrSelectCell.Set_OnOffToggle();
	}

	public void Set_Time(){		
		// An empty box gives time 0; other text goes through int.Parse, which throws
		// FormatException if it is not an integer.
		if(_lblTimeBox.text == ""){
			_scrSelectCell.Set_Time(0);
		}else{
			_scrSelectCell.Set_Time(int.Parse(_lblTimeBox.text));
		}
	}




	/////////////////////////////////////
	/// 
	/// rec / play
	/// 
	/////////////////////////////////////

	public void REC(){
		// Ignored during playback or twin control; otherwise it toggles recording.
		if(_bIsProgramPlay)
			return;

		if(_main._GroupControlManager._bIsTwinControl)
			return;
		
		if(!_bIsREC){
			REC_Start();
		}else{
			REC_Stop ();
		}
	}

	public void REC_Start(){
		// Recording hides Play and the cell group and turns off cell colliders, so cells can't be
		// edited while it runs.
		_bIsREC = true;
		_spr_REC.enabled = true;
		_lblREC.text = "Stop";
		_sprCN_REC.spriteName = "CN_Stop";
		_main._goBtn_Play.SetActive (false);
		_main._goGrp_Cell.SetActive (false);
		_goCellEdit.SetActive (false);

		DisableCell ();
	}

	public void REC_Stop(){
		_bIsREC = false;
		_spr_REC.enabled = false;
		_lblREC.text = "Record";
		_sprCN_REC.spriteName = "CN_Record";
		_main._goBtn_Play.SetActive (true);
		_main._goGrp_Cell.SetActive (true);
		_goCellEdit.SetActive (true);

		EnableCell ();
	}

	public void Set_CellData(EMove p_Move, bool p_On){
		if(_lstCell.Count >= 300)
			return;
		
		Add_Cell ();
		
		// Seconds become rounded hundredths, so 1.234 s is stored as 123.
		_scrSelectCell.Set_Time ((int)Mathf.Round(_fREC_Time * 100));
		_scrSelectCell.SetMoveArrow (p_Move);
		_scrSelectCell.Set_OnOff (p_On);

		// The new cell's collider is turned off to match the other cells, which DisableCell turned
		// off while recording.
		_scrSelectCell._colCell.enabled = false;
	}


	public void Set_CellData(int p_Time, EMove p_Move, bool p_On){
		if(_lstCell.Count >= 300)
			return;
		
		Add_Cell ();
		// Unlike the overload above, the time is given directly in hundredths.
		_scrSelectCell.Set_Time (p_Time);
		_scrSelectCell.SetMoveArrow (p_Move);
		_scrSelectCell.Set_OnOff (p_On);
		
		_scrSelectCell._colCell.enabled = false;
	}

	/////////////////
	

	public void ProgramPlayToggle(){
		// Ignored during twin control; otherwise it toggles playback.
		if(_main._GroupControlManager._bIsTwinControl)
			return;

		if(_bIsProgramPlay)
			Finish_ProgramPlay();
		else
			Start_ProgramPlay();
	}

	public void Start_ProgramPlay(){
		// An empty list does not start playback.
		if(_lstCell.Count == 0)
			return;

		//1. cell disable
		DisableCell ();

		//2.initialize scrollbar
		CellPosition_Top ();

		//3.initialize variables
		DeselectCurCell ();
		_bIsProgramPlay = true;
		_nPlayCellNumber = 1;
		_fPlayTimeCheck = _lstCell [_nPlayCellNumber - 1]._nTime;		
		_fCurPlayTime = 0;

		_spr_Play.enabled = true;
		_lblPlay.text = "Stop";
		_sprCN_Play.spriteName = "CN_Stop";
		_main._goBtn_Record.SetActive(false);
		_main._goGrp_Cell.SetActive (false);
		_goCellEdit.SetActive (false);

		_goTimeBar.SetActive (true);
		_fCurTime = 0;
		_fTotalTime = 0;
		foreach(Each_Cell scrCell in _lstCell){
			// Cell times of 150 and 50 give a total of 2.0 s.
			_fTotalTime += scrCell._nTime * 0.01f ;
		}
		
		// A zero total is replaced by a tiny positive value so the gauge division in
		// Update_ProgramPlay never divides by zero.
		if(_fTotalTime <= 0)
			_fTotalTime = 0.000001f;

		_lblTotalNum.text = _lstCell.Count.ToString ();

		_goPlayMark.SetActive (true);
		_goCellStart.SetActive (true);
	}

	public virtual void Finish_ProgramPlay(){
		// Returns without stopping while recording.
		if(_bIsREC)
			return;

		//1. enable
		_bIsProgramPlay = false;
		EnableCell ();

		//2. control reset
		_main._bIsUp_Click = false;			_main._bIsDown_Click = false;
		_main._bIsLeft_Click = false;		_main._bIsRight_Click = false;
		_main._bIsW_Click = false;			_main._bIsS_Click = false;
		_main._bIsA_Click = false;			_main._bIsD_Click = false;
		


		_spr_Play.enabled = false;
		_lblPlay.text = "Play";
		_sprCN_Play.spriteName = "CN_Play";
		_main._goBtn_Record.SetActive(true);
		_main._goGrp_Cell.SetActive (true);
		
		_goTimeBar.SetActive (false);
		// Returns the cell grid to its resting height.
		_trCellGrid.localPosition = new Vector3(_trCellGrid.localPosition.x, 117f, 0);

		_goPlayMark.SetActive(false);
	}

	/// <summary>
	/// Turns off the collider of each cell and of the scrollbar box and thumb; EnableCell turns
	/// them back on.
	/// </summary>
	public void DisableCell(){
		foreach(Each_Cell scrCell in _lstCell){
			scrCell._colCell.enabled = false;
		}

		_colScrollBox.enabled = false;
		_colScrollThumb.enabled = false;
	}

	public void EnableCell(){
		foreach(Each_Cell scrCell in _lstCell){
			scrCell._colCell.enabled = true;
		}
		
		_colScrollBox.enabled = true;
		_colScrollThumb.enabled = true;

	}

	void Update () {
		Update_ProgramPlay ();

		Update_HotKey ();
	}

	private void Update_ProgramPlay(){
		if(!_bIsProgramPlay)
			return;

		// Each cell's action is applied only after its own time passes; once the counter passes
		// the end, playback stops on the next frame. With times 100 and 50 the actions fire at
		// about 1.0 s and 1.5 s.
		if(_nPlayCellNumber > _lstCell.Count){
			Finish_ProgramPlay ();
			return;
		}

		_fCurTime += Time.deltaTime;

		// The overall gauge is clamped at 1.
		float fScale = _fCurTime / _fTotalTime;
		if(fScale >= 1)
			fScale = 1;

		_trGauge.localScale = new Vector3 (fScale, 1, 1);




		// Shows how many cells have already been applied.
		_lblCurNum.text = (_nPlayCellNumber - 1).ToString();


		// Scrolls the grid one 56-unit row per cell: 86 for cell 1 and 198 for cell 3.
		_trCellGrid.localPosition = new Vector3(_trCellGrid.localPosition.x, 142f + (_nPlayCellNumber - 2) * 56, 0);


		float fTimeScale = 0;
		// A zero-time cell keeps its gauge at 0 to avoid dividing by zero, and it triggers in the
		// same frame.
		if(_fPlayTimeCheck == 0){
			fTimeScale = 0;

		}else{
			fTimeScale = _fCurPlayTime / (_fPlayTimeCheck * 0.01f);
		
		}

		_trEachGauge.localScale = new Vector3(fTimeScale, 1, 1);




		_fCurPlayTime += Time.deltaTime;
		if(_fCurPlayTime >= _fPlayTimeCheck * 0.01f){

			if(_nPlayCellNumber == 1){
				_goCellStart.SetActive (false);
			}


			// The frame's overshoot is added to the total, because _fCurTime keeps it while
			// _fCurPlayTime restarts at 0; a 1.0 s cell ending at 1.016 s adds 0.016.
			_fTotalTime += _fCurPlayTime - _fPlayTimeCheck * 0.01f;
			if(_nPlayCellNumber <= _lstCell.Count){
				Play_NextCell();
				
				_nPlayCellNumber++;
				
				// The next duration is loaded only if another cell exists.
				if(_lstCell.Count > (_nPlayCellNumber - 1)){
					_fPlayTimeCheck = _lstCell [_nPlayCellNumber - 1]._nTime;
				}
				
				_fCurPlayTime = 0;
			
			}
		}
	
	}

	protected virtual void Play_NextCell(){
		// Sets the flag to the cell's _bIsOn, so an off cell releases that key. Modes A and C send
		// UP and DOWN to the arrow keys and FORWARD and BACKWARD to W and S, while B and D swap
		// them. LEFT and RIGHT use the arrows in A and B and A and D in C and D, and turns do the
		// reverse. RESET_YAW and LANDING ignore _bIsOn.
		switch(_lstCell [_nPlayCellNumber - 1]._eCurMove){
		case EMove.UP:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsUp_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsW_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsUp_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsW_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
		
			}
			break;
		case EMove.DOWN:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsDown_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsS_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsDown_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsS_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
				
			}

			break;
		case EMove.LEFT:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsLeft_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsLeft_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsA_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsA_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
				
			}
			break;
		case EMove.RIGHT:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsRight_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsRight_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsD_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsD_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
				
			}
			break;
		case EMove.FORWARD:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsW_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsUp_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsW_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsUp_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
				
			}
			break;
		case EMove.BACKWARD:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsS_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsDown_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsS_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsDown_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			}
			break;
		case EMove.LEFT_TURN:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsA_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsA_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsLeft_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsLeft_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			}
			break;
		case EMove.RIGHT_TURN:
			switch(_main._eControlMode){
			case EMode.A:
				_main._bIsD_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.B:
				_main._bIsD_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.C:
				_main._bIsRight_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			case EMode.D:
				_main._bIsRight_Click = _lstCell [_nPlayCellNumber - 1]._bIsOn;
				break;
			}
			break;
		case EMove.RESET_YAW:
			_main.ResetYaw();
			break;
		case EMove.LANDING:
			_main.ProgramLanding();
			break;
		}
	}




	public void Update_HotKey(){
		// Blocked during playback or recording; Insert adds a cell and Delete removes the selected
		// one.
		if(_bIsProgramPlay || _bIsREC)
			return;

		//Add Cell
		if(Input.GetKeyDown(KeyCode.Insert)){
			Add_Cell();
		}

		//Delete Cell
		if(Input.GetKeyDown(KeyCode.Delete)){
			Delete_Cell();
		}
	}

}
