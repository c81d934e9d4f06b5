/*
 * Displays and edits one step of a program sequence: a step number, a time and a move command,
 * each shown through labels and sprites. SetMoveArrow switches which arrow and name are shown.
 * Picking the move the cell already has flips its Press/Release state instead. SelectMark makes
 * this cell the ProgramManager's single selected cell through the shared _scrSelectCell field.
 * Outside recording, it also opens the cell editor filled with this cell's time.
 */
using UnityEngine;

public class Each_Cell : MonoBehaviour {
    public ProgramManager _ProgramManager;

    public UIDragDropItem _UIDragDropItem;

    public UISprite _sprCell;
    public UISprite _sprSelectMark;

    public int _nNumber;
    public UILabel _lblNumber;

    public int _nTime;
    public UILabel _lblTime;

    public BoxCollider _colCell;

    public EMove _eCurMove;
    public UISprite _sprArrow_U;
    public UISprite _sprArrow_D;
    public UISprite _sprArrow_L;
    public UISprite _sprArrow_R;
    public UISprite _sprArrow_F;
    public UISprite _sprArrow_B;
    public UISprite _sprArrow_LT;
    public UISprite _sprArrow_RT;
    public UISprite _sprArrow_RY;
    public UISprite _sprArrow_TO;
    public UISprite _sprArrow_LD;

    public UILabel _lblMoveName;

    public GameObject _goGrpOnOffSet;
    public UISprite _sprOn;
    public UILabel _lblOnOff;

    public Each_Language[] _each_Language = new Each_Language[3];

    public UISprite _sprCN_ArrowName;
    public UISprite _sprCN_ResetYaw;
    public UISprite _sprCN_OnOff;

    /// <summary>
    /// Starts true; _sprOn, _lblOnOff and _sprCN_OnOff are kept in step with it by Set_OnOff and
    /// Set_OnOffToggle.
    /// </summary>
    public bool _bIsOn = true;

    // Use this for initialization
    void Start () {

    }

    public void Set_Number (int p_Number) {
        _nNumber = p_Number;
        _lblNumber.text = p_Number.ToString ();

        // The number doubles as the NGUI sprite depth, so a higher-numbered cell draws above
        // lower-numbered ones.
        _sprCell.depth = p_Number;
    }

    public void Set_Time (int p_Time) {
        _nTime = p_Time;
        // Time is stored as a whole number and shown divided by 100 with two decimals, so 150
        // displays as "1.50".
        _lblTime.text = string.Format ("{0:f2}", p_Time * 0.01f);
    }

