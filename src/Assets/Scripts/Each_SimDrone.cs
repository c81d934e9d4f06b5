/*
 * Simulates one drone in the arena. Each frame, Update reads stick input from the shared robot
 * board, applies dead zones and ramps the values into _fControl_*. It then advances a
 * READY/TAKEOFF/FLY/LANDING/STOP state machine. FixedUpdate maps the four controls to vertical,
 * forward, sideways and turn by control mode, overrides them per state, and pushes the Rigidbody.
 * LateUpdate keeps the drone inside the arena, turns wall hits into damage, and places a ground
 * marker and height line. Trigger callbacks score soccer goals. Start must run before the first
 * Update, because the board reference is cached there.
 */
using UnityEngine;

public class Each_SimDrone : MonoBehaviour
{
    public int _nDroneNumber;
    public main _main;
    public SimulationManager _SimulationManager;
    public SimulationConnect _SimulationConnect;
    /// <summary>
    /// Cached in Start from _SimulationConnect; every input read in Update_JoyValue goes through
    /// it.
    /// </summary>
    RobotConnectorBoard _RobotConnectorBoard;
    public EDroneState _eDroneState;
    /// <summary>
    /// Smoothed and clamped stick outputs built by Update_JoyColtrol_L/R; FixedUpdate_AddForce
    /// assigns them to axes according to the control mode.
    /// </summary>
    public float _fControl_L_X;
    public float _fControl_L_Y;
    public float _fControl_R_X;
    public float _fControl_R_Y;
    public float _fTimeTakeOff;
    public float _fTimeLanding;
    /// <summary>
    /// Stick values after conversion and dead zone, set in Update_JoyValue and used as targets for
    /// the ramp.
    /// </summary>
    public float _fJoyXL;
    public float _fJoyYL;
    public float _fJoyXR;
    public float _fJoyYR;
    /// <summary>
    /// Current stop-signal bit; _bDroneStopChech keeps last frame's value so only the change to set
    /// starts a landing.
    /// </summary>
    public bool _bDroneStop;
    public bool _bDroneStopChech;
    /// <summary>
    /// Per-axis commands rebuilt every FixedUpdate; _fUpDn is also read by Update_DroneState and
    /// LateUpdate_LimitPos between physics steps.
    /// </summary>
    public float _fUpDn;
    public float _fFwBw;
    public float _fLR;
    public float _fTurn;
    /// <summary>
    /// Vertical command before force scaling, doubled, so -80 corresponds to a vertical control
    /// value of -40.
    /// </summary>
    public float _fUpDnOrigin;
    public Transform _trDrone;
    public Transform _trDroneInnerAbsolute;
    public Transform _trDroneInner;
    public Rigidbody _rbDrone;
    public Transform _trUp;
    public Transform _trLeft;
    public Transform _trForward;
    public Vector3 _v3Drone_Up;
    public Vector3 _v3Drone_Left;
    public Vector3 _v3Drone_Forward;

    public MeshRenderer _mrDroneBody;
    public MeshRenderer _mrDroneCross1;
    public MeshRenderer _mrDroneCross2;
    public MeshRenderer _mrDroneMotor1;
    public MeshRenderer _mrDroneMotor2;
    public MeshRenderer _mrDroneMotor3;
    public MeshRenderer _mrDroneMotor4;
    public Material _matDroneWhite;
    public Material _matDroneBlack;

    /// <summary>
    /// Target tilt angles and the smoothed angles that follow them; only the smoothed ones are
    /// written to the inner transforms.
    /// </summary>
    float _fAngFB;
    float _fCurAngFB;
    float _fAngLR;
    float _fCurAngLR;

    /// <summary>
    /// Wall-hit counter raised in LateUpdate_LimitPos and lowered over time in
    /// LateUpdate_CheckDamege.
    /// </summary>
    public int _nDamage;
    public float _fDamegeTime;
    /// <summary>
    /// Time of the last Start_Landing call, used to detect a second call within half a second.
    /// </summary>
    public float _fStopTime;
    public AudioSource _audFly;
    public AudioSource _audHit;

    public Transform _trDroneY0;
    public Transform _trHeightLine;
    public UISprite _sprHeightLine;

    public GameObject[] _goHalo = new GameObject[4];
    public GameObject _goSoccerBall;
    public SphereCollider _colDrone;

    public GameObject[] _goPropeller = new GameObject[4];
    public GameObject[] _goPropellerS = new GameObject[4];

    /// <summary>
    /// Sign applied to world-axis forward and sideways forces in non-RC mode; -1 for drones 3 and
    /// 4, so their stick directions are mirrored.
    /// </summary>
    public float _fAbolute = 1f;

    /// <summary>
    /// Goal-zone marker set by the trigger callbacks: 10 or 20 after touching an A zone, 99 while
    /// inside a B zone, 0 after leaving any trigger.
    /// </summary>
    public int _nGol = 0;
    /// <summary>
    /// Set by Update_Half when the drone is in the far (z &gt;= 500) or near half; a goal for that
    /// side needs the flag and clears it.
    /// </summary>
    public bool _bReady1 = false;
    public bool _bReady2 = false;

    void Start()
    {
        // The board reference is taken here, so _SimulationConnect must be wired before Start
        // runs.
        _RobotConnectorBoard = _SimulationConnect._RobotConnectorBoard;
        if (_nDroneNumber == 3 || _nDroneNumber == 4)
        {
            _fAbolute = -1f;
        }
    }