    public void SetMoveArrow (EMove p_Move) {
        // Choosing the current move again only toggles Press/Release. RESET_YAW is excluded, so
        // choosing it twice re-runs the full display setup.
        if (_eCurMove == p_Move && p_Move != EMove.RESET_YAW) {
            Set_OnOffToggle ();
            return;
        }

        // A newly chosen move always starts in the Press state, whatever state the previous move
        // had.
        Set_OnOff (true);

        _eCurMove = p_Move;

        // Every arrow is hidden first so that exactly the one enabled in the switch is visible
        // afterwards.
        _sprArrow_U.enabled = false;
        _sprArrow_D.enabled = false;
        _sprArrow_L.enabled = false;
        _sprArrow_R.enabled = false;
        _sprArrow_F.enabled = false;
        _sprArrow_B.enabled = false;
        _sprArrow_LT.enabled = false;
        _sprArrow_RT.enabled = false;
        _sprArrow_RY.enabled = false;
        _sprArrow_TO.enabled = false;
        _sprArrow_LD.enabled = false;
        _sprCN_ArrowName.enabled = true;
        _sprCN_ResetYaw.enabled = false;

        // The on/off group is shown by default; the RESET_YAW and LANDING cases hide it again.
        _goGrpOnOffSet.SetActive (true);

        switch (p_Move) {
            case EMove.UP:
            _sprArrow_U.enabled = true;
            _lblMoveName.text = "Up";
            _sprCN_ArrowName.spriteName = "CN_Up";
            break;
            case EMove.DOWN:
            _sprArrow_D.enabled = true;
            _lblMoveName.text = "Down";
            _sprCN_ArrowName.spriteName = "CN_Down";
            break;
            case EMove.LEFT:
            _sprArrow_L.enabled = true;
            _lblMoveName.text = "Left";
            _sprCN_ArrowName.spriteName = "CN_Left";
            break;
            case EMove.RIGHT:
            _sprArrow_R.enabled = true;
            _lblMoveName.text = "Right";
            _sprCN_ArrowName.spriteName = "CN_right";
            break;
            case EMove.FORWARD:
            _sprArrow_F.enabled = true;
            _lblMoveName.text = "Forward";
            _sprCN_ArrowName.spriteName = "CN_Forward";
            break;
            case EMove.BACKWARD:
            _sprArrow_B.enabled = true;
            _lblMoveName.text = "Backward";
            _sprCN_ArrowName.spriteName = "CN_Backward";
            break;
            case EMove.LEFT_TURN:
            _sprArrow_LT.enabled = true;
            _lblMoveName.text = "Left\nTurn";
            _sprCN_ArrowName.spriteName = "CN_Left Turn";
            break;
            case EMove.RIGHT_TURN:
            _sprArrow_RT.enabled = true;
            _lblMoveName.text = "Right\nTurn";
            _sprCN_ArrowName.spriteName = "CN_Right Turn";
            break;
            case EMove.RESET_YAW:
            // What RESET_YAW shows depends on the first entry of the drone type array. A fighter
            // gets the reset-yaw arrow and sprite, a CoDrone or CoDrone2 gets Take Off, and any
            // other type enables no arrow and leaves the label text unchanged.
            if (_ProgramManager._main._eCurDroneType[0] == EDroneType.DRONE_FIGHTER) {
                _sprArrow_RY.enabled = true;
                _lblMoveName.text = "Reset Yaw /\nSensor Update";

                _sprCN_ArrowName.enabled = false;
                _sprCN_ResetYaw.enabled = true;
            } else if (_ProgramManager._main._eCurDroneType[0] == EDroneType.CODRONE || _ProgramManager._main._eCurDroneType[0] == EDroneType.CODRONE2) {
                _sprArrow_TO.enabled = true;
                _lblMoveName.text = "Take Off";

                _sprCN_ArrowName.enabled = true;
                _sprCN_ResetYaw.enabled = false;
                _sprCN_ArrowName.spriteName = "CN_Take Off";
            }

            _goGrpOnOffSet.SetActive (false);
            break;
            case EMove.LANDING:
            _sprArrow_LD.enabled = true;
            _lblMoveName.text = "Landing";

            _sprCN_ArrowName.enabled = true;
            _sprCN_ResetYaw.enabled = false;
            _sprCN_ArrowName.spriteName = "CN_Landing";

            _goGrpOnOffSet.SetActive (false);
            break;
            // Unlisted moves display as Up, but _eCurMove still holds the value that was passed
            // in.
            default:
                _sprArrow_U.enabled = true;
                _lblMoveName.text = "Up";
                _sprCN_ArrowName.spriteName = "CN_Up";
            break;
        }
    }

    /// <summary>
    /// Uses the same Press/Release display logic as Set_OnOff, but applies it to the negated
    /// current state.
    /// </summary>
    public void Set_OnOffToggle () {
        _bIsOn = !_bIsOn;
        _sprOn.enabled = _bIsOn;

        if (_bIsOn) {
            _lblOnOff.text = "Press";
            _sprCN_OnOff.spriteName = "CN_Press";
        } else {
            _lblOnOff.text = "Release";
            _sprCN_OnOff.spriteName = "CN_Release";
        }
    }

    public void Set_OnOff (bool p_On) {
        _bIsOn = p_On;
        _sprOn.enabled = p_On;

        if (_bIsOn) {
            _lblOnOff.text = "Press";
            _sprCN_OnOff.spriteName = "CN_Press";
        } else {
            _lblOnOff.text = "Release";
            _sprCN_OnOff.spriteName = "CN_Release";
        }
    }

    public void Visible_OnOffGrp () {
        _goGrpOnOffSet.SetActive (true);
    }

    public void Invisible_OnOffGrp () {
        _goGrpOnOffSet.SetActive (false);
    }

    /// <summary>
    /// Clearing the previous selection first keeps only one cell marked at a time.
    /// </summary>
    public void SelectMark () {
        if (_ProgramManager != null) {
            _ProgramManager.DeselectCurCell ();
        }

        _sprSelectMark.enabled = true;

        // Registers this cell as the target for the manager's cell-edit controls.
        _ProgramManager._scrSelectCell = this;

        // While recording, the cell is marked but the editor stays closed.
        if (!_ProgramManager._bIsREC) {
            _ProgramManager._goCellEdit.SetActive (true);

            // In simulation the manager is cast to SimulationProgramManager so its extra edit area
            // can be shown as well.
            if (_ProgramManager._main._bIsSimulation) {
                ((SimulationProgramManager) _ProgramManager)._goCellEditArea.SetActive (true);
            }

            // The time box receives the raw stored value, so 150 appears as "150" rather than the
            // "1.50" shown on the cell.
            _ProgramManager._lblTimeBox.text = _nTime.ToString ();
        }
    }

    /// <summary>
    /// Only hides the mark; the manager's _scrSelectCell reference is left as it is.
    /// </summary>
    public void DeselectMark () {
        _sprSelectMark.enabled = false;
    }
}