    /// <summary>
    /// The ground marker is a separate object and is hidden or shown with the drone.
    /// </summary>
    public void HideDrone()
    {
        _trDroneY0.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    public void ShowDrone()
    {
        _trDroneY0.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Collider radius 2.5 for normal play; soccer mode enlarges it to 16 and shows the ball mesh.
    /// </summary>
    public void Set_NormalMode()
    {
        _goSoccerBall.SetActive(false);
        _colDrone.radius = 2.5f;
    }
    public void Set_SoccerMode()
    {
        _goSoccerBall.SetActive(true);
        _colDrone.radius = 16f;
    }

    /// <summary>
    /// The order matters: sticks are read first, then ramped, then the one-second takeoff/landing
    /// timers run, and only then is height-based state handled.
    /// </summary>
    void Update()
    {
        Update_JoyValue();
        Update_JoyColtrol_L();
        Update_JoyColtrol_R();
        Update_TakeOff_Chk();
        Update_Landing_Chk();
        Update_DroneState();
        Update_Half();
    }
    void Update_JoyValue()
    {
        // Drone 1 without a board connection returns here, so this component leaves its stick
        // values unchanged; other drones always read the board.
        if (!_SimulationConnect._bIsConnectingBoard && _nDroneNumber == 1)
        {
            return;
        }
        // CODRONE2 input: button codes in _nL1 and RF counters drive the state changes, and stick
        // bytes come from _LX/_LY/_RX/_RY.
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            // _nL1 of 1 in READY starts the one-second takeoff hold; 3 during that hold cancels
            // it.
            if (_RobotConnectorBoard._nL1 == 1 && _eDroneState == EDroneState.READY)
            {
                Start_Takeoff();
            }
            else if (_RobotConnectorBoard._nL1 == 3 &&
                     _eDroneState == EDroneState.TAKEOFF_S)
            {
                Cancel_TakeOff();
            }
            else
            {
                // _fJoyYL still holds last frame's value here because this frame's stick read
                // happens further down. With _nL1 at 1 and the stick below -40, an airborne drone
                // power-stops instead of landing.
                if (_RobotConnectorBoard._nL1 == 1 &&
                    (_eDroneState == EDroneState.LANDING ||
                     _eDroneState == EDroneState.FLY ||
                     _eDroneState == EDroneState.LANDING_S) &&
                    _fJoyYL < -40f)
                {
                    PowerStop();
                }
                else if (_RobotConnectorBoard._nL1 == 1 &&
                    _eDroneState == EDroneState.FLY)
                {
                    Start_Landing();
                }
                else if (_RobotConnectorBoard._nL1 == 3
                        && _eDroneState == EDroneState.LANDING_S)
                {
                    Cancel_Landing();
                }
            }
            // An RF counter above 0.8 skips the one-second hold: READY goes straight to TAKEOFF
            // and FLY straight to LANDING.
            if (_RobotConnectorBoard._fRFCounter_TakeOff > 0.8f &&
                _eDroneState == EDroneState.READY)
            {
                TakeOff();
            }
            else if (_RobotConnectorBoard._fRFCounter_TakeOff > 0.8f &&
                    _eDroneState == EDroneState.FLY)
            {
                Landing();
            }
            else if (_RobotConnectorBoard._fRFCounter_PowerLanding > 0.8f)
            {

                if (_eDroneState == EDroneState.LANDING ||
                    _eDroneState == EDroneState.FLY ||
                    _eDroneState == EDroneState.LANDING_S)
                {
                    if (_fJoyYL < -40f)
                    {
                        PowerStop();

                    }
                }
            }
            // Trim buttons nudge the manager's X/Y offsets; only the first pressed button in the
            // chain counts, and it is applied again on every frame it reads as 1. The MINI layout
            // uses different buttons.
            if (_main._bCoDroneMINI)
            {
                if (_RobotConnectorBoard._nHome == 1)
                {
                    _SimulationManager.OffsetY_Minus();
                }
                else if (_RobotConnectorBoard._nTrim_R == 1)
                {
                    _SimulationManager.OffsetY_Plus();
                }
                else if (_RobotConnectorBoard._nPower == 1)
                {
                    _SimulationManager.OffsetX_Minus();
                }
                else if (_RobotConnectorBoard._nTrim_L == 1)
                {
                    _SimulationManager.OffsetX_Plus();
                }
            }
            else
            {
                if (_RobotConnectorBoard._nTrim_U == 1)
                {
                    _SimulationManager.OffsetY_Minus();
                }
                else if (_RobotConnectorBoard._nTrim_D == 1)
                {
                    _SimulationManager.OffsetY_Plus();
                }
                else if (_RobotConnectorBoard._nTrim_L == 1)
                {
                    _SimulationManager.OffsetX_Minus();
                }
                else if (_RobotConnectorBoard._nTrim_R == 1)
                {
                    _SimulationManager.OffsetX_Plus();
                }
            }
            // Converted stick bytes, for example 60 gives 30 and 200 gives (200 - 256) * 0.5 =
            // -28.
            _fJoyXL = Value_Codron2Joy(_RobotConnectorBoard._LX);
            _fJoyYL = Value_Codron2Joy(_RobotConnectorBoard._LY);
            _fJoyXR = Value_Codron2Joy(_RobotConnectorBoard._RX);
            _fJoyYR = Value_Codron2Joy(_RobotConnectorBoard._RY);
        }
        else
        {
            // Non-CODRONE2 input: the character at index 7 of the port string is the stop bit, so
            // the string needs at least eight characters or Substring throws.
            _bDroneStop = _RobotConnectorBoard._strPortC.Substring(7, 1) == "1" ? true : false;
            // Only the frame on which the bit becomes set calls Start_Landing; holding it does
            // nothing more.
            if (_bDroneStop && _bDroneStop != _bDroneStopChech)
            {
                Start_Landing();
            }
            _bDroneStopChech = _bDroneStop;
            // Ten-bit ADC readings are centred on 512 and scaled, for example 1023 gives about
            // 49.9 and 0 gives -50. The X axes are negated.
            _fJoyXL = -(_RobotConnectorBoard._nADC[3] - 512) * 0.09765625f;
            _fJoyYL = +(_RobotConnectorBoard._nADC[4] - 512) * 0.09765625f;
            _fJoyXR = -(_RobotConnectorBoard._nADC[5] - 512) * 0.09765625f;
            _fJoyYR = +(_RobotConnectorBoard._nADC[6] - 512) * 0.09765625f;
        }




        // Each dead zone setting is a full width, so half of it is applied on each side:
        // _nDeadZoneXL of 10 zeroes values within ±5.
        if (Mathf.Abs(_fJoyXL) <= _SimulationManager._nDeadZoneXL * 0.5f)
        {
            _fJoyXL = 0f;
        }

        if (Mathf.Abs(_fJoyYL) <= _SimulationManager._nDeadZoneYL * 0.5f)
        {
            _fJoyYL = 0f;
        }

        if (Mathf.Abs(_fJoyXR) <= _SimulationManager._nDeadZoneXR * 0.5f)
        {
            _fJoyXR = 0f;
        }

        if (Mathf.Abs(_fJoyYR) <= _SimulationManager._nDeadZoneYR * 0.5f)
        {
            _fJoyYR = 0f;
        }
    }
    /// <summary>
    /// Values above 100 are treated as negative bytes before halving: 100 gives 50, 101 gives -77.5
    /// and 255 gives -0.5.
    /// </summary>
    float Value_Codron2Joy(int p_Joy)
    {
        if (p_Joy > 100)
        {
            p_Joy -= 256;
        }
        return p_Joy * 0.5f;
    }
    /// <summary>
    /// Moves the left-stick controls toward the stick. With _nDelay 0 the control jumps to the
    /// stick value. Otherwise it moves at (11 - _nDelay) * 100 units per second, so delay 5 gives
    /// 600/s and about 0.07 s to reach 40. It is then clamped so it never passes the stick and
    /// never exceeds ±_nLim_L_*.
    /// </summary>
    void Update_JoyColtrol_L()
    {
        if (!_SimulationConnect._bIsConnectingBoard && _nDroneNumber == 1)
        {
            return;
        }
        //X
        if (0f > _fJoyXL)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_L_X = _fJoyXL;
            }
            else
            {
                _fControl_L_X -= Time.deltaTime *
                    (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f < _fJoyXL)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_L_X = _fJoyXL;
            }
            else
            {
                _fControl_L_X += Time.deltaTime *
                    (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f == _fJoyXL && _fControl_L_X != 0f)
        {
            // When the stick is released, the magnitude shrinks at the same rate while the sign is
            // kept, and it is set to exactly 0 once it would cross zero.
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_L_X = _fJoyXL;
            }
            else
            {
                float fAbsControl = Mathf.Abs(_fControl_L_X);
                if (fAbsControl > 0f)
                {
                    fAbsControl -= Time.deltaTime * (11 - _SimulationManager._nDelay) * 100;
                }
                if (fAbsControl < 0f)
                {
                    _fControl_L_X = 0f;
                }
                else
                {
                    if (_fControl_L_X > 0f)
                    {
                        _fControl_L_X = fAbsControl;
                    }
                    else
                    {
                        _fControl_L_X = -fAbsControl;
                    }
                }
            }
        }
        //Y
        if (0f < _fJoyYL)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_L_Y = _fJoyYL;
            }
            else
            {
                _fControl_L_Y += Time.deltaTime *
                    (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f > _fJoyYL)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_L_Y = _fJoyYL;
            }
            else
            {
                _fControl_L_Y -= Time.deltaTime *
                    (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f == _fJoyYL && _fControl_L_Y != 0f)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_L_Y = _fJoyYL;
            }
            else
            {
                float fAbsControl = Mathf.Abs(_fControl_L_Y);
                if (fAbsControl > 0f)
                {
                    fAbsControl -= Time.deltaTime * (11 - _SimulationManager._nDelay) * 100;
                }
                if (fAbsControl < 0f)
                {
                    _fControl_L_Y = 0f;
                }
                else
                {
                    if (_fControl_L_Y > 0f)
                    {
                        _fControl_L_Y = fAbsControl;
                    }
                    else
                    {
                        _fControl_L_Y = -fAbsControl;
                    }
                }
            }
        }
        // Caps the ramp at the stick value on the side the stick points to. When the stick
        // reverses, the control still moves at the ramp rate through zero.
        if (_fControl_L_X > _fJoyXL && 0f < _fJoyXL)
        {
            _fControl_L_X = _fJoyXL;
        }
        else if (_fControl_L_X < _fJoyXL && 0f > _fJoyXL)
        {
            _fControl_L_X = _fJoyXL;
        }

        if (_fControl_L_Y > _fJoyYL && 0f < _fJoyYL)
        {
            _fControl_L_Y = _fJoyYL;
        }
        else if (_fControl_L_Y < _fJoyYL && 0f > _fJoyYL)
        {
            _fControl_L_Y = _fJoyYL;
        }

        // Final clamp by the manager's per-axis limit; this applies even with _nDelay 0.
        if (_fControl_L_X > _SimulationManager._nLim_L_X)
        {
            _fControl_L_X = _SimulationManager._nLim_L_X;
        }
        else if (_fControl_L_X < -_SimulationManager._nLim_L_X)
        {
            _fControl_L_X = -_SimulationManager._nLim_L_X;
        }
        if (_fControl_L_Y > _SimulationManager._nLim_L_Y)
        {
            _fControl_L_Y = _SimulationManager._nLim_L_Y;
        }
        else if (_fControl_L_Y < -_SimulationManager._nLim_L_Y)
        {
            _fControl_L_Y = -_SimulationManager._nLim_L_Y;
        }
    }
    /// <summary>
    /// Same ramp, release and clamp rules as the left stick, applied to the right stick with the
    /// _nLim_R_* limits.
    /// </summary>
    void Update_JoyColtrol_R()
    {
        if (!_SimulationConnect._bIsConnectingBoard && _nDroneNumber == 1)
        {
            return;
        }
        //X
        if (0f > _fJoyXR)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_R_X = _fJoyXR;
            }
            else
            {
                _fControl_R_X -= Time.deltaTime *
                     (11 - _SimulationManager._nDelay) * 100;


            }
        }
        else if (0f < _fJoyXR)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_R_X = _fJoyXR;
            }
            else
            {
                _fControl_R_X += Time.deltaTime *
                     (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f == _fJoyXR && _fControl_R_X != 0f)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_R_X = _fJoyXR;
            }
            else
            {
                float fAbsControl = Mathf.Abs(_fControl_R_X);
                if (fAbsControl > 0f)
                {
                    fAbsControl -= Time.deltaTime * (11 - _SimulationManager._nDelay) * 100;
                }
                if (fAbsControl < 0f)
                {
                    _fControl_R_X = 0f;
                }
                else
                {
                    if (_fControl_R_X > 0f)
                    {
                        _fControl_R_X = fAbsControl;
                    }
                    else
                    {
                        _fControl_R_X = -fAbsControl;
                    }
                }
            }
        }
        //Y
        if (0f < _fJoyYR)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_R_Y = _fJoyYR;
            }
            else
            {
                _fControl_R_Y += Time.deltaTime *
                     (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f > _fJoyYR)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_R_Y = _fJoyYR;
            }
            else
            {
                _fControl_R_Y -= Time.deltaTime *
                     (11 - _SimulationManager._nDelay) * 100;
            }
        }
        else if (0f == _fJoyYR && _fControl_R_Y != 0f)
        {
            if (_SimulationManager._nDelay == 0)
            {
                _fControl_R_Y = _fJoyYR;
            }
            else
            {
                float fAbsControl = Mathf.Abs(_fControl_R_Y);
                if (fAbsControl > 0f)
                {
                    fAbsControl -= Time.deltaTime * (11 - _SimulationManager._nDelay) * 100;
                }
                if (fAbsControl < 0f)
                {
                    _fControl_R_Y = 0f;
                }
                else
                {
                    if (_fControl_R_Y > 0f)
                    {
                        _fControl_R_Y = fAbsControl;
                    }
                    else
                    {
                        _fControl_R_Y = -fAbsControl;
                    }
                }
            }
        }
        if (_fControl_R_X > _fJoyXR && 0f < _fJoyXR)
        {
            _fControl_R_X = _fJoyXR;
        }
        else if (_fControl_R_X < _fJoyXR && 0f > _fJoyXR)
        {
            _fControl_R_X = _fJoyXR;
        }

        if (_fControl_R_Y > _fJoyYR && 0f < _fJoyYR)
        {
            _fControl_R_Y = _fJoyYR;
        }
        else if (_fControl_R_Y < _fJoyYR && 0f > _fJoyYR)
        {
            _fControl_R_Y = _fJoyYR;
        }

        if (_fControl_R_X > _SimulationManager._nLim_R_X)
        {
            _fControl_R_X = _SimulationManager._nLim_R_X;
        }
        else if (_fControl_R_X < -_SimulationManager._nLim_R_X)
        {
            _fControl_R_X = -_SimulationManager._nLim_R_X;
        }
        if (_fControl_R_Y > _SimulationManager._nLim_R_Y)
        {
            _fControl_R_Y = _SimulationManager._nLim_R_Y;
        }
        else if (_fControl_R_Y < -_SimulationManager._nLim_R_Y)
        {
            _fControl_R_Y = -_SimulationManager._nLim_R_Y;
        }
    }
    /// <summary>
    /// CODRONE2 enters the one-second TAKEOFF_S hold; other drone types take off at once. Calls
    /// outside READY do nothing.
    /// </summary>
    public void Start_Takeoff()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        if (_eDroneState == EDroneState.READY)
        {
            if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
            {
                _eDroneState = EDroneState.TAKEOFF_S;
            }
            else
            {
                TakeOff();
            }
        }
    }
    /// <summary>
    /// Counts the hold time each frame. After one second it resets the timer and calls TakeOff.
    /// Drone 1 also mirrors the progress (0..1) on the shared delay bar.
    /// </summary>
    public void Update_TakeOff_Chk()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        if (_eDroneState == EDroneState.TAKEOFF_S)
        {
            _fTimeTakeOff += Time.deltaTime;
            if (_fTimeTakeOff >= 1f)
            {
                _fTimeTakeOff = 0f;
                TakeOff();
            }
            if (_nDroneNumber == 1)
            {
                _SimulationManager._trDelayBar.localScale =
                new Vector3(_fTimeTakeOff, 1, 1);
            }
        }
    }
    /// <summary>
    /// Cancelling only works while the hold is still under one second; it returns to READY and
    /// empties the delay bar.
    /// </summary>
    public void Cancel_TakeOff()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        if (_eDroneState == EDroneState.TAKEOFF_S && _fTimeTakeOff < 1f)
        {
            _fTimeTakeOff = 0f;
            _eDroneState = EDroneState.READY;
            if (_nDroneNumber == 1)
            {
                _SimulationManager._trDelayBar.localScale =
               new Vector3(_fTimeTakeOff, 1, 1);
            }
        }
    }
    /// <summary>
    /// TAKEOFF applies a fixed upward command in FixedUpdate with high drag until Update_DroneState
    /// sees height 100.
    /// </summary>
    public void TakeOff()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        _eDroneState = EDroneState.TAKEOFF;
        _rbDrone.drag = 14f;
    }
    /// <summary>
    /// A second call within 0.5 s of the previous one, while airborne, cuts power. This does not
    /// happen for CODRONE2 with a connected board. After PowerStop the state is STOP, so the FLY
    /// check below no longer starts a landing.
    /// </summary>
    public void Start_Landing()
    {


        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        if (Time.time - _fStopTime <= 0.5f)
        {
            if (_eDroneState == EDroneState.FLY ||
            _eDroneState == EDroneState.LANDING ||
            _eDroneState == EDroneState.LANDING_S)
            {
                if (_main._eCurDroneType[0] != EDroneType.CODRONE2 ||
                    !_SimulationConnect._bIsConnectingBoard)
                {
                    PowerStop();

                }
            }

        }
        // From FLY, CODRONE2 enters the one-second LANDING_S hold and other types land at once.
        // _fStopTime is updated on every call, including those the state checks ignore.
        if (_eDroneState == EDroneState.FLY)
        {
            if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
            {
                _eDroneState = EDroneState.LANDING_S;
            }
            else
            {
                Landing();
            }
        }
        _fStopTime = Time.time;
    }
    /// <summary>
    /// Mirrors Update_TakeOff_Chk for landing: after one second of LANDING_S it calls Landing and
    /// resets the timer.
    /// </summary>
    public void Update_Landing_Chk()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        if (_eDroneState == EDroneState.LANDING_S)
        {
            _fTimeLanding += Time.deltaTime;
            if (_fTimeLanding >= 1f)
            {
                _fTimeLanding = 0f;
                Landing();
            }
            if (_nDroneNumber == 1)
            {
                _SimulationManager._trDelayBar.localScale =
                 new Vector3(_fTimeLanding, 1, 1);
            }
        }
    }
    /// <summary>
    /// Returns to FLY only while the landing hold is under one second.
    /// </summary>
    public void Cancel_Landing()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        if (_eDroneState == EDroneState.LANDING_S && _fTimeLanding < 1f)
        {
            _fTimeLanding = 0f;
            _eDroneState = EDroneState.FLY;
            if (_nDroneNumber == 1)
            {
                _SimulationManager._trDelayBar.localScale =
                 new Vector3(_fTimeLanding, 1, 1);
            }
        }
    }
    public void Landing()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        _eDroneState = EDroneState.LANDING;
        _rbDrone.drag = 14f;
    }
    /// <summary>
    /// STOP uses a strong downward command with low drag, so the drone falls faster than in
    /// LANDING. Clearing the landing timer also empties drone 1's delay bar.
    /// </summary>
    public void PowerStop()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        _eDroneState = EDroneState.STOP;
        _rbDrone.drag = 2f;
        _fTimeLanding = 0f;
        if (_nDroneNumber == 1)
        {
            _SimulationManager._trDelayBar.localScale =
             new Vector3(_fTimeLanding, 1, 1);
        }
    }
    void Update_DroneState()
    {

        // Non-CODRONE2 drones have no takeoff step: any positive vertical command in READY puts
        // them straight into FLY. _fUpDn is the value from the latest physics step.
        if (_eDroneState == EDroneState.READY && _fUpDn > 0 &&
            _main._eCurDroneType[0] != EDroneType.CODRONE2)
        {
            _eDroneState = EDroneState.FLY;

            DroneState_Fly();

        }
        // DroneState_Fly runs on every frame of TAKEOFF, restarting the volume ramp and
        // re-enabling the flight visuals.
        if (_eDroneState == EDroneState.TAKEOFF)
        {
            DroneState_Fly();

        }
        // At height 100 the takeoff ends. Drag returns to the manager setting, for example _nDrag
        // 4 gives (10 - 4) * 2 + 2 = 14 and _nDrag 10 gives 2.
        if (_eDroneState == EDroneState.TAKEOFF && _trDrone.localPosition.y >= 100)
        {
            _rbDrone.drag = (10 - _SimulationManager._nDrag) * 2f + 2f;
            _eDroneState = EDroneState.FLY;
        }
        // CODRONE2 auto-lands when it is near the ground (y <= 5) and the vertical control is
        // below -40.
        if (_eDroneState == EDroneState.FLY && _trDrone.localPosition.y <= 5.0f &&
            _fUpDnOrigin < -80f &&
            _main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            Landing();
        }
        // Landing or stopping finishes on touchdown: height 13.6 in background 3, otherwise 0.001.
        // DroneState_Ready runs before the state changes so it still sees the airborne state.
        if (_eDroneState == EDroneState.LANDING || _eDroneState == EDroneState.STOP)
        {
            if (_SimulationManager._nBG == 3)
            {
                if (_trDrone.localPosition.y <= 13.6f)
                {
                    DroneState_Ready();
                    _rbDrone.drag = (10 - _SimulationManager._nDrag) * 2f + 2f;
                    _eDroneState = EDroneState.READY;
                }
            }
            else
            {
                if (_trDrone.localPosition.y <= 0.001f)
                {
                    DroneState_Ready();
                    _rbDrone.drag = (10 - _SimulationManager._nDrag) * 2f + 2f;
                    _eDroneState = EDroneState.READY;
                }
            }
        }
    }

    /// <summary>
    /// Only background 3 uses the half flags. A flag set here stays set until a goal on that side
    /// clears it.
    /// </summary>
    public void Update_Half()
    {
        if (_SimulationManager._nBG != 3)
        {
            return;
        }
        if (_trDrone.localPosition.z >= 500f)
        {
            _bReady1 = true;
        }
        else
        {
            _bReady2 = true;
        }
    }

    /// <summary>
    /// Cancels any pending volume ramp and fades the sound out. It hides the halos and spinning
    /// propellers and shows the static ones. The static propellers get random angles only when the
    /// previous state was airborne.
    /// </summary>
    public void DroneState_Ready()
    {
        CancelInvoke("DroneVolumeUp");
        CancelInvoke("DroneVolumeDown");
        DroneVolumeDown();
        _goHalo[0].SetActive(false);
        _goHalo[1].SetActive(false);
        _goHalo[2].SetActive(false);
        _goHalo[3].SetActive(false);
        _goPropellerS[0].SetActive(false);
        _goPropellerS[1].SetActive(false);
        _goPropellerS[2].SetActive(false);
        _goPropellerS[3].SetActive(false);
        _goPropeller[0].SetActive(true);
        _goPropeller[1].SetActive(true);
        _goPropeller[2].SetActive(true);
        _goPropeller[3].SetActive(true);
        if (_eDroneState != EDroneState.READY &&
            _eDroneState != EDroneState.TAKEOFF_S)
        {
            _goPropeller[0].transform.localEulerAngles =
            new Vector3(0f, Random.Range(0f, 360), 0f);
            _goPropeller[1].transform.localEulerAngles =
            new Vector3(0f, Random.Range(0f, 360), 0f);
            _goPropeller[2].transform.localEulerAngles =
            new Vector3(0f, Random.Range(0f, 360), 0f);
            _goPropeller[3].transform.localEulerAngles =
            new Vector3(0f, Random.Range(0f, 360), 0f);
        }
    }
    /// <summary>
    /// Starts the flight sound if silent, fades it in, and swaps the static propellers for the
    /// spinning ones and halos.
    /// </summary>
    void DroneState_Fly()
    {
        if (!_audFly.isPlaying)
        {
            _audFly.Play();
        }
        CancelInvoke("DroneVolumeUp");
        CancelInvoke("DroneVolumeDown");
        DroneVolumeUp();
        _goHalo[0].SetActive(true);
        _goHalo[1].SetActive(true);
        _goHalo[2].SetActive(true);
        _goHalo[3].SetActive(true);
        _goPropellerS[0].SetActive(true);
        _goPropellerS[1].SetActive(true);
        _goPropellerS[2].SetActive(true);
        _goPropellerS[3].SetActive(true);
        _goPropeller[0].SetActive(false);
        _goPropeller[1].SetActive(false);
        _goPropeller[2].SetActive(false);
        _goPropeller[3].SetActive(false);
    }

    /// <summary>
    /// Adds 0.1 every 0.02 s through Invoke and stops once the volume reaches 0.2 or more. The
    /// method name string must match for CancelInvoke to stop it.
    /// </summary>
    void DroneVolumeUp()
    {
        _audFly.volume += 0.1f;
        if (_audFly.volume < 0.2f)
        {
            Invoke("DroneVolumeUp", 0.02f);
        }
    }
    /// <summary>
    /// Lowers the volume by 0.1 every 0.02 s and stops the clip once the volume is no longer above
    /// zero.
    /// </summary>
    void DroneVolumeDown()
    {
        _audFly.volume -= 0.1f;
        if (_audFly.volume > 0f)
        {
            Invoke("DroneVolumeDown", 0.02f);
        }
        else
        {
            _audFly.Stop();
        }
    }

    void FixedUpdate()
    {
        FixedUpdate_AddForce();
    }

    void FixedUpdate_AddForce()
    {
        if (_SimulationManager._nBG == 2 && !_SimulationManager._bGameMode)
        {
            return;
        }
        // Each mode assigns the two sticks to the four axes; an unlisted mode leaves last step's
        // values in place.
        switch (_SimulationManager._eControlMode)
        {
            case EMode.A:
                _fUpDn = _fControl_R_Y;
                _fFwBw = _fControl_L_Y;
                _fLR = _fControl_R_X;
                _fTurn = _fControl_L_X;
                break;
            case EMode.B:
                _fUpDn = _fControl_L_Y;
                _fFwBw = _fControl_R_Y;
                _fLR = _fControl_R_X;
                _fTurn = _fControl_L_X;
                break;

            case EMode.C:
                _fUpDn = _fControl_R_Y;
                _fFwBw = _fControl_L_Y;
                _fLR = _fControl_L_X;
                _fTurn = _fControl_R_X;
                break;

            case EMode.D:
                _fUpDn = _fControl_L_Y;
                _fFwBw = _fControl_R_Y;
                _fLR = _fControl_L_X;
                _fTurn = _fControl_R_X;
                break;

        }
        // Saved before scaling for the auto-landing test. The force setting then scales every
        // axis, for example _nForce 5 gives a factor of 1.5.
        _fUpDnOrigin = _fUpDn * 2;
        _fUpDn *= _SimulationManager._nForce * 0.3f;
        _fFwBw *= _SimulationManager._nForce * 0.3f;
        _fLR *= _SimulationManager._nForce * 0.3f;
        _fTurn *= _SimulationManager._nForce * 0.3f;

        // In READY, non-CODRONE2 drones keep only the vertical command, so throttle up can trigger
        // FLY. CODRONE2 in READY or TAKEOFF_S gets no input at all.
        if ((_eDroneState == EDroneState.READY && _main._eCurDroneType[0] != EDroneType.CODRONE2))
        {
            _fFwBw = 0;
            _fLR = 0;
            _fTurn = 0;
        }
        else if (_eDroneState == EDroneState.READY ||
                _eDroneState == EDroneState.TAKEOFF_S)
        {
            if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
            {
                _fUpDn = 0;
                _fFwBw = 0;
                _fLR = 0;
                _fTurn = 0;
            }
        }
        // TAKEOFF, LANDING and STOP replace the vertical command with fixed values; STOP and
        // non-CODRONE2 LANDING also drop horizontal input.
        if (_eDroneState == EDroneState.TAKEOFF)
        {
            _fUpDn = 63;
        }

        if (_eDroneState == EDroneState.LANDING)
        {
            _fUpDn = -27.000002f;
            if (_main._eCurDroneType[0] != EDroneType.CODRONE2)
            {
            _fFwBw = 0;
            _fLR = 0;
            _fTurn = 0;
            }
        }
        if (_eDroneState == EDroneState.STOP)
        {
            _fUpDn = -63;
            _fFwBw = 0;
            _fLR = 0;
            _fTurn = 0;
        }

        // The target tilt is a quarter of each horizontal command. Inside FixedUpdate,
        // Time.deltaTime equals the fixed step, so at 0.02 s the angle closes 20% of the gap per
        // step.
        _fAngFB = _fFwBw * 0.25f;
        _fAngLR = _fLR * 0.25f;
        _fCurAngFB += (_fAngFB - _fCurAngFB) * Time.deltaTime * 10f;
        _fCurAngLR += (_fAngLR - _fCurAngLR) * Time.deltaTime * 10f;
        // Direction vectors come from child marker positions relative to the drone, so their
        // length, set by the markers' offsets, also scales the forces.
        _v3Drone_Up = _trUp.position - _trDrone.position;
        _v3Drone_Left = _trLeft.position - _trDrone.position;
        _v3Drone_Forward = _trForward.position - _trDrone.position;
        _rbDrone.AddForce(_v3Drone_Up * _fUpDn * Time.fixedDeltaTime * 1500);
        // Background 3 multiplies the yaw torque by 40.
        if (_SimulationManager._nBG == 3)
        {
            _rbDrone.AddTorque(_trDrone.up * _fTurn * Time.fixedDeltaTime * 7e-4f * 40);
        }
        else
        {
            _rbDrone.AddTorque(_trDrone.up * _fTurn * Time.fixedDeltaTime * 7e-4f);
        }


        // Non-RC mode pushes along world axes, mirrored by _fAbolute, and counter-rotates the
        // absolute inner transform so the tilt stays world-aligned. RC mode pushes along the
        // drone's own axes and tilts the inner body directly.
        if (!_SimulationManager._bIsRC)
        {
            _rbDrone.AddForce(Vector3.forward * 0.003333f * _fFwBw * Time.fixedDeltaTime * 1800 * _fAbolute);
            _rbDrone.AddForce(Vector3.left * 0.003333f * -_fLR * Time.fixedDeltaTime * 1800 * _fAbolute);
            _trDroneInnerAbsolute.localEulerAngles = new Vector3(_fCurAngFB, -_trDrone.localEulerAngles.y, -_fCurAngLR);
            _trDroneInner.localEulerAngles = new Vector3(0, _trDrone.localEulerAngles.y, 0);
        }
        else
        {
            _rbDrone.AddForce(_v3Drone_Forward * _fFwBw * Time.fixedDeltaTime * 1800);
            _rbDrone.AddForce(_v3Drone_Left * _fLR * Time.fixedDeltaTime * 1800);
            _trDroneInnerAbsolute.localEulerAngles = new Vector3(0, 0, 0);
            _trDroneInner.localEulerAngles = new Vector3(_fCurAngFB, 0, -_fCurAngLR);
        }
        // Trim offsets from the manager act as constant drift, but only once the drone is off the
        // READY and TAKEOFF_S states.
        if (_eDroneState != EDroneState.READY &&
            _eDroneState != EDroneState.TAKEOFF_S)
        {
            _rbDrone.AddForce(_v3Drone_Up * -_SimulationManager._nOffsetZ * 0.25f * Time.fixedDeltaTime * 1500);
            _rbDrone.AddTorque(_trDrone.up * _SimulationManager._nOffsetRoll * 0.25f * Time.fixedDeltaTime * 7e-4f);
            _rbDrone.AddForce(_v3Drone_Forward * -_SimulationManager._nOffsetY * 0.25f * Time.fixedDeltaTime * 1800);
            _rbDrone.AddForce(_v3Drone_Left * _SimulationManager._nOffsetX * 0.25f * Time.fixedDeltaTime * 1800);
        }

        // Wind is a fixed force added on every physics step while airborne, independent of the
        // drone's orientation.
        if (_SimulationManager._bIsWind &&
            _eDroneState != EDroneState.READY &&
            _eDroneState != EDroneState.TAKEOFF_S)
        {
            _rbDrone.AddForce(_SimulationManager._v3WindPower);
        }
    }
    void LateUpdate()
    {
        LateUpdate_LimitPos();
        LateUpdate_DronePosY0();
        LateUpdate_CheckDamege();

    }
    /// <summary>
    /// Bounds are x in ±500 and z in 0..1000. Crossing one moves the drone back 10 units inside,
    /// flashes that wall, plays the hit sound and adds one damage per crossing.
    /// </summary>
    void LateUpdate_LimitPos()
    {
        if (_trDrone.localPosition.x > 500f)
        {
            _trDrone.localPosition =
                new Vector3(490, _trDrone.localPosition.y, _trDrone.localPosition.z);
            _SimulationManager._alpWall_R.FlashIcon2();
            _audHit.Play();
            _nDamage++;
        }
        else if (_trDrone.localPosition.x < -500f)
        {
            _trDrone.localPosition =
                new Vector3(-490, _trDrone.localPosition.y, _trDrone.localPosition.z);
            _SimulationManager._alpWall_L.FlashIcon2();
            _audHit.Play();
            _nDamage++;
        }

        if (_trDrone.localPosition.z > 1000f)
        {
            _trDrone.localPosition =
                new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y, 990);
            _SimulationManager._alpWall_F.FlashIcon2();
            _audHit.Play();
            _nDamage++;
        }
        else if (_trDrone.localPosition.z < 0)
        {
            _trDrone.localPosition =
                new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y, 10);
            _SimulationManager._alpWall_B.FlashIcon2();
            _audHit.Play();
            _nDamage++;
        }

        // Near the ground in FLY with no vertical input, a small upward push keeps the drone off
        // the floor; it grows as _nDrag drops.
        if (_trDrone.localPosition.y < 3f && _fUpDn == 0 &&
            _eDroneState == EDroneState.FLY)
        {
            _rbDrone.AddForce(_v3Drone_Up * Time.fixedDeltaTime * 2000f * (10 - _SimulationManager._nDrag));
        }
    }
    /// <summary>
    /// Damage falls by one for every 0.3 s that passes. Above 10 it calls Start_Landing on each
    /// frame, so for most setups the next frame, within 0.5 s, turns the landing into a power stop.
    /// </summary>
    void LateUpdate_CheckDamege()
    {
        if (_nDamage == 0)
            return;
        _fDamegeTime += Time.deltaTime;
        if (_nDamage > 0 && _fDamegeTime > 0.3f)
        {
            _nDamage--;
            _fDamegeTime = 0;
        }
        if (_nDamage > 10)
            Start_Landing();
    }
    /// <summary>
    /// The ground marker follows the drone at y = -2.5. The height line is first moved off to y =
    /// 1000 and stays there in background 3. Otherwise it sits at the drone's screen point, with
    /// sprite height equal to the screen-space pixel gap between drone and marker.
    /// </summary>
    void LateUpdate_DronePosY0()
    {
        _trDroneY0.localPosition = new Vector3(
            _trDrone.localPosition.x, -2.5f, _trDrone.localPosition.z);
        if (_trHeightLine == null)
        {
            return;
        }
        _trHeightLine.localPosition = new Vector3(0f, 1000f, 0f);
        if (_SimulationManager._nBG == 3)
        {
            return;
        }
        _trHeightLine.localPosition =
            _SimulationManager._camMainCam1.WorldToScreenPoint(_trDrone.position);

        _sprHeightLine.height = (int)(_trHeightLine.localPosition.y -
            _SimulationManager._camMainCam1.WorldToScreenPoint(_trDroneY0.position).y);

    }
    /// <summary>
    /// Clears the controls and tilt, shows the idle visuals, and puts the drone at (0, 0, 100) with
    /// zero velocity. DroneState_Ready runs before the state becomes READY, so a reset from flight
    /// randomises the propeller angles.
    /// </summary>
    public void Reset()
    {
        _fControl_R_Y = 0f;
        _fControl_L_Y = 0f;
        _fControl_R_X = 0f;
        _fControl_L_X = 0f;
        DroneState_Ready();
        _eDroneState = EDroneState.READY;
        _trDrone.localPosition = new Vector3(0f, 0f, 100f);
        _trDrone.localEulerAngles = Vector3.zero;
        _fCurAngFB = 0f;
        _fCurAngLR = 0f;
        _fAngFB = 0f;
        _fAngLR = 0f;
        _trDroneInnerAbsolute.localEulerAngles = Vector3.zero;
        _trDroneInner.localEulerAngles = Vector3.zero;
        _rbDrone.angularVelocity = Vector3.zero;
        _rbDrone.velocity = Vector3.zero;
    }

    /// <summary>
    /// Inside a B zone the marker is 99, which blocks A zones from setting 10 or 20 while they
    /// overlap.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Soccer1B")
        {
            _nGol = 99;
        }
        else if (other.tag == "Soccer2B")
        {
            _nGol = 99;

        }
        if (_nGol != 99)
        {
            if (other.tag == "Soccer1A")
            {
                _nGol = 10;
            }
            else if (other.tag == "Soccer2A")
            {
                _nGol = 20;
            }

        }
    }
    /// <summary>
    /// A goal needs _nGol to still be 10 or 20 when the matching B zone is entered, plus the half
    /// flag; leaving any trigger first resets _nGol and prevents the score. Blue goals flash drone
    /// 3 or 4's icons, white goals drone 1 or 2's.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (_nGol == 10 && other.tag == "Soccer1B" && _bReady1)
        {
            _SimulationManager.GetPointSoccerBlue();
            _bReady1 = false;
            if (_nDroneNumber == 3)
            {
                _SimulationManager._scr1Point3.FlashIcon();
                _SimulationManager._scrCN_1Point3.FlashIcon();

            }
            else if (_nDroneNumber == 4)
            {
                _SimulationManager._scr1Point4.FlashIcon();
                _SimulationManager._scrCN_1Point4.FlashIcon();
            }
        }
        else if (_nGol == 20 && other.tag == "Soccer2B" && _bReady2)
        {
            _SimulationManager.GetPointSoccerWhite();
            _bReady2 = false;
            if (_nDroneNumber == 1)
            {
                _SimulationManager._scr1Point1.FlashIcon();
                _SimulationManager._scrCN_1Point1.FlashIcon();

            }
            else if (_nDroneNumber == 2)
            {
                _SimulationManager._scr1Point2.FlashIcon();
                _SimulationManager._scrCN_1Point2.FlashIcon();
            }

        }
    }
    void OnTriggerExit(Collider other)
    {

        // Leaving any trigger clears the marker, whatever its tag.
        _nGol = 0;


    }
}
