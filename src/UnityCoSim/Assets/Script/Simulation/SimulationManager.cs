/*
 * Runs a drone flight simulator scene frame by frame. It reads the keyboard and on-screen button
 * state, ramps it into stick values on the first drone, and mirrors those values on the UI. It
 * also tunes the delay, force, drag, trim offsets, stick limits and dead zones, and it switches
 * camera views, control layouts and three backgrounds. On top of that it runs target practice,
 * four timed mini-games and a timed soccer match. Update calls a fixed chain of helpers: the key
 * helpers set the _bIsW-style flags that Update_Coltrol_L/R and, last of all, Update_CheckKey read
 * in the same frame. While the program manager is recording, key changes go to it as move cells
 * and the keyboard stick ramps are skipped.
 */
using UnityEngine;

public class SimulationManager : MonoBehaviour
{
    /// <summary>
    /// Read for the drone type in slot 0 of _eCurDroneType, for the _bCoDroneDIY and _bCoDroneMINI
    /// flags, and for the game UI object that ChangeBG shows and hides.
    /// </summary>
    public main _main;
    /// <summary>
    /// Shared recording state. Its _bIsREC flag gates several helpers, this class writes its
    /// _fREC_Time every frame, and Set_CellData receives every recorded move.
    /// </summary>
    public SimulationProgramManager _simulationProgramManager;
    public RobotConnectorBoard _RobotConnectorBoard;
    /// <summary>
    /// Only its _bIsConnectingBoard flag is read. When that flag is true, the keyboard stick ramps,
    /// Shift and Space are skipped, and the joystick bars and dead-zone keys take over.
    /// </summary>
    public SimulationConnect _SimulationConnect_1;
    public SimulationConnect _SimulationConnect_2;
    public SimulationConnect _SimulationConnect_3;
    public SimulationConnect _SimulationConnect_4;
    /// <summary>
    /// The drone the keyboard drives. Its _fControl_* values are written by the ramps, and its
    /// transform feeds the UI gauges. Drones 2 to 4 are only readied, hidden, shown, reset, placed
    /// for soccer and given drag here.
    /// </summary>
    public Each_SimDrone _Each_SimDrone1;
    public Each_SimDrone _Each_SimDrone2;
    public Each_SimDrone _Each_SimDrone3;
    public Each_SimDrone _Each_SimDrone4;
    /// <summary>
    /// NORMAL or DRONE. Change_View flips it, and it decides which camera renders to the screen and
    /// which one renders into _renSubView.
    /// </summary>
    public EViewMode _eViewMode;
    public UILabel _lblViewModeText;
    /// <summary>
    /// Toggled by Change_RCMode. Together with the view mode, it picks how Update_UI rotates the
    /// power cover.
    /// </summary>
    public bool _bIsRC = true;
    /// <summary>
    /// One of A to D. Change_ControlMode advances it cyclically, and Update_CheckKey uses it to map
    /// each key to a recorded move.
    /// </summary>
    public EMode _eControlMode;
    public UILabel _lblControlModeText;
    public UILabel _lblRCAbsoluteText;
    public UISprite _sprCN_RCAbsolute;
    public UISprite _sprModeL_U;
    public UISprite _sprModeL_D;
    public UISprite _sprModeL_L;
    public UISprite _sprModeL_R;
    public UISprite _sprModeL_F;
    public UISprite _sprModeL_B;
    public UISprite _sprModeL_LT;
    public UISprite _sprModeL_RT;
    public UISprite _sprModeR_U;
    public UISprite _sprModeR_D;
    public UISprite _sprModeR_L;
    public UISprite _sprModeR_R;
    public UISprite _sprModeR_F;
    public UISprite _sprModeR_B;
    public UISprite _sprModeR_LT;
    public UISprite _sprModeR_RT;
    public UILabel _lblKeyName_LU;
    public UILabel _lblKeyName_LD;
    public UILabel _lblKeyName_LL;
    public UILabel _lblKeyName_LR;
    public UILabel _lblKeyName_RU;
    public UILabel _lblKeyName_RD;
    public UILabel _lblKeyName_RL;
    public UILabel _lblKeyName_RR;
    public UISprite _sprCN_KeyName_LU;
    public UISprite _sprCN_KeyName_LD;
    public UISprite _sprCN_KeyName_LL;
    public UISprite _sprCN_KeyName_LR;
    public UISprite _sprCN_KeyName_RU;
    public UISprite _sprCN_KeyName_RD;
    public UISprite _sprCN_KeyName_RL;
    public UISprite _sprCN_KeyName_RR;
    /// <summary>
    /// Ramp setting, kept in 0..10. At 0 the sticks jump straight to their limit. Otherwise they
    /// move at (11 - delay) * 100 units per second; for example, delay 8 gives 300 per second, so a
    /// stick reaches a limit of 50 in about 0.17 s.
    /// </summary>
    public int _nDelay;
    public UILabel _lblDelay;
    public UISprite _sprDelayBtn_M;
    public UISprite _sprDelayBtn_P;
    /// <summary>
    /// Kept in 1..9 by Force_Minus and Force_Plus and shown on _lblForce.
    /// </summary>
    public int _nForce;
    public UILabel _lblForce;
    public UISprite _sprForceBtn_7;
    public UISprite _sprForceBtn_8;
    /// <summary>
    /// Kept in 1..9. The rigidbodies get drag and angular drag of (10 - n) * 2 + 2: n = 6 gives 10,
    /// n = 9 gives 4 and n = 1 gives 20. Start only shows 6 on the label; the rigidbodies get the
    /// formula the first time a drag button is used.
    /// </summary>
    public int _nDrag;
    public UILabel _lblDrag;
    public UISprite _sprDragBtn_9;
    public UISprite _sprDragBtn_0;
    /// <summary>
    /// Trim offsets, stepped by 2 from the keys and buttons. The bound is tested before the step,
    /// so an even value stops at ±100, while an odd value left by Shaky_OnOff, such as 19, ends one
    /// step past at 101.
    /// </summary>
    public int _nOffsetX = 0;
    public int _nOffsetY = 0;
    public int _nOffsetRoll = 0;
    public int _nOffsetZ = 0;
    public UISprite _sprOffsetBtn_XM;
    public UISprite _sprOffsetBtn_XP;
    public UISprite _sprOffsetBtn_YM;
    public UISprite _sprOffsetBtn_YP;
    public UISprite _sprOffsetBtn_RollM;
    public UISprite _sprOffsetBtn_RollP;
    public UISprite _sprOffsetBtn_ZM;
    public UISprite _sprOffsetBtn_ZP;
    public GameObject _goTrimBtn_U;
    public GameObject _goTrimBtn_O;
    public GameObject _goTrimBtn_P;
    public GameObject _goTrimBtn_Colon;
    public UISprite _sprFunction_T;
    public UISprite _sprFunction_G;
    public UISprite _sprLeftBtn_W;
    public UISprite _sprLeftBtn_S;
    public UISprite _sprLeftBtn_A;
    public UISprite _sprLeftBtn_D;
    public Transform _trValuePoint_L;
    public UISprite _sprRightBtn_Up;
    public UISprite _sprRightBtn_Down;
    public UISprite _sprRightBtn_Left;
    public UISprite _sprRightBtn_Right;
    public Transform _trValuePoint_R;
    public UISprite _sprShiftBtn;
    public UISprite _sprSpaceBtn;
    public Transform _trDelayBar;
    public int _nSelectAxis = 0;
    /// <summary>
    /// Stick limits per axis. They are kept in 10..50 when edited and clamp _fControl_* in the
    /// ramps. The UI power area sprite is drawn at twice each limit, so 50 gives a 100-wide box.
    /// </summary>
    public int _nLim_L_X = 50;
    public int _nLim_L_Y = 50;
    public int _nLim_R_X = 50;
    public int _nLim_R_Y = 50;
    /// <summary>
    /// Dead zones, stepped by 4 in 8..40 while a board is connected. Here they only size the
    /// dead-zone sprites in DeadZoneUI.
    /// </summary>
    public int _nDeadZoneXL = 12;
    public int _nDeadZoneYL = 12;
    public int _nDeadZoneXR = 12;
    public int _nDeadZoneYR = 12;
    public UISprite _UISprPowerArea_L;
    public UISprite _UISprPowerArea_R;
    public Transform _trKeyLeftBox;
    public Transform _trKeyRightBox;
    /// <summary>
    /// Set by the press and release events of the power areas. If both are true, Update_EditPower
    /// only edits the left one.
    /// </summary>
    public bool _bIsEditPower_L = false;
    public bool _bIsEditPower_R = false;
    public int _nAreaL_MousePosX;
    public int _nAreaL_MousePosY;
    public int _nAreaR_MousePosX;
    public int _nAreaR_MousePosY;
    public TrailRenderer _trL;
    public TrailRenderer _trR;
    /// <summary>
    /// Held state for this frame: true if the physical key is down or the matching on-screen button
    /// is pressed.
    /// </summary>
    public bool _bIsW;
    public bool _bIsS;
    public bool _bIsA;
    public bool _bIsD;
    /// <summary>
    /// Set by PressKey_* and cleared by ReleaseKey_*, so an on-screen button holds its direction
    /// until it is released.
    /// </summary>
    public bool _bIsW_Click;
    public bool _bIsS_Click;
    public bool _bIsA_Click;
    public bool _bIsD_Click;
    /// <summary>
    /// Last state sent to the recorder. Update_CheckKey compares it with the live flag to record
    /// changes only, and updates it only while recording.
    /// </summary>
    public bool _bIsW_Old;
    public bool _bIsS_Old;
    public bool _bIsA_Old;
    public bool _bIsD_Old;
    public bool _bIsUp;
    public bool _bIsDown;
    public bool _bIsLeft;
    public bool _bIsRight;
    public bool _bIsUp_Click;
    public bool _bIsDown_Click;
    public bool _bIsLeft_Click;
    public bool _bIsRight_Click;
    public bool _bIsUp_Old;
    public bool _bIsDown_Old;
    public bool _bIsLeft_Old;
    public bool _bIsRight_Old;
    public UILabel _lblValueLX;
    public UILabel _lblValueLY;
    public UILabel _lblValueRX;
    public UILabel _lblValueRY;
    public Transform _trPower;
    public Transform _trPowerCover;
    public Transform _trPowerCone;
    public Transform _trUI_Dir;
    public Transform _trUI_PosX;
    public Transform _trUI_PosY;
    public Transform _trUI_PosZ;
    public Camera _camMainCam1;
    public Camera _camMainCam2;
    public Camera _camMainCam3;
    public Camera _camMainCam4;
    public Camera _camDroneCam1;
    public Camera _camDroneCam2;
    public Camera _camDroneCam3;
    public Camera _camDroneCam4;
    public RenderTexture _renSubView;
    public GameObject _goGrpCamUI;
    public Transform _trDirectionArrow;
    public GameObject _grpKey_Left;
    public GameObject _grpKey_Right;
    public GameObject _grpKey_Space;
    public Transform _trJoyBarXL;
    public Transform _trJoyBarYL;
    public Transform _trJoyBarXR;
    public Transform _trJoyBarYR;
    public UISprite _sprDeadZoneLineXL1;
    public UISprite _sprDeadZoneLineXL2;
    public UISprite _sprDeadZoneLineYL1;
    public UISprite _sprDeadZoneLineYL2;
    public UISprite _sprDeadZoneBoxL;
    public UISprite _sprDeadZoneLineXR1;
    public UISprite _sprDeadZoneLineXR2;
    public UISprite _sprDeadZoneLineYR1;
    public UISprite _sprDeadZoneLineYR2;
    public UISprite _sprDeadZoneBoxR;
    /// <summary>
    /// STATE keeps the target ball still between hits; MOVE lets Update_TargetControl steer it each
    /// frame. Each mode has its own hit count.
    /// </summary>
    public ETargetMode _eTargetMode;
    public int _nCount_State;
    public int _nCount_Move;
    /// <summary>
    /// Distance from the drone to the target ball minus 35, truncated to an int.
    /// </summary>
    public int _nDistance_Target;
    public GameObject _goTargetBall;
    public Transform _trTargetBall;
    public Transform _trAutoPositionBall;
    public BallLookAt _ballLookAt;
    public Transform _trLookAt;
    public UILabel _lblMode;
    public UILabel _lblCount;
    public UILabel _lblDistance;
    public AudioSource _audContact;
    public Transform _trLight;
    public AutoAlpha _alpWall_F;
    public AutoAlpha _alpWall_B;
    public AutoAlpha _alpWall_L;
    public AutoAlpha _alpWall_R;
    public AudioListener _lisMain;
    public AudioListener _lisDrone;
    public AudioListener _lisSoccer;
    public Transform _trLandingPoint;
    public UILabel _lblDrone;
    /// <summary>
    /// When true, Shaky_OnOff has put random values into the trim offsets.
    /// </summary>
    public bool _bIsShaky = false;
    public UISprite _sprCheckShaky;
    public bool _bIsWind = false;
    public UISprite _sprCheckWind;
    /// <summary>
    /// Unit wind direction, with its vertical part drawn small before normalizing. _v3WindPower is
    /// that direction scaled by gust strength and the ramp.
    /// </summary>
    public Vector3 _v3WindDir = Vector3.zero;
    public Vector3 _v3WindPower = Vector3.zero;
    /// <summary>
    /// Length of the current gust in seconds, drawn from 10..40, and the time elapsed in it.
    /// </summary>
    public float _fWindTime = 0;
    public float _fCurWindTime = 0;
    /// <summary>
    /// Gust strength from 0..5, and the 0..1 ramp applied to it at the start and end of each gust.
    /// </summary>
    public float _fWindPower = 0;
    public float _fWindPowerControl = 0;
    /// <summary>
    /// Background index 1, 2 or 3, cycled by F2. Background 3 is the soccer field with four drones
    /// and a four-way split screen.
    /// </summary>
    public int _nBG = 1;
    public GameObject _goBG1;
    public GameObject _goBG2;
    public GameObject _goBG3;
    /// <summary>
    /// The four-element arrays are always addressed with fixed indices 0 to 3, so their sizes must
    /// stay at four.
    /// </summary>
    public GameObject[] _goGameBall1 = new GameObject[4];
    public UISprite[] _sprGameBall1_UI = new UISprite[4];
    public GameObject[] _goGameObj2 = new GameObject[4];
    public UISprite[] _sprGame_O_UI = new UISprite[4];
    public UISprite[] _sprGame_X_UI = new UISprite[4];
    public Respawn[] _scrRespawn = new Respawn[4];
    /// <summary>
    /// Selected mini-games. GameStartStop needs at least one of them, and the toggle buttons for
    /// them are hidden while a game runs.
    /// </summary>
    public bool _bEnableGame1 = true;
    /// <summary>
    /// True while the mini-game clock runs. It also stops the soccer countdown branch in
    /// Update_GameMainTime.
    /// </summary>
    public bool _bGameMode = false;
    public float _fGameMainTime;
    public UILabel _lblGameMainTime;
    public AudioSource _audHitObj;
    public AudioSource _audReload;
    public AudioSource _audFire;
    public AudioSource _audWet;
    public int _nGame1Ball;
    public UILabel _lblGame1EndTime;
    /// <summary>
    /// Best completion time for game 1. Starting at 999999 makes the first finish always count as a
    /// record.
    /// </summary>
    public float _fHighScore1 = 999999f;
    /// <summary>
    /// Progress in game 2, encoded as the correct digits hit so far (1000, 1200, 1230, 1234).
    /// Failure codes 9999, 1999, 1299 and 1239 all compare at or above 1234, so they also end the
    /// run.
    /// </summary>
    public int _nGame2Step;
    public UILabel _lblGame2EndTime;
    public float _fHighScore2 = 999999f;
    public int _nGame3Step;
    public bool _bIsGame3Over = false;
    /// <summary>
    /// Shots left. GetBullet sets it to 100, and UpdateShot spends one per shot.
    /// </summary>
    public int _nCurBullet;
    public UILabel _lblGame3EndTime;
    public int _Game3GetPoint;
    public int _nHighScore3 = 0;
    public UILabel _lblGame3GetPoint;
    private float _fCurFireTime = 0;
    /// <summary>
    /// Seconds between automatic shots, so one pickup of 100 bullets lasts about 20 s of fire.
    /// </summary>
    private float _fFireInterval = 0.2f;
    public UILabel _lblGame3GetBullet;
    public GameObject _pfBullet;
    public Transform _trBulletParent;
    public Transform _trBulletFire;
    public Transform _trBallLuncher;
    public Transform _trFirePoint;
    public GameObject _pfBlackBall;
    private float _fCurBlackBallTime = 0;
    /// <summary>
    /// Seconds between black ball spawns. Update_SpawnBlackBall lowers it as the game clock passes
    /// each 30 s step.
    /// </summary>
    private float _fBlackBallInterval = 1;
    public GameObject _pfBlackBallPop;
    public GameObject _goViewB_Ink;
    /// <summary>
    /// Stage of the yellow ball schedule: 0 before the first ball, 1 to 20 for each ball, and 21
    /// when the schedule is done.
    /// </summary>
    public int _nCountYellowBall = 0;
    /// <summary>
    /// Set when the current yellow ball is caught, which blocks the lose branch for that stage.
    /// </summary>
    public bool _bIsYellowBallGet = false;
    /// <summary>
    /// Set once a ball is lost, so the lose branch cannot count the same stage again before the
    /// next ball shows.
    /// </summary>
    public bool _bHold_Lose = false;
    public int _nGetYellowBall = 0;
    public int _nLoseYellowBall = 0;
    public UILabel _lblGetYellowBall;
    public UILabel _lblLoseYellowBall;
    public GameObject _goYellowBall;
    public bool _bEnableGame2;
    public bool _bEnableGame3;
    public bool _bEnableGame4;
    public GameObject _goBtnGame1;
    public GameObject _goBtnGame2;
    public GameObject _goBtnGame3;
    public GameObject _goBtnGame4;
    public Transform _trTriangle1;
    public Transform _trTriangle2;
    public Transform _trTriangle3;
    public Transform _trTriangle4;
    public AutoMove _scrAutoMove_G1;
    public AutoMove _scrAutoMove_G2;
    public AutoMove _scrAutoMove_G3;
    public AutoMove _scrAutoMove_G4;
    public UILabel _lblStartStop;
    public UISprite _sprCN_StartStop;
    public UISprite _sprControlLock;
    public GameObject _goGameObj_1;
    public GameObject _goGameObj_2;
    public GameObject _goGameObj_3;
    public int _nHighScore4 = 0;
    public GameObject _goHighScore1;
    public GameObject _goHighScore2;
    public GameObject _goHighScore3;
    public GameObject _goHighScore4;
    public UILabel _lblHighScore1;
    public UILabel _lblHighScore2;
    public UILabel _lblHighScore3;
    public UILabel _lblHighScore4;
    public GameObject _goSoccerUI;
    public GameObject _goTrainingModeUI;
    public SphereCollider _col1A;
    public SphereCollider _col1B;
    public SphereCollider _col2A;
    public SphereCollider _col2B;
    public int _nPointW;
    public int _nPointB;
    /// <summary>
    /// Soccer countdown in seconds. ResetSoccer sets it back to 180.
    /// </summary>
    public float _fSoccerTime = 180f;
    public UILabel _lblPointW;
    public UILabel _lblPointB;
    /// <summary>
    /// True while the soccer match runs. Goals only count while it is true, and the countdown stops
    /// when it turns false.
    /// </summary>
    public bool _bIsGamePlay;
    public UILabel _lblSoccerTime;
    public AudioSource _audGameOver;
    public AutoAlpha _scr1Point1;
    public AutoAlpha _scr1Point2;
    public AutoAlpha _scr1Point3;
    public AutoAlpha _scr1Point4;
    public AutoAlpha _scrCN_1Point1;
    public AutoAlpha _scrCN_1Point2;
    public AutoAlpha _scrCN_1Point3;
    public AutoAlpha _scrCN_1Point4;

    /// <summary>
    /// Sets the starting settings and labels, readies all four drones, and leaves only the first
    /// main camera rendering.
    /// </summary>
    void Start()
    {
        _nDelay = 8;
        _lblDelay.text = _nDelay.ToString();
        _nForce = 5;
        _lblForce.text = _nForce.ToString();
        _nDrag = 6;
        _lblDrag.text = _nDrag.ToString();

        _Each_SimDrone1.DroneState_Ready();
        _Each_SimDrone2.DroneState_Ready();
        _Each_SimDrone3.DroneState_Ready();
        _Each_SimDrone4.DroneState_Ready();
        // Advances the layout by one step from the stored _eControlMode, so the layout shown at
        // start is the one after the stored value.
        Change_ControlMode();
        TrailRenderer_Off();
        // An x scale of 0 collapses the delay bar, so it is hidden until something else scales it.
        _trDelayBar.localScale = new Vector3(0, 1, 1);
        _goTrimBtn_U.SetActive(false);
        _goTrimBtn_O.SetActive(false);
        _goTrimBtn_P.SetActive(false);
        _goTrimBtn_Colon.SetActive(false);
        _goYellowBall.SetActive(false);
        _goHighScore1.SetActive(false);
        _goHighScore2.SetActive(false);
        _goHighScore3.SetActive(false);
        _goHighScore4.SetActive(false);
        _goSoccerUI.SetActive(false);

        _camMainCam2.enabled = false;
        _camMainCam3.enabled = false;
        _camMainCam4.enabled = false;
    }

    /// <summary>
    /// Turns the trails on 0.6 s later through Invoke, which looks the method up by its name
    /// string; renaming TrailRenderer_On would silently stop this. It also resets the light
    /// rotation.
    /// </summary>
    public void Init()
    {
        Invoke("TrailRenderer_On", 0.6f);
        _trLight.localEulerAngles = Vector3.zero;
    }

    public void TrailRenderer_On()
    {
        _trL.enabled = true;
        _trR.enabled = true;
    }

    public void TrailRenderer_Off()
    {
        _trL.enabled = false;
        _trR.enabled = false;
    }

    /// <summary>
    /// Lowers the delay toward 0. The label is refreshed even when the bound stops the change.
    /// </summary>
    public void Delay_Minus()
    {
        if (_nDelay > 0)
        {
            _nDelay -= 1;
        }
        _lblDelay.text = _nDelay.ToString();
    }

    /// <summary>
    /// Raises the delay up to 10. At 10 the ramp rate is (11 - 10) * 100 = 100 units per second.
    /// </summary>
    public void Delay_Plus()
    {
        if (_nDelay < 10)
        {
            _nDelay += 1;
        }
        _lblDelay.text = _nDelay.ToString();
    }

    /// <summary>
    /// Lowers the force down to 1 and refreshes its label.
    /// </summary>
    public void Force_Minus()
    {
        if (_nForce > 1)
        {
            _nForce -= 1;
        }
        _lblForce.text = _nForce.ToString();
    }

    /// <summary>
    /// Raises the force up to 9 and refreshes its label.
    /// </summary>
    public void Force_Plus()
    {
        if (_nForce < 9)
        {
            _nForce += 1;
        }
        _lblForce.text = _nForce.ToString();
    }

    /// <summary>
    /// Lowers the drag setting down to 1, then writes the same drag and angular drag to all four
    /// rigidbodies. For example, 6 to 5 changes drag from 10 to 12.
    /// </summary>
    public void Drag_Minus()
    {
        if (_nDrag > 1)
        {
            _nDrag -= 1;
        }
        _Each_SimDrone1._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone1._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone2._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone2._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone3._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone3._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone4._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone4._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _lblDrag.text = _nDrag.ToString();
    }

    /// <summary>
    /// Raises the drag setting up to 9 and writes it to all four rigidbodies. For example, 8 to 9
    /// changes drag from 6 to 4.
    /// </summary>
    public void Drag_Plus()
    {
        if (_nDrag < 9)
        {
            _nDrag += 1;
        }
        _Each_SimDrone1._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone1._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone2._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone2._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone3._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone3._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone4._rbDrone.drag = ((10 - _nDrag) * 2) + 2f;
        _Each_SimDrone4._rbDrone.angularDrag = ((10 - _nDrag) * 2) + 2f;
        _lblDrag.text = _nDrag.ToString();
    }

    /// <summary>
    /// Steps the X trim down by 2 while it is above -100. It is driven by the J key or a button,
    /// and nothing here passes it to a drone.
    /// </summary>
    public void OffsetX_Minus()
    {
        if (_nOffsetX > -100)
        {
            _nOffsetX -= 2;
        }
    }

    /// <summary>
    /// Steps the X trim up by 2 while it is below 100.
    /// </summary>
    public void OffsetX_Plus()
    {
        if (_nOffsetX < 100)
        {
            _nOffsetX += 2;
        }
    }

    /// <summary>
    /// Steps the Y trim down by 2 while it is above -100.
    /// </summary>
    public void OffsetY_Minus()
    {
        if (_nOffsetY > -100)
        {
            _nOffsetY -= 2;
        }
    }

    /// <summary>
    /// Steps the Y trim up by 2 while it is below 100.
    /// </summary>
    public void OffsetY_Plus()
    {
        if (_nOffsetY < 100)
        {
            _nOffsetY += 2;
        }
    }

    /// <summary>
    /// Steps the roll trim down by 2 while it is above -100.
    /// </summary>
    public void OffsetRoll_Minus()
    {
        if (_nOffsetRoll > -100)
        {
            _nOffsetRoll -= 2;
        }
    }

    /// <summary>
    /// Steps the roll trim up by 2 while it is below 100.
    /// </summary>
    public void OffsetRoll_Plus()
    {
        if (_nOffsetRoll < 100)
        {
            _nOffsetRoll += 2;
        }
    }

    /// <summary>
    /// Steps the Z trim down by 2 while it is above -100.
    /// </summary>
    public void OffsetZ_Minus()
    {
        if (_nOffsetZ > -100)
        {
            _nOffsetZ -= 2;
        }
    }

    /// <summary>
    /// Steps the Z trim up by 2 while it is below 100.
    /// </summary>
    public void OffsetZ_Plus()
    {
        if (_nOffsetZ < 100)
        {
            _nOffsetZ += 2;
        }
    }

    /// <summary>
    /// Starts mouse editing of the left stick limits; Update_EditPower then follows the mouse each
    /// frame until End_PowerEdit_L.
    /// </summary>
    public void Start_PowerEdit_L()
    {
        _bIsEditPower_L = true;
    }

    public void Start_PowerEdit_R()
    {
        _bIsEditPower_R = true;
    }

    public void End_PowerEdit_L()
    {
        _bIsEditPower_L = false;
    }

    public void End_PowerEdit_R()
    {
        _bIsEditPower_R = false;
    }

    /// <summary>
    /// On-screen button handlers. A press latches the click flag, which Update_Key_W and its
    /// siblings OR with the physical key each frame until the release handler clears it.
    /// </summary>
    public void PressKey_W()
    {
        _bIsW_Click = true;
    }

    public void ReleaseKey_W()
    {
        _bIsW_Click = false;
    }

    public void PressKey_S()
    {
        _bIsS_Click = true;
    }

    public void ReleaseKey_S()
    {
        _bIsS_Click = false;
    }

    public void PressKey_A()
    {
        _bIsA_Click = true;
    }

    public void ReleaseKey_A()
    {
        _bIsA_Click = false;
    }

    public void PressKey_D()
    {
        _bIsD_Click = true;
    }

    public void ReleaseKey_D()
    {
        _bIsD_Click = false;
    }

    public void PressKey_Up()
    {
        _bIsUp_Click = true;
    }

    public void ReleaseKey_Up()
    {
        _bIsUp_Click = false;
    }

    public void PressKey_Down()
    {
        _bIsDown_Click = true;
    }

    public void ReleaseKey_Down()
    {
        _bIsDown_Click = false;
    }

    public void PressKey_Left()
    {
        _bIsLeft_Click = true;
    }

    public void ReleaseKey_Left()
    {
        _bIsLeft_Click = false;
    }

    public void PressKey_Right()
    {
        _bIsRight_Click = true;
    }

    public void ReleaseKey_Right()
    {
        _bIsRight_Click = false;
    }

    /// <summary>
    /// Swaps the main and drone cameras. The camera not on screen renders into _renSubView for the
    /// small preview, and the camera UI group is shown only in the normal view.
    /// </summary>
    public void Change_View()
    {
        if (_eViewMode == EViewMode.NORMAL)
        {
            _eViewMode = EViewMode.DRONE;
            _lblViewModeText.text = "B";
            _camMainCam1.targetTexture = _renSubView;
            _camDroneCam1.targetTexture = null;
            _goGrpCamUI.SetActive(false);
            // On the soccer background the drone cameras replace the four quadrant main cameras.
            // The first drone camera gets the top-left quarter, the same spot as main camera 1.
            if (_nBG == 3)
            {
                _camMainCam1.enabled = false;
                _camMainCam2.enabled = false;
                _camMainCam3.enabled = false;
                _camMainCam4.enabled = false;
                _camDroneCam1.rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                _camDroneCam1.enabled = true;
                _camDroneCam2.enabled = true;
                _camDroneCam3.enabled = true;
                _camDroneCam4.enabled = true;
            }
            else
            {
                _camMainCam1.enabled = true;
                _camDroneCam1.enabled = true;
            }
            // The listener follows the view, so the audio always comes from the camera on screen.
            Change_Listener();
            // If game 3 has ended, the ink overlay is shown only in the drone view; switching back
            // hides it.
            if (_bIsGame3Over)
            {
                _goViewB_Ink.SetActive(true);
            }
        }
        else if (_eViewMode == EViewMode.DRONE)
        {
            _eViewMode = EViewMode.NORMAL;
            _lblViewModeText.text = "A";
            _camMainCam1.targetTexture = null;
            _camDroneCam1.targetTexture = _renSubView;
            _goGrpCamUI.SetActive(true);
            if (_nBG == 3)
            {
                _camMainCam1.enabled = true;
                _camMainCam2.enabled = true;
                _camMainCam3.enabled = true;
                _camMainCam4.enabled = true;
                _camDroneCam1.enabled = false;
                _camDroneCam2.enabled = false;
                _camDroneCam3.enabled = false;
                _camDroneCam4.enabled = false;
            }
            else
            {
                // Outside soccer, both cameras are reset to full-screen rectangles, undoing any
                // quarter rectangle left from the soccer background.
                _camMainCam1.rect = new Rect(0, 0, 1, 1);
                _camDroneCam1.rect = new Rect(0, 0, 1, 1);
                _camMainCam1.enabled = true;
                _camDroneCam1.enabled = true;
            }
            Change_Listener();
            _goViewB_Ink.SetActive(false);
        }
    }

    /// <summary>
    /// Flips the RC flag and shows the matching text and sprite. Update_UI reads the flag to orient
    /// the power cover.
    /// </summary>
    public void Change_RCMode()
    {
        _bIsRC = !_bIsRC;
        if (_bIsRC)
        {
            _lblRCAbsoluteText.text = "Normal";
            _sprCN_RCAbsolute.spriteName = "CN_Normal";
        }
        else
        {
            _lblRCAbsoluteText.text = "Absolute";
            _sprCN_RCAbsolute.spriteName = "CN_Absolut";
        }
    }

    /// <summary>
    /// Cycles the control layout A to B to C to D and back to A. Each step rebuilds the key labels
    /// and arrow sprites.
    /// </summary>
    public void Change_ControlMode()
    {
        if (_eControlMode == EMode.A)
        {
            Change_ControlMode_B();
        }
        else if (_eControlMode == EMode.B)
        {
            Change_ControlMode_C();
        }
        else if (_eControlMode == EMode.C)
        {
            Change_ControlMode_D();
        }
        else if (_eControlMode == EMode.D)
        {
            Change_ControlMode_A();
        }
    }

    /// <summary>
    /// Layout 1: the left keys give forward, backward and turns, and the right keys give up, down
    /// and sideways. Clear_ControlModeUI runs first, so only this layout's sprites stay visible.
    /// </summary>
    void Change_ControlMode_A()
    {
        _eControlMode = EMode.A;
        _lblControlModeText.text = "1";
        Clear_ControlModeUI();
        _sprModeL_F.enabled = true;
        _lblKeyName_LU.text = "Forward";
        _sprCN_KeyName_LU.spriteName = "CN_Forward";
        _sprModeL_B.enabled = true;
        _lblKeyName_LD.text = "Backward";
        _sprCN_KeyName_LD.spriteName = "CN_Backward";
        _sprModeL_LT.enabled = true;
        _lblKeyName_LL.text = "Left\nTurn";
        _sprCN_KeyName_LL.spriteName = "CN_Left Turn";
        _sprModeL_RT.enabled = true;
        _lblKeyName_LR.text = "Right\nTurn";
        _sprCN_KeyName_LR.spriteName = "CN_Right Turn";
        _sprModeR_U.enabled = true;
        _lblKeyName_RU.text = "Up";
        _sprCN_KeyName_RU.spriteName = "CN_Up";
        _sprModeR_D.enabled = true;
        _lblKeyName_RD.text = "Down";
        _sprCN_KeyName_RD.spriteName = "CN_Down";
        _sprModeR_L.enabled = true;
        _lblKeyName_RL.text = "Left";
        _sprCN_KeyName_RL.spriteName = "CN_Left";
        _sprModeR_R.enabled = true;
        _lblKeyName_RR.text = "Right";
        _sprCN_KeyName_RR.spriteName = "CN_right";
    }

    /// <summary>
    /// Layout 2: like layout 1, but the left keys take up and down and the right keys take forward
    /// and backward.
    /// </summary>
    void Change_ControlMode_B()
    {
        _eControlMode = EMode.B;
        _lblControlModeText.text = "2";
        Clear_ControlModeUI();
        _sprModeL_U.enabled = true;
        _lblKeyName_LU.text = "Up";
        _sprCN_KeyName_LU.spriteName = "CN_Up";
        _sprModeL_D.enabled = true;
        _lblKeyName_LD.text = "Down";
        _sprCN_KeyName_LD.spriteName = "CN_Down";
        _sprModeL_LT.enabled = true;
        _lblKeyName_LL.text = "Left\nTurn";
        _sprCN_KeyName_LL.spriteName = "CN_Left Turn";
        _sprModeL_RT.enabled = true;
        _lblKeyName_LR.text = "Right\nTurn";
        _sprCN_KeyName_LR.spriteName = "CN_Right Turn";
        _sprModeR_F.enabled = true;
        _lblKeyName_RU.text = "Forward";
        _sprCN_KeyName_RU.spriteName = "CN_Forward";
        _sprModeR_B.enabled = true;
        _lblKeyName_RD.text = "Backward";
        _sprCN_KeyName_RD.spriteName = "CN_Backward";
        _sprModeR_L.enabled = true;
        _lblKeyName_RL.text = "Left";
        _sprCN_KeyName_RL.spriteName = "CN_Left";
        _sprModeR_R.enabled = true;
        _lblKeyName_RR.text = "Right";
        _sprCN_KeyName_RR.spriteName = "CN_right";
    }

    /// <summary>
    /// Layout 3: the left keys give forward, backward and sideways, and the right keys give up,
    /// down and turns.
    /// </summary>
    void Change_ControlMode_C()
    {
        _eControlMode = EMode.C;
        _lblControlModeText.text = "3";
        Clear_ControlModeUI();
        _sprModeL_F.enabled = true;
        _lblKeyName_LU.text = "Forward";
        _sprCN_KeyName_LU.spriteName = "CN_Forward";
        _sprModeL_B.enabled = true;
        _lblKeyName_LD.text = "Backward";
        _sprCN_KeyName_LD.spriteName = "CN_Backward";
        _sprModeL_L.enabled = true;
        _lblKeyName_LL.text = "Left";
        _sprCN_KeyName_LL.spriteName = "CN_Left";
        _sprModeL_R.enabled = true;
        _lblKeyName_LR.text = "Right";
        _sprCN_KeyName_LR.spriteName = "CN_right";
        _sprModeR_U.enabled = true;
        _lblKeyName_RU.text = "Up";
        _sprCN_KeyName_RU.spriteName = "CN_Up";
        _sprModeR_D.enabled = true;
        _lblKeyName_RD.text = "Down";
        _sprCN_KeyName_RD.spriteName = "CN_Down";
        _sprModeR_LT.enabled = true;
        _lblKeyName_RL.text = "Left\nTurn";
        _sprCN_KeyName_RL.spriteName = "CN_Left Turn";
        _sprModeR_RT.enabled = true;
        _lblKeyName_RR.text = "Right\nTurn";
        _sprCN_KeyName_RR.spriteName = "CN_Right Turn";
    }

    /// <summary>
    /// Layout 4: the left keys give up, down and sideways, and the right keys give forward,
    /// backward and turns.
    /// </summary>
    void Change_ControlMode_D()
    {
        _eControlMode = EMode.D;
        _lblControlModeText.text = "4";
        Clear_ControlModeUI();
        _sprModeL_U.enabled = true;
        _lblKeyName_LU.text = "Up";
        _sprCN_KeyName_LU.spriteName = "CN_Up";
        _sprModeL_D.enabled = true;
        _lblKeyName_LD.text = "Down";
        _sprCN_KeyName_LD.spriteName = "CN_Down";
        _sprModeL_L.enabled = true;
        _lblKeyName_LL.text = "Left";
        _sprCN_KeyName_LL.spriteName = "CN_Left";
        _sprModeL_R.enabled = true;
        _lblKeyName_LR.text = "Right";
        _sprCN_KeyName_LR.spriteName = "CN_right";
        _sprModeR_F.enabled = true;
        _lblKeyName_RU.text = "Forward";
        _sprCN_KeyName_RU.spriteName = "CN_Forward";
        _sprModeR_B.enabled = true;
        _lblKeyName_RD.text = "Backward";
        _sprCN_KeyName_RD.spriteName = "CN_Backward";
        _sprModeR_LT.enabled = true;
        _lblKeyName_RL.text = "Left\nTurn";
        _sprCN_KeyName_RL.spriteName = "CN_Left Turn";
        _sprModeR_RT.enabled = true;
        _lblKeyName_RR.text = "Right\nTurn";
        _sprCN_KeyName_RR.spriteName = "CN_Right Turn";
    }

    /// <summary>
    /// Hides all sixteen direction sprites so that the next layout can enable its own eight.
    /// </summary>
    void Clear_ControlModeUI()
    {
        _sprModeL_U.enabled = false;
        _sprModeL_D.enabled = false;
        _sprModeL_L.enabled = false;
        _sprModeL_R.enabled = false;
        _sprModeL_F.enabled = false;
        _sprModeL_B.enabled = false;
        _sprModeL_LT.enabled = false;
        _sprModeL_RT.enabled = false;
        _sprModeR_U.enabled = false;
        _sprModeR_D.enabled = false;
        _sprModeR_L.enabled = false;
        _sprModeR_R.enabled = false;
        _sprModeR_F.enabled = false;
        _sprModeR_B.enabled = false;
        _sprModeR_LT.enabled = false;
        _sprModeR_RT.enabled = false;
    }

    /// <summary>
    /// The order matters. The key flags are refreshed before the stick ramps use them, and
    /// Update_CheckKey runs last so that it records this frame's final state.
    /// </summary>
    void Update()
    {
        Update_DirectionArrow();

        Update_Delay_Minus();
        Update_Delay_Plus();

        Update_OffsetX_Minus();
        Update_OffsetX_Plus();
        Update_OffsetY_Minus();
        Update_OffsetY_Plus();
        Update_OffsetRoll_Minus();
        Update_OffsetRoll_Plus();
        Update_OffsetZ_Minus();
        Update_OffsetZ_Plus();

        Update_Force_Minus();
        Update_Force_Plus();
        Update_Drag_Minus();
        Update_Drag_Plus();

        Update_Key_T();
        Update_Key_G();

        // While Shift is held, the movement flags are not refreshed and keep the previous frame's
        // values. In the meantime Update_EditPowerKey uses the same keys to change the limits.
        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
        {
            Update_Key_W();
            Update_Key_S();
            Update_Key_A();
            Update_Key_D();

            Update_Key_Up();
            Update_Key_Down();
            Update_Key_Left();
            Update_Key_Right();
        }

        Update_Coltrol_L();
        Update_Coltrol_R();
        Update_Key_Shift();
        Update_Key_Space();

        Update_JoyColtrol_UI_L();
        Update_JoyColtrol_UI_R();

        Update_EditPower();
        Update_EditPowerKey();
        Update_EditDeadZoneKey();
        Update_UI();

        Update_TargetControl();

        Update_Wind();

        Update_ChangeBG();

        Update_GameMainTime();

        UpdateShot();

        Update_SpawnBlackBall();

        Update_YellowBall();

        Update_REC_Time();
        Update_CheckKey();
    }

    /// <summary>
    /// Accumulates recording time. Every recorded key change resets it to 0, so it measures the
    /// time since the last recorded event.
    /// </summary>
    void Update_REC_Time()
    {
        if (_simulationProgramManager._bIsREC)
        {
            _simulationProgramManager._fREC_Time += Time.deltaTime;
        }
        else
        {
            _simulationProgramManager._fREC_Time = 0;
        }
    }

    /// <summary>
    /// Records edges only. A move is sent with true when a key goes down and with false when it
    /// comes up. The _Old flags are frozen while not recording, so a key still held when recording
    /// starts is recorded on the first frame.
    /// </summary>
    void Update_CheckKey()
    {
        if (!_simulationProgramManager._bIsREC)
        {
            return;
        }

        if (_bIsW_Old != _bIsW)
        {
            _bIsW_Old = _bIsW;
            // W maps to forward in layouts A and C and to up in B and D, matching the labels set
            // by Change_ControlMode_*.
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.FORWARD, _bIsW);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.UP, _bIsW);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.FORWARD, _bIsW);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.UP, _bIsW);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
        if (_bIsS_Old != _bIsS)
        {
            _bIsS_Old = _bIsS;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.BACKWARD, _bIsS);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.DOWN, _bIsS);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.BACKWARD, _bIsS);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.DOWN, _bIsS);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
        // A maps to a left turn in layouts A and B and to a sideways left move in C and D.
        if (_bIsA_Old != _bIsA)
        {
            _bIsA_Old = _bIsA;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsA);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsA);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.LEFT, _bIsA);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.LEFT, _bIsA);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
        if (_bIsD_Old != _bIsD)
        {
            _bIsD_Old = _bIsD;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsD);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsD);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT, _bIsD);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT, _bIsD);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }




        // The arrow keys take the complementary move of the letter keys in each layout. For
        // example, in layout B, W records UP and Up records FORWARD.
        if (_bIsUp_Old != _bIsUp)
        {
            _bIsUp_Old = _bIsUp;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.UP, _bIsUp);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.FORWARD, _bIsUp);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.UP, _bIsUp);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.FORWARD, _bIsUp);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
        if (_bIsDown_Old != _bIsDown)
        {
            _bIsDown_Old = _bIsDown;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.DOWN, _bIsDown);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.BACKWARD, _bIsDown);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.DOWN, _bIsDown);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.BACKWARD, _bIsDown);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
        if (_bIsLeft_Old != _bIsLeft)
        {
            _bIsLeft_Old = _bIsLeft;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.LEFT, _bIsLeft);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.LEFT, _bIsLeft);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsLeft);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsLeft);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
        if (_bIsRight_Old != _bIsRight)
        {
            _bIsRight_Old = _bIsRight;
            switch (_eControlMode)
            {
                case EMode.A:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT, _bIsRight);
                    break;
                case EMode.B:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT, _bIsRight);
                    break;
                case EMode.C:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsRight);
                    break;
                case EMode.D:
                    _simulationProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsRight);
                    break;
            }
            _simulationProgramManager._fREC_Time = 0;
        }
    }

    /// <summary>
    /// GetKeyDown changes the delay once per press, while GetKey lights the button sprite for as
    /// long as the key is held. The keypad minus works the same as the main minus key.
    /// </summary>
    void Update_Delay_Minus()
    {
        if (Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            Delay_Minus();
        }
        if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
        {
            _sprDelayBtn_M.enabled = true;
        }
        else
        {
            _sprDelayBtn_M.enabled = false;
        }
    }

    /// <summary>
    /// The Equals key and keypad plus both raise the delay once per press.
    /// </summary>
    void Update_Delay_Plus()
    {
        if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            Delay_Plus();
        }
        if (Input.GetKey(KeyCode.Equals) || Input.GetKey(KeyCode.KeypadPlus))
        {
            _sprDelayBtn_P.enabled = true;
        }
        else
        {
            _sprDelayBtn_P.enabled = false;
        }
    }

    /// <summary>
    /// Key 7 lowers the force once per press and lights its sprite while held.
    /// </summary>
    void Update_Force_Minus()
    {
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            Force_Minus();
        }
        if (Input.GetKey(KeyCode.Alpha7))
        {
            _sprForceBtn_7.enabled = true;
        }
        else
        {
            _sprForceBtn_7.enabled = false;
        }
    }

    /// <summary>
    /// Key 8 raises the force once per press and lights its sprite while held.
    /// </summary>
    void Update_Force_Plus()
    {
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            Force_Plus();
        }
        if (Input.GetKey(KeyCode.Alpha8))
        {
            _sprForceBtn_8.enabled = true;
        }
        else
        {
            _sprForceBtn_8.enabled = false;
        }
    }

    /// <summary>
    /// Key 9 lowers the drag once per press, which rewrites all four rigidbodies.
    /// </summary>
    void Update_Drag_Minus()
    {
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            Drag_Minus();
        }
        if (Input.GetKey(KeyCode.Alpha9))
        {
            _sprDragBtn_9.enabled = true;
        }
        else
        {
            _sprDragBtn_9.enabled = false;
        }
    }

    /// <summary>
    /// Key 0 raises the drag once per press.
    /// </summary>
    void Update_Drag_Plus()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Drag_Plus();
        }
        if (Input.GetKey(KeyCode.Alpha0))
        {
            _sprDragBtn_0.enabled = true;
        }
        else
        {
            _sprDragBtn_0.enabled = false;
        }
    }

    /// <summary>
    /// J lowers the X trim once per press and lights its sprite while held.
    /// </summary>
    void Update_OffsetX_Minus()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            OffsetX_Minus();
        }
        if (Input.GetKey(KeyCode.J))
        {
            _sprOffsetBtn_XM.enabled = true;
        }
        else
        {
            _sprOffsetBtn_XM.enabled = false;
        }
    }

    /// <summary>
    /// L raises the X trim once per press.
    /// </summary>
    void Update_OffsetX_Plus()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            OffsetX_Plus();
        }
        if (Input.GetKey(KeyCode.L))
        {
            _sprOffsetBtn_XP.enabled = true;
        }
        else
        {
            _sprOffsetBtn_XP.enabled = false;
        }
    }

    void Update_OffsetY_Minus()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            OffsetY_Minus();
        }
        if (Input.GetKey(KeyCode.I))
        {
            _sprOffsetBtn_YM.enabled = true;
        }
        else
        {
            _sprOffsetBtn_YM.enabled = false;
        }
    }

    /// <summary>
    /// K raises the Y trim once per press.
    /// </summary>
    void Update_OffsetY_Plus()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            OffsetY_Plus();
        }
        if (Input.GetKey(KeyCode.K))
        {
            _sprOffsetBtn_YP.enabled = true;
        }
        else
        {
            _sprOffsetBtn_YP.enabled = false;
        }
    }

    /// <summary>
    /// U lowers the roll trim once per press.
    /// </summary>
    void Update_OffsetRoll_Minus()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            OffsetRoll_Minus();
        }
        if (Input.GetKey(KeyCode.U))
        {
            _sprOffsetBtn_RollM.enabled = true;
        }
        else
        {
            _sprOffsetBtn_RollM.enabled = false;
        }
    }

    /// <summary>
    /// O raises the roll trim once per press.
    /// </summary>
    void Update_OffsetRoll_Plus()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            OffsetRoll_Plus();
        }
        if (Input.GetKey(KeyCode.O))
        {
            _sprOffsetBtn_RollP.enabled = true;
        }
        else
        {
            _sprOffsetBtn_RollP.enabled = false;
        }
    }

    /// <summary>
    /// P lowers the Z trim once per press.
    /// </summary>
    void Update_OffsetZ_Minus()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            OffsetZ_Minus();
        }
        if (Input.GetKey(KeyCode.P))
        {
            _sprOffsetBtn_ZM.enabled = true;
        }
        else
        {
            _sprOffsetBtn_ZM.enabled = false;
        }
    }

    /// <summary>
    /// The Colon key raises the Z trim once per press.
    /// </summary>
    void Update_OffsetZ_Plus()
    {
        if (Input.GetKeyDown(KeyCode.Colon))
        {
            OffsetZ_Plus();
        }
        if (Input.GetKey(KeyCode.Colon))
        {
            _sprOffsetBtn_ZP.enabled = true;
        }
        else
        {
            _sprOffsetBtn_ZP.enabled = false;
        }
    }

    /// <summary>
    /// The flag is true if W is down or the on-screen W button is latched, but the highlight sprite
    /// only lights for the physical key.
    /// </summary>
    void Update_Key_W()
    {
        if (Input.GetKey(KeyCode.W))
        {
            _bIsW = true;
            _sprLeftBtn_W.enabled = true;
        }
        else
        {
            if (!_bIsW_Click)
            {
                _bIsW = false;
            }
            else
            {
                _bIsW = true;
            }
            _sprLeftBtn_W.enabled = false;
        }
    }

    /// <summary>
    /// Same as Update_Key_W, for S and its on-screen button.
    /// </summary>
    void Update_Key_S()
    {
        if (Input.GetKey(KeyCode.S))
        {
            _bIsS = true;
            _sprLeftBtn_S.enabled = true;
        }
        else
        {
            if (!_bIsS_Click)
            {
                _bIsS = false;
            }
            else
            {
                _bIsS = true;
            }
            _sprLeftBtn_S.enabled = false;
        }
    }

    /// <summary>
    /// Same as Update_Key_W, for A and its on-screen button.
    /// </summary>
    void Update_Key_A()
    {
        if (Input.GetKey(KeyCode.A))
        {
            _bIsA = true;
            _sprLeftBtn_A.enabled = true;
        }
        else
        {
            if (!_bIsA_Click)
            {
                _bIsA = false;
            }
            else
            {
                _bIsA = true;
            }
            _sprLeftBtn_A.enabled = false;
        }
    }

    /// <summary>
    /// Same as Update_Key_W, for D and its on-screen button.
    /// </summary>
    void Update_Key_D()
    {
        if (Input.GetKey(KeyCode.D))
        {
            _bIsD = true;
            _sprLeftBtn_D.enabled = true;
        }
        else
        {
            if (!_bIsD_Click)
            {
                _bIsD = false;
            }
            else
            {
                _bIsD = true;
            }
            _sprLeftBtn_D.enabled = false;
        }
    }

    /// <summary>
    /// T toggles the random trim offsets once per press.
    /// </summary>
    void Update_Key_T()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            Shaky_OnOff();
        }
        if (Input.GetKey(KeyCode.T))
        {
            _sprFunction_T.enabled = true;
        }
        else
        {
            _sprFunction_T.enabled = false;
        }
    }

    /// <summary>
    /// G toggles wind once per press.
    /// </summary>
    void Update_Key_G()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            Wind_OnOff();
        }
        if (Input.GetKey(KeyCode.G))
        {
            _sprFunction_G.enabled = true;
        }
        else
        {
            _sprFunction_G.enabled = false;
        }
    }



    /// <summary>
    /// Same pattern as the letter keys, for the Up arrow and its on-screen button.
    /// </summary>
    void Update_Key_Up()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            _bIsUp = true;
            _sprRightBtn_Up.enabled = true;
        }
        else
        {
            if (!_bIsUp_Click)
            {
                _bIsUp = false;
            }
            else
            {
                _bIsUp = true;
            }
            _sprRightBtn_Up.enabled = false;
        }
    }

    /// <summary>
    /// Same pattern, for the Down arrow.
    /// </summary>
    void Update_Key_Down()
    {
        if (Input.GetKey(KeyCode.DownArrow))
        {
            _bIsDown = true;
            _sprRightBtn_Down.enabled = true;
        }
        else
        {
            if (!_bIsDown_Click)
            {
                _bIsDown = false;
            }
            else
            {
                _bIsDown = true;
            }
            _sprRightBtn_Down.enabled = false;
        }
    }

    /// <summary>
    /// Same pattern, for the Left arrow.
    /// </summary>
    void Update_Key_Left()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            _bIsLeft = true;
            _sprRightBtn_Left.enabled = true;
        }
        else
        {
            if (!_bIsLeft_Click)
            {
                _bIsLeft = false;
            }
            else
            {
                _bIsLeft = true;
            }
            _sprRightBtn_Left.enabled = false;
        }
    }

    /// <summary>
    /// Same pattern, for the Right arrow.
    /// </summary>
    void Update_Key_Right()
    {
        if (Input.GetKey(KeyCode.RightArrow))
        {
            _bIsRight = true;
            _sprRightBtn_Right.enabled = true;
        }
        else
        {
            if (!_bIsRight_Click)
            {
                _bIsRight = false;
            }
            else
            {
                _bIsRight = true;
            }
            _sprRightBtn_Right.enabled = false;
        }
    }

    /// <summary>
    /// Turns the A/D/W/S flags into the left stick values of drone 1. It does nothing while a board
    /// is connected, since the board then supplies the values, and nothing while recording.
    /// </summary>
    void Update_Coltrol_L()
    {
        if (_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        if (_simulationProgramManager._bIsREC)
        {
            return;
        }

        // One direction held: at delay 0 the value jumps to the limit; otherwise it ramps. With
        // delay 8 and a 0.02 s frame, the step is 0.02 * 3 * 100 = 6, so from 0 it passes 50 on
        // the ninth frame and is clamped below.
        if (_bIsA && !_bIsD)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_L_X = -_nLim_L_X;
            }
            else
            {
                _Each_SimDrone1._fControl_L_X -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (!_bIsA && _bIsD)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_L_X = _nLim_L_X;
            }
            else
            {
                _Each_SimDrone1._fControl_L_X += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsA == _bIsD)
        {
            if (_Each_SimDrone1._fControl_L_X != 0)
            {
                if (_nDelay == 0)
                {
                    _Each_SimDrone1._fControl_L_X = 0;
                }
                else
                {
                    float fAbsControl = Mathf.Abs(_Each_SimDrone1._fControl_L_X);
                    if (fAbsControl > 0)
                    {
                        fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                    }
                    if (fAbsControl < 0)
                    {
                        _Each_SimDrone1._fControl_L_X = 0;
                    }
                    else
                    {
                        if (_Each_SimDrone1._fControl_L_X > 0)
                        {
                            _Each_SimDrone1._fControl_L_X = fAbsControl;
                        }
                        else
                        {
                            _Each_SimDrone1._fControl_L_X = -fAbsControl;
                        }
                    }
                }
            }
        }

        if (_bIsW && !_bIsS)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_L_Y = _nLim_L_Y;
            }
            else
            {
                _Each_SimDrone1._fControl_L_Y += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (!_bIsW && _bIsS)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_L_Y = -_nLim_L_Y;
            }
            else
            {
                _Each_SimDrone1._fControl_L_Y -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsW == _bIsS)
        {
            if (_Each_SimDrone1._fControl_L_Y != 0)
            {
                if (_nDelay == 0)
                {
                    _Each_SimDrone1._fControl_L_Y = 0;
                }
                else
                {
                    float fAbsControl = Mathf.Abs(_Each_SimDrone1._fControl_L_Y);
                    if (fAbsControl > 0)
                    {
                        fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                    }
                    if (fAbsControl < 0)
                    {
                        _Each_SimDrone1._fControl_L_Y = 0;
                    }
                    else
                    {
                        if (_Each_SimDrone1._fControl_L_Y > 0)
                        {
                            _Each_SimDrone1._fControl_L_Y = fAbsControl;
                        }
                        else
                        {
                            _Each_SimDrone1._fControl_L_Y = -fAbsControl;
                        }
                    }
                }
            }
        }

        // The clamp runs after the ramp because one step can overshoot, and because a limit
        // lowered by power editing must also pull in a value that was already larger.
        if (_Each_SimDrone1._fControl_L_X > _nLim_L_X)
        {
            _Each_SimDrone1._fControl_L_X = _nLim_L_X;
        }
        else if (_Each_SimDrone1._fControl_L_X < -_nLim_L_X)
        {
            _Each_SimDrone1._fControl_L_X = -_nLim_L_X;
        }

        if (_Each_SimDrone1._fControl_L_Y > _nLim_L_Y)
        {
            _Each_SimDrone1._fControl_L_Y = _nLim_L_Y;
        }
        else if (_Each_SimDrone1._fControl_L_Y < -_nLim_L_Y)
        {
            _Each_SimDrone1._fControl_L_Y = -_nLim_L_Y;
        }
        // The marker is placed directly at the stick value. z = -30 is part of the position
        // written.
        _trValuePoint_L.localPosition = new Vector3(_Each_SimDrone1._fControl_L_X, _Each_SimDrone1._fControl_L_Y, -30);

        // The labels show twice the stick value, rounded. For example, a stick at 50 reads 100 and
        // one at 12.3 reads 25.
        _lblValueLX.text = Mathf.Round(_Each_SimDrone1._fControl_L_X * 2).ToString();
        _lblValueLY.text = Mathf.Round(_Each_SimDrone1._fControl_L_Y * 2).ToString();
    }

    /// <summary>
    /// Right-stick twin of Update_Coltrol_L, driven by the arrow flags and the _nLim_R_* limits.
    /// </summary>
    void Update_Coltrol_R()
    {
        if (_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        if (_simulationProgramManager._bIsREC)
        {
            return;
        }

        if (_bIsLeft && !_bIsRight)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_R_X = -_nLim_R_X;
            }
            else
            {
                _Each_SimDrone1._fControl_R_X -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (!_bIsLeft && _bIsRight)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_R_X = _nLim_R_X;
            }
            else
            {
                _Each_SimDrone1._fControl_R_X += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsLeft == _bIsRight)
        {
            if (_Each_SimDrone1._fControl_R_X != 0)
            {
                if (_nDelay == 0)
                {
                    _Each_SimDrone1._fControl_R_X = 0;
                }
                else
                {
                    float fAbsControl = Mathf.Abs(_Each_SimDrone1._fControl_R_X);
                    if (fAbsControl > 0)
                    {
                        fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                    }
                    if (fAbsControl < 0)
                    {
                        _Each_SimDrone1._fControl_R_X = 0;
                    }
                    else
                    {
                        if (_Each_SimDrone1._fControl_R_X > 0)
                        {
                            _Each_SimDrone1._fControl_R_X = fAbsControl;
                        }
                        else
                        {
                            _Each_SimDrone1._fControl_R_X = -fAbsControl;
                        }
                    }
                }
            }
        }

        if (_bIsUp && !_bIsDown)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_R_Y = _nLim_R_Y;
            }
            else
            {
                _Each_SimDrone1._fControl_R_Y += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (!_bIsUp && _bIsDown)
        {
            if (_nDelay == 0)
            {
                _Each_SimDrone1._fControl_R_Y = -_nLim_R_Y;
            }
            else
            {
                _Each_SimDrone1._fControl_R_Y -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsUp == _bIsDown)
        {
            if (_Each_SimDrone1._fControl_R_Y != 0)
            {
                if (_nDelay == 0)
                {
                    _Each_SimDrone1._fControl_R_Y = 0;
                }
                else
                {
                    float fAbsControl = Mathf.Abs(_Each_SimDrone1._fControl_R_Y);
                    if (fAbsControl > 0)
                    {
                        fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                    }
                    if (fAbsControl < 0)
                    {
                        _Each_SimDrone1._fControl_R_Y = 0;
                    }
                    else
                    {
                        if (_Each_SimDrone1._fControl_R_Y > 0)
                        {
                            _Each_SimDrone1._fControl_R_Y = fAbsControl;
                        }
                        else
                        {
                            _Each_SimDrone1._fControl_R_Y = -fAbsControl;
                        }
                    }
                }
            }
        }

        if (_Each_SimDrone1._fControl_R_X > _nLim_R_X)
        {
            _Each_SimDrone1._fControl_R_X = _nLim_R_X;
        }
        else if (_Each_SimDrone1._fControl_R_X < -_nLim_R_X)
        {
            _Each_SimDrone1._fControl_R_X = -_nLim_R_X;
        }

        if (_Each_SimDrone1._fControl_R_Y > _nLim_R_Y)
        {
            _Each_SimDrone1._fControl_R_Y = _nLim_R_Y;
        }
        else if (_Each_SimDrone1._fControl_R_Y < -_nLim_R_Y)
        {
            _Each_SimDrone1._fControl_R_Y = -_nLim_R_Y;
        }
        _trValuePoint_R.localPosition = new Vector3(_Each_SimDrone1._fControl_R_X, _Each_SimDrone1._fControl_R_Y, -30);

        _lblValueRX.text = Mathf.Round(_Each_SimDrone1._fControl_R_X * 2).ToString();
        _lblValueRY.text = Mathf.Round(_Each_SimDrone1._fControl_R_Y * 2).ToString();
    }

    /// <summary>
    /// Shift down starts a takeoff, or records RESET_YAW while recording. The board check at the
    /// top blocks both while a board is connected.
    /// </summary>
    void Update_Key_Shift()
    {
        if (_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            if (_simulationProgramManager._bIsREC)
            {
                _simulationProgramManager.Set_CellData(EMove.RESET_YAW, true);
                _simulationProgramManager._fREC_Time = 0;
            }
            else
            {
                _Each_SimDrone1.Start_Takeoff();
            }
        }
        // The takeoff must be held. If Shift is released while drone 1 is still in TAKEOFF_S, it
        // is cancelled, unless the mouse button is down, which lets an on-screen takeoff button
        // hold it instead.
        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && _Each_SimDrone1._eDroneState == EDroneState.TAKEOFF_S && !Input.GetMouseButton(0))
        {
            _Each_SimDrone1.Cancel_TakeOff();
        }

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            _sprShiftBtn.enabled = true;
        }
        else
        {
            _sprShiftBtn.enabled = false;
        }
    }

    /// <summary>
    /// Space down starts a landing, or records LANDING while recording. As with Shift, releasing
    /// Space and the mouse button during LANDING_S cancels the landing.
    /// </summary>
    void Update_Key_Space()
    {
        if (_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (_simulationProgramManager._bIsREC)
            {
                _simulationProgramManager.Set_CellData(EMove.LANDING, true);
                _simulationProgramManager._fREC_Time = 0;
            }
            else
            {
                _Each_SimDrone1.Start_Landing();
            }
        }
        if (!Input.GetKey(KeyCode.Space) && _Each_SimDrone1._eDroneState == EDroneState.LANDING_S && !Input.GetMouseButton(0))
        {
            _Each_SimDrone1.Cancel_Landing();
        }
        if (Input.GetKey(KeyCode.Space))
        {
            _sprSpaceBtn.enabled = true;
        }
        else
        {
            _sprSpaceBtn.enabled = false;
        }
    }

    /// <summary>
    /// Wrappers for the on-screen takeoff and landing buttons, forwarding to drone 1.
    /// </summary>
    public void Start_Takeoff()
    {
        _Each_SimDrone1.Start_Takeoff();
    }

    public void Cancel_TakeOff()
    {
        _Each_SimDrone1.Cancel_TakeOff();
    }

    public void Start_Landing()
    {
        _Each_SimDrone1.Start_Landing();
    }

    public void Cancel_Landing()
    {
        _Each_SimDrone1.Cancel_Landing();
    }

    /// <summary>
    /// Runs only while a board is connected. It moves the joystick bars to the floored raw joystick
    /// values, while the marker and labels show the processed control values.
    /// </summary>
    void Update_JoyColtrol_UI_L()
    {
        if (!_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        _trJoyBarXL.localPosition = new Vector3(Mathf.Floor(_Each_SimDrone1._fJoyXL), 50, 0);
        _trJoyBarYL.localPosition = new Vector3(-50, Mathf.Floor(_Each_SimDrone1._fJoyYL), 0);
        _trValuePoint_L.localPosition = new Vector3(_Each_SimDrone1._fControl_L_X, _Each_SimDrone1._fControl_L_Y, -30);

        _lblValueLX.text = Mathf.Round(_Each_SimDrone1._fControl_L_X * 2).ToString();
        _lblValueLY.text = Mathf.Round(_Each_SimDrone1._fControl_L_Y * 2).ToString();
    }

    /// <summary>
    /// Right-stick twin of Update_JoyColtrol_UI_L.
    /// </summary>
    void Update_JoyColtrol_UI_R()
    {
        if (!_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        _trJoyBarXR.localPosition = new Vector3(Mathf.Floor(_Each_SimDrone1._fJoyXR), 50, 0);
        _trJoyBarYR.localPosition = new Vector3(-50, Mathf.Floor(_Each_SimDrone1._fJoyYR), 0);
        _trValuePoint_R.localPosition = new Vector3(_Each_SimDrone1._fControl_R_X, _Each_SimDrone1._fControl_R_Y, -30);

        _lblValueRX.text = Mathf.Round(_Each_SimDrone1._fControl_R_X * 2).ToString();
        _lblValueRY.text = Mathf.Round(_Each_SimDrone1._fControl_R_Y * 2).ToString();
    }

    /// <summary>
    /// While a power area is pressed, its limits follow the mouse distance from the box. X is |box
    /// x - mouse x| and Y adds 600 to the box y. With the box at x 272 and the mouse at 300, the
    /// limit is 28, so the area is 56 wide; results are clamped to 10..50.
    /// </summary>
    public void Update_EditPower()
    {
        if (_bIsEditPower_L)
        {
            _nLim_L_X = (int)Mathf.Abs(_trKeyLeftBox.localPosition.x - Input.mousePosition.x);
            if (_nLim_L_X < 10)
            {
                _nLim_L_X = 10;
            }
            else if (_nLim_L_X > 50)
            {
                _nLim_L_X = 50;
            }
            _UISprPowerArea_L.width = _nLim_L_X * 2;
            _nLim_L_Y = (int)Mathf.Abs(600 + _trKeyLeftBox.localPosition.y - Input.mousePosition.y);
            if (_nLim_L_Y < 10)
            {
                _nLim_L_Y = 10;
            }
            else if (_nLim_L_Y > 50)
            {
                _nLim_L_Y = 50;
            }
            _UISprPowerArea_L.height = _nLim_L_Y * 2;
        }
        else if (_bIsEditPower_R)
        {
            _nLim_R_X = (int)Mathf.Abs(_trKeyRightBox.localPosition.x - Input.mousePosition.x);
            if (_nLim_R_X < 10)
            {
                _nLim_R_X = 10;
            }
            else if (_nLim_R_X > 50)
            {
                _nLim_R_X = 50;
            }
            _UISprPowerArea_R.width = _nLim_R_X * 2;
            _nLim_R_Y = (int)Mathf.Abs(600 + _trKeyRightBox.localPosition.y - Input.mousePosition.y);
            if (_nLim_R_Y < 10)
            {
                _nLim_R_Y = 10;
            }
            else if (_nLim_R_Y > 50)
            {
                _nLim_R_Y = 50;
            }
            _UISprPowerArea_R.height = _nLim_R_Y * 2;
        }
    }

    /// <summary>
    /// Shift plus the movement keys steps the limits by 5 within 10..50 and resizes the power
    /// areas. The movement flags are frozen at the same time, so these presses do not move the
    /// drone.
    /// </summary>
    public void Update_EditPowerKey()
    {
        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            _nLim_L_X += 5;
            if (_nLim_L_X > 50)
            {
                _nLim_L_X = 50;
            }
            _UISprPowerArea_L.width = _nLim_L_X * 2;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            _nLim_L_X -= 5;
            if (_nLim_L_X < 10)
            {
                _nLim_L_X = 10;
            }
            _UISprPowerArea_L.width = _nLim_L_X * 2;
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            _nLim_L_Y += 5;
            if (_nLim_L_Y > 50)
            {
                _nLim_L_Y = 50;
            }
            _UISprPowerArea_L.height = _nLim_L_Y * 2;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            _nLim_L_Y -= 5;
            if (_nLim_L_Y < 10)
            {
                _nLim_L_Y = 10;
            }
            _UISprPowerArea_L.height = _nLim_L_Y * 2;
        }





        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            _nLim_R_X += 5;
            if (_nLim_R_X > 50)
            {
                _nLim_R_X = 50;
            }
            _UISprPowerArea_R.width = _nLim_R_X * 2;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _nLim_R_X -= 5;
            if (_nLim_R_X < 10)
            {
                _nLim_R_X = 10;
            }
            _UISprPowerArea_R.width = _nLim_R_X * 2;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nLim_R_Y += 5;
            if (_nLim_R_Y > 50)
            {
                _nLim_R_Y = 50;
            }
            _UISprPowerArea_R.height = _nLim_R_Y * 2;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            _nLim_R_Y -= 5;
            if (_nLim_R_Y < 10)
            {
                _nLim_R_Y = 10;
            }
            _UISprPowerArea_R.height = _nLim_R_Y * 2;
        }
    }

    /// <summary>
    /// With a board connected and Shift not held, the movement keys step the dead zones by 4. The
    /// bound is tested first, so from the default of 12 the values stay on 8, 12, ..., 40.
    /// </summary>
    public void Update_EditDeadZoneKey()
    {
        if (!_SimulationConnect_1._bIsConnectingBoard)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            if (_nDeadZoneXL < 40)
            {
                _nDeadZoneXL += 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            if (_nDeadZoneXL > 8)
            {
                _nDeadZoneXL -= 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            if (_nDeadZoneYL < 40)
            {
                _nDeadZoneYL += 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (_nDeadZoneYL > 8)
            {
                _nDeadZoneYL -= 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (_nDeadZoneXR < 40)
            {
                _nDeadZoneXR += 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (_nDeadZoneXR > 8)
            {
                _nDeadZoneXR -= 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (_nDeadZoneYR < 40)
            {
                _nDeadZoneYR += 4;
                DeadZoneUI();
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (_nDeadZoneYR > 8)
            {
                _nDeadZoneYR -= 4;
                DeadZoneUI();
            }
        }
    }

    /// <summary>
    /// Refreshes the heading dial, the 3D power arrow and the position gauges from drone 1 each
    /// frame.
    /// </summary>
    void Update_UI()
    {
        _trUI_Dir.localEulerAngles = new Vector3(0, 0, -_Each_SimDrone1._trDrone.localEulerAngles.y);

        // Tests the power position left from the previous frame. A zero vector moves the cone to y
        // 1000 to hide it, because LookAt at a zero offset has no direction.
        if (_trPower.localPosition == Vector3.zero)
        {
            _trPowerCone.localPosition = new Vector3(0, 1000, 0);
        }
        else
        {
            _trPowerCone.localPosition = Vector3.zero;
        }

        // The power vector is drawn from the drone's left/right, up/down and forward/back values,
        // in that axis order.
        _trPower.localPosition = new Vector3(_Each_SimDrone1._fLR, _Each_SimDrone1._fUpDn, _Each_SimDrone1._fFwBw);

        // In RC mode the cover turns with the drone's yaw in the normal view and stays fixed in
        // the drone view. In absolute mode it is the other way round, with the yaw negated.
        if (_bIsRC)
        {
            if (_eViewMode == EViewMode.NORMAL)
            {
                _trPowerCover.localEulerAngles = new Vector3(0, _Each_SimDrone1._trDrone.localEulerAngles.y, 0);
            }
            else
            {
                _trPowerCover.localEulerAngles = Vector3.zero;
            }
        }
        else
        {
            if (_eViewMode == EViewMode.NORMAL)
            {
                _trPowerCover.localEulerAngles = Vector3.zero;
            }
            else
            {
                _trPowerCover.localEulerAngles = new Vector3(0, -_Each_SimDrone1._trDrone.localEulerAngles.y, 0);
            }
        }

        _trPowerCone.LookAt(_trPower);

        // Scales drone position by 0.098 onto the gauges. The -49 offset places 0 at the bottom,
        // so y = 1000 maps to 49.
        _trUI_PosX.localPosition = new Vector3(_Each_SimDrone1._trDrone.localPosition.x * 0.098f, 0, 0);
        _trUI_PosY.localPosition = new Vector3(0, _Each_SimDrone1._trDrone.localPosition.y * 0.098f - 49, 0);
        _trUI_PosZ.localPosition = new Vector3(0, _Each_SimDrone1._trDrone.localPosition.z * 0.098f - 49, 0);
    }

    /// <summary>
    /// On backgrounds 1 and 2, shows an arrow at the screen centre that points toward the drone's
    /// height-line marker when that marker is outside the screen; otherwise the arrow is moved to y
    /// 1000 to hide it. On soccer the arrow is always hidden.
    /// </summary>
    void Update_DirectionArrow()
    {
        if (_nBG == 3)
        {
            _trDirectionArrow.localPosition = new Vector3(0, 1000, 0);
            return;
        }

        if (_Each_SimDrone1._trHeightLine.localPosition.x > Screen.width || _Each_SimDrone1._trHeightLine.localPosition.x < 0 ||
           _Each_SimDrone1._trHeightLine.localPosition.y > Screen.height || _Each_SimDrone1._trHeightLine.localPosition.y < 0)
        {
            _trDirectionArrow.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        }
        else
        {
            _trDirectionArrow.localPosition = new Vector3(0, 1000, 0);
        }
        _trDirectionArrow.LookAt(_Each_SimDrone1._trHeightLine, Vector3.back);
    }

    void Update_TargetControl()
    {
        // The 35 subtracted from the center distance makes the shown value near 0 at contact. A
        // 100-unit gap reads 65.
        _nDistance_Target = (int)Vector3.Distance(_Each_SimDrone1._trDrone.localPosition, _trTargetBall.localPosition) - 35;
        _lblDistance.text = _nDistance_Target.ToString();

        // In MOVE mode a helper transform at the ball looks at _trAutoPositionBall. The ball's
        // rotation eases toward it at 0.5 * deltaTime per frame, and the ball then drifts forward
        // and toward that point at 0.2 units per second.
        if (_eTargetMode == ETargetMode.MOVE)
        {
            _trLookAt.localPosition = _trTargetBall.localPosition;
            _trLookAt.LookAt(_trAutoPositionBall);
            _trTargetBall.rotation = Quaternion.Lerp(_trTargetBall.rotation, _trLookAt.rotation, Time.deltaTime * 0.5f);
            _trTargetBall.Translate(Vector3.forward * Time.deltaTime * 0.2f, Space.Self); //속도
            _trTargetBall.Translate((_trAutoPositionBall.localPosition - _trTargetBall.localPosition).normalized * Time.deltaTime * 0.2f, Space.Self);
        }
    }

    /// <summary>
    /// Called when the target is touched. It plays the sound, moves the ball to a random point in
    /// the box noted above, counts the hit for the current mode and asks BallLookAt to change
    /// position.
    /// </summary>
    public void ContactTarget()
    {
        // X -400 ~ 400
        // Y 100 ~ 900
        // Z 100 ~ 900
        _audContact.Play();
        _trTargetBall.localPosition = new Vector3(Random.Range(-400f, 400f), Random.Range(100f, 900f), Random.Range(100f, 900f));
        if (_eTargetMode == ETargetMode.STATE)
        {
            _nCount_State += 1;
            _lblCount.text = _nCount_State.ToString();
            _lblMode.text = "S";
        }
        else if (_eTargetMode == ETargetMode.MOVE)
        {
            _nCount_Move += 1;
            _lblCount.text = _nCount_Move.ToString();
            _lblMode.text = "M";
        }
        _ballLookAt.ChangePosition();
    }

    /// <summary>
    /// Switches between STATE and MOVE and shows the counter of the mode just entered. The two
    /// counters are kept separately.
    /// </summary>
    public void ChangeTargetMode()
    {
        if (_eTargetMode == ETargetMode.STATE)
        {
            _eTargetMode = ETargetMode.MOVE;
            _lblCount.text = _nCount_Move.ToString();
            _lblMode.text = "M";
        }
        else if (_eTargetMode == ETargetMode.MOVE)
        {
            _eTargetMode = ETargetMode.STATE;
            _lblCount.text = _nCount_State.ToString();
            _lblMode.text = "S";
        }
    }

    /// <summary>
    /// Turning shaky on draws X and Y offsets in -20..20. Roll in -10..10 and Z in -5..5 are drawn
    /// only when drone slot 0 is not of type CODRONE2. Turning it off zeroes all four offsets,
    /// including any trim entered by hand.
    /// </summary>
    public void Shaky_OnOff()
    {
        _bIsShaky = !_bIsShaky;
        _sprCheckShaky.enabled = _bIsShaky;
        if (_bIsShaky)
        {
            _nOffsetX = Random.Range(-20, 21);
            _nOffsetY = Random.Range(-20, 21);
            if (_main._eCurDroneType[0] != EDroneType.CODRONE2)
            {
                _nOffsetRoll = Random.Range(-10, 11);
                _nOffsetZ = Random.Range(-5, 6);
            }
        }
        else
        {
            _nOffsetX = 0;
            _nOffsetY = 0;
            _nOffsetRoll = 0;
            _nOffsetZ = 0;
        }
    }

    /// <summary>
    /// Zeroing both timers makes the next Update_Wind see 0 &gt;= 0 and draw a new gust at once.
    /// </summary>
    public void Wind_OnOff()
    {
        _bIsWind = !_bIsWind;
        _sprCheckWind.enabled = _bIsWind;
        if (_bIsWind)
        {
            _fWindTime = 0;
            _fCurWindTime = 0;
        }
    }

    /// <summary>
    /// Does nothing while wind is off, so _v3WindPower keeps its last value after wind is switched
    /// off.
    /// </summary>
    public void Update_Wind()
    {
        if (!_bIsWind)
        {
            return;
        }

        // When the gust ends, it draws a new strength, length and direction and restarts the gust
        // timer.
        if (_fCurWindTime >= _fWindTime)
        {
            _fWindPower = Random.Range(0f, 5f);
            _fWindTime = Random.Range(10f, 40f);
            _fCurWindTime = 0;
            _v3WindDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-0.05f, 0.05f), Random.Range(-1f, 1f));
            _v3WindDir = _v3WindDir.normalized;
        }
        _fCurWindTime += Time.deltaTime;

        // The gust ramps up over its first 5 s and down over its last 5 s. For a 20 s gust, the
        // ramp is 0.4 at 2 s, 1 at 10 s and (20 - 17) * 0.2 = 0.6 at 17 s.
        if (_fCurWindTime < 5)
        {
            _fWindPowerControl = _fCurWindTime * 0.2f;
        }
        else if (_fCurWindTime > _fWindTime - 5)
        {
            _fWindPowerControl = (_fWindTime - _fCurWindTime) * 0.2f;
        }
        else
        {
            _fWindPowerControl = 1;
        }
        _v3WindPower = _v3WindDir * _fWindPower * _fWindPowerControl;
    }

    /// <summary>
    /// F2 cycles the backgrounds 1 to 2 to 3 to 1. Each branch sets _nBG before Change_Listener,
    /// which reads it, then rebuilds the cameras, drone mode and visible objects, and ends with
    /// ResetSimulation.
    /// </summary>
    public void Update_ChangeBG()
    {
        if (Input.GetKeyDown(KeyCode.F2))
        {
            // Background 2 is the mini-game arena: a single full-screen camera, the game UI shown,
            // and the target ball and landing point hidden.
            if (_nBG == 1)
            {
                _nBG = 2;
                _goBG1.SetActive(false);
                _goBG2.SetActive(true);
                _goBG3.SetActive(false);
                Change_Listener();
                _camMainCam1.transform.localPosition = new Vector3(0, 0, 0);
                _camMainCam1.rect = new Rect(0, 0, 1, 1);
                _camMainCam2.enabled = false;
                _camMainCam3.enabled = false;
                _camMainCam4.enabled = false;
                _camDroneCam1.rect = new Rect(0, 0, 1, 1);
                _camDroneCam2.enabled = false;
                _camDroneCam3.enabled = false;
                _camDroneCam4.enabled = false;
                _goSoccerUI.SetActive(false);

                _Each_SimDrone1.Set_NormalMode();

                _trTargetBall.gameObject.SetActive(false);
                _lblDistance.gameObject.SetActive(false);
                _trLandingPoint.gameObject.SetActive(false);

                _main._goSimGameUI.SetActive(true);

                ResetSimulation();
            }
            else if (_nBG == 2)
            {
                _nBG = 3;
                if (_bGameMode)
                {
                    GameStartStop();
                }
                _goBG1.SetActive(false);
                _goBG2.SetActive(false);
                _goBG3.SetActive(true);
                Change_Listener();
                _camMainCam1.transform.localPosition = new Vector3(-250, 0, 0);

                _camMainCam1.rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
                _camMainCam2.rect = new Rect(0f, 0, 0.5f, 0.5f);
                _camMainCam3.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                _camMainCam4.rect = new Rect(0.5f, 0, 0.5f, 0.5f);

                _camDroneCam1.rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
                _camDroneCam2.rect = new Rect(0f, 0, 0.5f, 0.5f);
                _camDroneCam3.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                _camDroneCam4.rect = new Rect(0.5f, 0, 0.5f, 0.5f);

                // Only the camera set matching the current view is enabled for quadrants 2 to 4.
                if (_eViewMode == EViewMode.DRONE)
                {
                    _camMainCam2.enabled = false;
                    _camMainCam3.enabled = false;
                    _camMainCam4.enabled = false;
                    _camDroneCam2.enabled = true;
                    _camDroneCam3.enabled = true;
                    _camDroneCam4.enabled = true;
                }
                else
                {
                    _camMainCam2.enabled = true;
                    _camMainCam3.enabled = true;
                    _camMainCam4.enabled = true;
                    _camDroneCam2.enabled = false;
                    _camDroneCam3.enabled = false;
                    _camDroneCam4.enabled = false;
                }

                _Each_SimDrone1.Set_SoccerMode();
                _goSoccerUI.SetActive(true);

                _trTargetBall.gameObject.SetActive(false);
                _lblDistance.gameObject.SetActive(false);
                _trLandingPoint.gameObject.SetActive(false);

                _main._goSimGameUI.SetActive(false);

                _nCurBullet = 0;
                _goYellowBall.SetActive(false);
                ResetSimulation();
            }
            else if (_nBG == 3)
            {
                _nBG = 1;
                _goBG1.SetActive(true);
                _goBG2.SetActive(false);
                _goBG3.SetActive(false);
                Change_Listener();
                _camMainCam1.transform.localPosition = new Vector3(0, 0, 0);
                _camMainCam1.rect = new Rect(0, 0, 1, 1);
                _camMainCam2.enabled = false;
                _camMainCam3.enabled = false;
                _camMainCam4.enabled = false;
                _camDroneCam1.rect = new Rect(0, 0, 1, 1);
                _camDroneCam2.enabled = false;
                _camDroneCam3.enabled = false;
                _camDroneCam4.enabled = false;
                _goSoccerUI.SetActive(false);

                _Each_SimDrone1.Set_NormalMode();

                _goSoccerUI.SetActive(false);
                _trTargetBall.gameObject.SetActive(true);
                _lblDistance.gameObject.SetActive(true);
                _trLandingPoint.gameObject.SetActive(true);

                _main._goSimGameUI.SetActive(false);
                _goYellowBall.SetActive(false);
                ResetSimulation();
            }
        }
    }

    /// <summary>
    /// Moves the landing pad only while drone 1 is READY. The int Random.Range excludes its
    /// maximum, so x is one of -200..150 and z one of -300..-150, in steps of 50.
    /// </summary>
    public void ChangeLandingPoint()
    {
        if (_Each_SimDrone1._eDroneState == EDroneState.READY)
        {
            _trLandingPoint.localPosition = new Vector3(Random.Range(-4, 4) * 50, 0, Random.Range(-6, -2) * 50);
        }
    }

    /// <summary>
    /// Rearranges the stick boxes for board or keyboard input. With a board, the boxes spread to
    /// the sides and the key groups hide. Without one, the joystick bars are moved off-screen and
    /// the dead-zone lines are restored to a height of 50.
    /// </summary>
    public void Change_KeyJoyMode()
    {
        if (_SimulationConnect_1._bIsConnectingBoard)
        {
            _trKeyLeftBox.localPosition = new Vector3(85, -520, 0);
            _trKeyRightBox.localPosition = new Vector3(939, -520, 0);
            _grpKey_Left.SetActive(false);
            _grpKey_Right.SetActive(false);
            _grpKey_Space.SetActive(false);

            _trJoyBarXL.localPosition = new Vector3(0, 0, 0);
            _trJoyBarYL.localPosition = new Vector3(0, 0, 0);
            _trJoyBarXR.localPosition = new Vector3(0, 0, 0);
            _trJoyBarYR.localPosition = new Vector3(0, 0, 0);

            _sprDeadZoneBoxL.enabled = true;
            _sprDeadZoneBoxR.enabled = true;
        }
        else
        {
            _trKeyLeftBox.localPosition = new Vector3(272, -520, 0);
            _trKeyRightBox.localPosition = new Vector3(752, -520, 0);
            _grpKey_Left.SetActive(true);
            _grpKey_Right.SetActive(true);
            _grpKey_Space.SetActive(true);

            _trJoyBarXL.localPosition = new Vector3(-1000, -1000, 0);
            _trJoyBarYL.localPosition = new Vector3(-1000, -1000, 0);
            _trJoyBarXR.localPosition = new Vector3(-1000, -1000, 0);
            _trJoyBarYR.localPosition = new Vector3(-1000, -1000, 0);

            _sprDeadZoneLineXL1.height = 50;
            _sprDeadZoneLineXL2.height = 50;
            _sprDeadZoneLineYL1.height = 50;
            _sprDeadZoneLineYL2.height = 50;
            _sprDeadZoneBoxL.enabled = false;

            _sprDeadZoneLineXR1.height = 50;
            _sprDeadZoneLineXR2.height = 50;
            _sprDeadZoneLineYR1.height = 50;
            _sprDeadZoneLineYR2.height = 50;
            _sprDeadZoneBoxR.enabled = false;
        }
    }

    /// <summary>
    /// Shortens each dead-zone line by half the zone and sizes the box to the zone. With 12, the
    /// lines are 50 - 6 = 44 and the box is 12 by 12. The vertical lines take the X zone and the
    /// horizontal lines take the Y zone.
    /// </summary>
    public void DeadZoneUI()
    {
        _sprDeadZoneLineYL1.height = 50 - (int)(_nDeadZoneXL * 0.5f);
        _sprDeadZoneLineYL2.height = 50 - (int)(_nDeadZoneXL * 0.5f);
        _sprDeadZoneLineXL1.height = 50 - (int)(_nDeadZoneYL * 0.5f);
        _sprDeadZoneLineXL2.height = 50 - (int)(_nDeadZoneYL * 0.5f);
        _sprDeadZoneBoxL.width = _nDeadZoneXL;
        _sprDeadZoneBoxL.height = _nDeadZoneYL;

        _sprDeadZoneLineYR1.height = 50 - (int)(_nDeadZoneXR * 0.5f);
        _sprDeadZoneLineYR2.height = 50 - (int)(_nDeadZoneXR * 0.5f);
        _sprDeadZoneLineXR1.height = 50 - (int)(_nDeadZoneYR * 0.5f);
        _sprDeadZoneLineXR2.height = 50 - (int)(_nDeadZoneYR * 0.5f);
        _sprDeadZoneBoxR.width = _nDeadZoneXR;
        _sprDeadZoneBoxR.height = _nDeadZoneYR;
    }

    /// <summary>
    /// Labels the drone from its type and flags, then resets either the soccer match or the
    /// single-drone practice, depending on the background. Both paths end in Reset_Game.
    /// </summary>
    public void ResetSimulation()
    {
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            if (_main._bCoDroneDIY)
            {
                _lblDrone.text = "CoDrone DIY";
            }
            else if (_main._bCoDroneMINI)
            {
                _lblDrone.text = "CoDrone MINI";
            }
            else
            {
                _lblDrone.text = "CoDrone II";
            }
        }
        else if (_main._eCurDroneType[0] == EDroneType.CODRONE)
        {
            _lblDrone.text = "CoDrone";
        }
        else if (_main._eCurDroneType[0] == EDroneType.DRONE_FIGHTER)
        {
            _lblDrone.text = "Rokit Drone";
        }

        // On soccer, the match reset places all four drones, and the training UI and drone label
        // are hidden.
        if (_nBG == 3)
        {
            ResetSoccer();
            _goTrainingModeUI.SetActive(false);
            _lblDrone.enabled = false;
        }
        else
        {
            _Each_SimDrone1.Set_NormalMode();
            _camMainCam1.transform.localPosition = new Vector3(0, 0, 0);
            _camMainCam1.rect = new Rect(0, 0, 1, 1);
            _goTrainingModeUI.SetActive(true);
            _lblDrone.enabled = true;

            // Practice reset: both target counters are zeroed, the mode goes back to STATE, drones
            // 2 to 4 are hidden and the target ball returns to (0, 763, 800).
            _nCount_State = 0;
            _nCount_Move = 0;
            _eTargetMode = ETargetMode.STATE;
            _lblCount.text = _nCount_State.ToString();
            _lblMode.text = "S";

            _Each_SimDrone1.Reset();
            _Each_SimDrone2.HideDrone();
            _Each_SimDrone3.HideDrone();
            _Each_SimDrone4.HideDrone();
            _trTargetBall.localPosition = new Vector3(0, 763, 800);

            // A CODRONE2 type gets delay 8 with the trim keys hidden; other types get delay 10
            // with the trim keys shown.
            if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
            {
                _nDelay = 8;
                _lblDelay.text = _nDelay.ToString();

                _goTrimBtn_U.SetActive(false);
                _goTrimBtn_O.SetActive(false);
                _goTrimBtn_P.SetActive(false);
                _goTrimBtn_Colon.SetActive(false);
            }
            else
            {
                _nDelay = 10;
                _lblDelay.text = _nDelay.ToString();

                _goTrimBtn_U.SetActive(true);
                _goTrimBtn_O.SetActive(true);
                _goTrimBtn_P.SetActive(true);
                _goTrimBtn_Colon.SetActive(true);
            }
        }

        Reset_Game();
    }

    /// <summary>
    /// Clears every mini-game's progress, timers, bullets, scores shown on the labels and the
    /// drone's colour, whether or not a game is running.
    /// </summary>
    public void Reset_Game()
    {
        _fGameMainTime = 0;
        Show_GameMainTime();

        Reset_Ball();

        _nGame1Ball = 0;
        _sprGameBall1_UI[0].enabled = false;
        _sprGameBall1_UI[1].enabled = false;
        _sprGameBall1_UI[2].enabled = false;
        _sprGameBall1_UI[3].enabled = false;

        _nGame2Step = 0;
        _sprGame_O_UI[0].enabled = false;
        _sprGame_O_UI[1].enabled = false;
        _sprGame_O_UI[2].enabled = false;
        _sprGame_O_UI[3].enabled = false;
        _sprGame_X_UI[0].enabled = false;
        _sprGame_X_UI[1].enabled = false;
        _sprGame_X_UI[2].enabled = false;
        _sprGame_X_UI[3].enabled = false;

        _bIsGame3Over = false;
        _nGame3Step = 0;
        _nCurBullet = 0;
        _Game3GetPoint = 0;
        _lblGame3GetPoint.text = "0";
        _fBlackBallInterval = 1;
        _fCurBlackBallTime = 0;
        // Each respawn point is reset for the next run.
        _scrRespawn[0].ResetBullet();
        _scrRespawn[1].ResetBullet();
        _scrRespawn[2].ResetBullet();
        _scrRespawn[3].ResetBullet();

        // Resets all seven renderers of drone 1 to the white material.
        _Each_SimDrone1._mrDroneBody.material = _Each_SimDrone1._matDroneWhite;
        _Each_SimDrone1._mrDroneCross1.material = _Each_SimDrone1._matDroneWhite;
        _Each_SimDrone1._mrDroneCross2.material = _Each_SimDrone1._matDroneWhite;
        _Each_SimDrone1._mrDroneMotor1.material = _Each_SimDrone1._matDroneWhite;
        _Each_SimDrone1._mrDroneMotor2.material = _Each_SimDrone1._matDroneWhite;
        _Each_SimDrone1._mrDroneMotor3.material = _Each_SimDrone1._matDroneWhite;
        _Each_SimDrone1._mrDroneMotor4.material = _Each_SimDrone1._matDroneWhite;
        _goViewB_Ink.SetActive(false);

        // The yellow ball is shown at its start point only when game 4 is selected on background
        // 2.
        if (_bEnableGame4 && _nBG == 2)
        {
            _goYellowBall.SetActive(true);
            _goYellowBall.transform.localPosition = new Vector3(0, 340, 500);
        }
        _nCountYellowBall = 0;
        _nGetYellowBall = 0;
        _nLoseYellowBall = 0;
        _lblGetYellowBall.text = "0/20";
        _lblLoseYellowBall.text = "0/20";
    }

    /// <summary>
    /// Turns off the balls of the current background, then turns them back on 0.01 s later through
    /// Invoke by name. On background 3 nothing is toggled and On_Ball does nothing.
    /// </summary>
    public void Reset_Ball()
    {
        if (_nBG == 1)
        {
            _goTargetBall.SetActive(false);
        }
        else if (_nBG == 2)
        {
            _goGameBall1[0].SetActive(false);
            _goGameBall1[1].SetActive(false);
            _goGameBall1[2].SetActive(false);
            _goGameBall1[3].SetActive(false);
            _goGameObj2[0].SetActive(false);
            _goGameObj2[1].SetActive(false);
            _goGameObj2[2].SetActive(false);
            _goGameObj2[3].SetActive(false);
        }
        Invoke("On_Ball", 0.01f);
    }

    public void On_Ball()
    {
        if (_nBG == 1)
        {
            _goTargetBall.SetActive(true);
        }
        else if (_nBG == 2)
        {
            _goGameBall1[0].SetActive(true);
            _goGameBall1[1].SetActive(true);
            _goGameBall1[2].SetActive(true);
            _goGameBall1[3].SetActive(true);
            _goGameObj2[0].SetActive(true);
            _goGameObj2[1].SetActive(true);
            _goGameObj2[2].SetActive(true);
            _goGameObj2[3].SetActive(true);
        }
    }

    /// <summary>
    /// Formats the game clock as minutes:seconds:hundredths. For example, 75.437 s gives
    /// "01:15:43".
    /// </summary>
    public void Show_GameMainTime()
    {
        string t_M = string.Format("{0:d2}", (int)Mathf.Floor(_fGameMainTime / 60));
        string t_S = string.Format("{0:d2}", (int)Mathf.Floor(_fGameMainTime - Mathf.Floor(_fGameMainTime / 60) * 60));
        string t_D = string.Format("{0:d2}", (int)(((_fGameMainTime - Mathf.Floor(_fGameMainTime)) * 100)));
        _lblGameMainTime.text = t_M + ":" + t_S + ":" + t_D;
    }

    /// <summary>
    /// While a mini-game runs, the clock counts up to a cap of 3600 s. Each game's end-time label
    /// copies the clock until that game is finished.
    /// </summary>
    public void Update_GameMainTime()
    {
        if (_bGameMode)
        {
            _fGameMainTime += Time.deltaTime;
            if (_fGameMainTime >= 3600)
            {
                _fGameMainTime = 3600;
            }
            Show_GameMainTime();

            if (_nGame1Ball != 4)
            {
                _lblGame1EndTime.text = _lblGameMainTime.text;
            }
            // The game 2 label freezes on success (1234) and on every failure code, since all of
            // them are at least 1234.
            if (_nGame2Step < 1234)
            {
                _lblGame2EndTime.text = _lblGameMainTime.text;
            }
            if (!_bIsGame3Over)
            {
                _lblGame3EndTime.text = _lblGameMainTime.text;
            }
        }
        else if (_nBG == 3)
        {
            if (!_bIsGamePlay)
            {
                return;
            }

            _fSoccerTime -= Time.deltaTime;
            if (_fSoccerTime <= 0)
            {
                _audGameOver.Play();
                _bIsGamePlay = false;
                _fSoccerTime = 0;
            }
            string t_M = string.Format("{0:d2}", (int)Mathf.Floor(_fSoccerTime / 60));
            string t_S = string.Format("{0:d2}", (int)Mathf.Floor(_fSoccerTime - Mathf.Floor(_fSoccerTime / 60) * 60));
            string t_D = string.Format("{0:d2}", (int)(((_fSoccerTime - Mathf.Floor(_fSoccerTime)) * 100)));
            _lblSoccerTime.text = t_M + ":" + t_S + ":" + t_D;
        }
    }

    public void CrashObject()
    {
        _audHitObj.Play();
    }

    /// <summary>
    /// Each collected ball lights the next of four icons. The fourth sets the game 1 record; a
    /// fifth call changes no icon.
    /// </summary>
    public void GetBall_1()
    {
        _audContact.Play();
        _nGame1Ball++;
        if (_nGame1Ball == 1)
        {
            _sprGameBall1_UI[0].enabled = true;
        }
        else if (_nGame1Ball == 2)
        {
            _sprGameBall1_UI[1].enabled = true;
        }
        else if (_nGame1Ball == 3)
        {
            _sprGameBall1_UI[2].enabled = true;
        }
        else if (_nGame1Ball == 4)
        {
            _sprGameBall1_UI[3].enabled = true;
            Set_HighScore1();
        }
    }

    /// <summary>
    /// Game 2 expects the numbers 1, 2, 3, 4 in order. A right number lights the next O icon; a
    /// wrong one lights X on that slot and every later slot and sets a failure code, which no
    /// branch here accepts again.
    /// </summary>
    public void GetNumber(int p_Num)
    {
        _audContact.Play();

        if (_nGame2Step == 0)
        {
            if (p_Num == 1)
            {
                _nGame2Step = 1000;
                _sprGame_O_UI[0].enabled = true;
            }
            else
            {
                _nGame2Step = 9999;
                _sprGame_X_UI[0].enabled = true;
                _sprGame_X_UI[1].enabled = true;
                _sprGame_X_UI[2].enabled = true;
                _sprGame_X_UI[3].enabled = true;
            }
        }
        else if (_nGame2Step == 1000)
        {
            if (p_Num == 2)
            {
                _nGame2Step = 1200;
                _sprGame_O_UI[1].enabled = true;
            }
            else
            {
                _nGame2Step = 1999;
                _sprGame_X_UI[1].enabled = true;
                _sprGame_X_UI[2].enabled = true;
                _sprGame_X_UI[3].enabled = true;
            }
        }
        else if (_nGame2Step == 1200)
        {
            if (p_Num == 3)
            {
                _nGame2Step = 1230;
                _sprGame_O_UI[2].enabled = true;
            }
            else
            {
                _nGame2Step = 1299;
                _sprGame_X_UI[2].enabled = true;
                _sprGame_X_UI[3].enabled = true;
            }
        }
        else if (_nGame2Step == 1230)
        {
            if (p_Num == 4)
            {
                _nGame2Step = 1234;
                _sprGame_O_UI[3].enabled = true;
                Set_HighScore2();
            }
            else
            {
                _nGame2Step = 1239;
                _sprGame_X_UI[3].enabled = true;
            }
        }
    }

    /// <summary>
    /// A pickup without a Respawn component is ignored. Otherwise it refills to 100 bullets and
    /// asks the pickup to call RespawnBullet 60 s later through Invoke by name.
    /// </summary>
    public void GetBullet(GameObject p_BulletItem)
    {
        Respawn t_scr = p_BulletItem.GetComponent<Respawn>();
        if (t_scr == null)
        {
            return;
        }
        _audReload.Play();
        _nCurBullet = 100;
        t_scr.Invoke("RespawnBullet", 60);
    }

    /// <summary>
    /// Fires automatically every 0.2 s while bullets remain and game 3 is not over. The fire timer
    /// is not reset between pickups.
    /// </summary>
    public void UpdateShot()
    {
        if (_bIsGame3Over)
        {
            return;
        }

        if (_nCurBullet <= 0)
        {
            return;
        }

        _fCurFireTime += Time.deltaTime;
        if (_fCurFireTime >= _fFireInterval)
        {
            _fCurFireTime = 0;
            _nCurBullet -= 1;
            _lblGame3GetBullet.text = _nCurBullet.ToString();
            _audFire.Play();
            // Each shot is created at the fire point's pose, placed under _trBulletParent, and
            // given this manager so it can report back.
            GameObject t_Bullet = Instantiate(_pfBullet) as GameObject;
            t_Bullet.transform.position = _trBulletFire.position;
            t_Bullet.transform.eulerAngles = _trBulletFire.eulerAngles;
            t_Bullet.transform.parent = _trBulletParent;
            t_Bullet.GetComponent<Bullet>()._SimulationManager = this;
        }
    }

    /// <summary>
    /// Runs only while a mini-game runs. It picks the step and spawn interval from the clock in 30
    /// s bands, from 4 s at step 1 down to 0.02 s at step 10; outside 1..300 s the last values
    /// stay.
    /// </summary>
    public void Update_SpawnBlackBall()
    {
        if (!_bGameMode)
        {
            return;
        }

        if (_fGameMainTime >= 1f && _fGameMainTime < 30f)
        {
            _nGame3Step = 1;
            _fBlackBallInterval = 4;
        }
        else if (_fGameMainTime >= 30f && _fGameMainTime < 60f)
        {
            _nGame3Step = 2;
            _fBlackBallInterval = 3;
        }
        else if (_fGameMainTime >= 60f && _fGameMainTime < 90f)
        {
            _nGame3Step = 3;
            _fBlackBallInterval = 2;
        }
        else if (_fGameMainTime >= 90f && _fGameMainTime < 120f)
        {
            _nGame3Step = 4;
            _fBlackBallInterval = 1;
        }
        else if (_fGameMainTime >= 120f && _fGameMainTime < 150f)
        {
            _nGame3Step = 5;
            _fBlackBallInterval = 0.6f;
        }
        else if (_fGameMainTime >= 150f && _fGameMainTime < 180f)
        {
            _nGame3Step = 6;
            _fBlackBallInterval = 0.3f;
        }
        else if (_fGameMainTime >= 180f && _fGameMainTime < 210f)
        {
            _nGame3Step = 7;
            _fBlackBallInterval = 0.1f;
        }
        else if (_fGameMainTime >= 210f && _fGameMainTime < 240f)
        {
            _nGame3Step = 8;
            _fBlackBallInterval = 0.05f;
        }
        else if (_fGameMainTime >= 240f && _fGameMainTime < 270f)
        {
            _nGame3Step = 9;
            _fBlackBallInterval = 0.03f;
        }
        else if (_fGameMainTime >= 270f && _fGameMainTime < 300f)
        {
            _nGame3Step = 10;
            _fBlackBallInterval = 0.02f;
        }

        _fCurBlackBallTime += Time.deltaTime;
        if (_fCurBlackBallTime >= _fBlackBallInterval)
        {
            SpawnBlackBall();
            _fCurBlackBallTime = 0;
        }
    }
    /// <summary>
    /// Spawns nothing unless game 3 is selected and not over. It places the launcher at a random
    /// height and yaw, then fires a black ball.
    /// </summary>
    public void SpawnBlackBall()
    {
        if (!_bEnableGame3)
        {
            return;
        }

        if (_bIsGame3Over)
        {
            return;
        }
        float t_f_Luncher_Y = Random.Range(30f, 960f);
        float t_f_FirePoint_Y = Random.Range(0f, 360f);
        float t_f_FirePoint_Y_2 = Random.Range(135f, 225f);
        _trBallLuncher.localPosition = new Vector3(_trBallLuncher.localPosition.x, t_f_Luncher_Y, _trBallLuncher.localPosition.z);
        _trBallLuncher.localEulerAngles = new Vector3(0, t_f_FirePoint_Y, 0);

        // The int Random.Range gives -1..step-1, so aimed shots start at step 6 (1 chance in 7)
        // and reach 5 in 11 at step 10. Other shots get a random yaw of 135..225.
        if (Random.Range(-1, _nGame3Step) >= 5)
        {
            _trFirePoint.LookAt(_Each_SimDrone1._trDrone.position);
        }
        else
        {
            _trFirePoint.localEulerAngles = new Vector3(0, t_f_FirePoint_Y_2, 0);
        }

        GameObject t_Ball = Instantiate(_pfBlackBall) as GameObject;
        t_Ball.transform.parent = _trBulletParent;
        t_Ball.transform.position = _trFirePoint.position;
        t_Ball.transform.eulerAngles = _trFirePoint.eulerAngles;
        t_Ball.transform.localScale = new Vector3(30, 30, 30);
        BlackBall t_BlackBallScr = t_Ball.GetComponent<BlackBall>();
        t_BlackBallScr._SimulationManager = this;
        // The speed is a draw from 10..20 divided by the step, so at step 10 it is 1..2.
        t_BlackBallScr._fSpeed = Random.Range(10f, 20f) / _nGame3Step;
    }

    /// <summary>
    /// Adds one point to game 3 and shows it.
    /// </summary>
    public void Game3GetPoint()
    {
        _Game3GetPoint++;
        _lblGame3GetPoint.text = _Game3GetPoint.ToString();
    }

    /// <summary>
    /// Yellow ball schedule for game 4. Each stage shows a ball, counts it as lost if it has not
    /// been caught by the stage deadline, and shows the next ball at a later time. For example,
    /// stage 2 shows at 20 s, loses at 30 s and the next ball comes at 32 s.
    /// </summary>
    public void Update_YellowBall()
    {
        if (!_bEnableGame4)
        {
            return;
        }

        if (_nCountYellowBall == 21)
        {
            return;
        }

        // The first ball appears as soon as the game clock is above 0. It keeps the position set
        // by Reset_Game or OnOff_Game4.
        if (_nCountYellowBall == 0 && _fGameMainTime > 0)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 1;
            _goYellowBall.SetActive(true);
            _bHold_Lose = false;
        }
        else if (_nCountYellowBall == 1 && _fGameMainTime >= 20f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 1 && _fGameMainTime >= 20f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 2;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 2 && _fGameMainTime >= 30f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 2 && _fGameMainTime >= 32f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 3;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 3 && _fGameMainTime >= 40f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 3 && _fGameMainTime >= 42f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 4;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 4 && _fGameMainTime >= 50f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 4 && _fGameMainTime >= 54f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 5;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 5 && _fGameMainTime >= 60f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 5 && _fGameMainTime >= 64f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 6;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 6 && _fGameMainTime >= 70f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 6 && _fGameMainTime >= 72f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 7;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 7 && _fGameMainTime >= 78f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 7 && _fGameMainTime >= 80f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 8;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 8 && _fGameMainTime >= 86f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 8 && _fGameMainTime >= 92f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 9;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 9 && _fGameMainTime >= 98f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            // Where the lose and next-show times are equal, as at 98 s, the lose branch runs on
            // one frame. _bHold_Lose then lets the show branch run on the next frame.
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 9 && _fGameMainTime >= 98f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 10;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 10 && _fGameMainTime >= 114f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 10 && _fGameMainTime >= 114f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 11;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 11 && _fGameMainTime >= 119f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 11 && _fGameMainTime >= 119f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 12;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 12 && _fGameMainTime >= 124f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 12 && _fGameMainTime >= 124f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 13;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 13 && _fGameMainTime >= 128f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 13 && _fGameMainTime >= 128f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 14;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 14 && _fGameMainTime >= 132f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 14 && _fGameMainTime >= 132f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 15;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 15 && _fGameMainTime >= 135f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 15 && _fGameMainTime >= 135f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 16;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 16 && _fGameMainTime >= 138f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 16 && _fGameMainTime >= 138f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 17;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 17 && _fGameMainTime >= 140f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 17 && _fGameMainTime >= 140f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 18;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 18 && _fGameMainTime >= 142f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 18 && _fGameMainTime >= 142f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 19;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 19 && _fGameMainTime >= 143f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 19 && _fGameMainTime >= 143f)
        {
            _bIsYellowBallGet = false;
            _nCountYellowBall = 20;
            Show_YellowBall();
        }
        else if (_nCountYellowBall == 20 && _fGameMainTime >= 144f && !_bIsYellowBallGet && !_bHold_Lose)
        {
            Lose_YellowBall();
        }
        else if (_nCountYellowBall == 20 && _fGameMainTime >= 145f)
        {
            _nCountYellowBall = 21;
        }

    }

    /// <summary>
    /// Places the ball at a random point with y in 300..900 and clears the lose hold for the new
    /// stage.
    /// </summary>
    public void Show_YellowBall()
    {
        _goYellowBall.transform.localPosition = new Vector3(Random.Range(-400f, 400f), Random.Range(300f, 900f), Random.Range(100f, 900f));
        _goYellowBall.SetActive(true);
        _bHold_Lose = false;
    }

    /// <summary>
    /// Counts a catch, marks the stage as caught so it cannot also be lost, and may raise the game
    /// 4 record.
    /// </summary>
    public void Get_YellowBall()
    {
        _audContact.Play();
        _nGetYellowBall++;
        _bIsYellowBallGet = true;
        _lblGetYellowBall.text = _nGetYellowBall.ToString() + "/20";
        Set_HighScore4();
    }

    /// <summary>
    /// Counts a loss once per stage and hides the ball until the next show.
    /// </summary>
    public void Lose_YellowBall()
    {
        _bHold_Lose = true;
        _nLoseYellowBall++;
        _lblLoseYellowBall.text = _nLoseYellowBall.ToString() + "/20";
        _goYellowBall.SetActive(false);
    }

    /// <summary>
    /// A goal for white counts only while the match runs.
    /// </summary>
    public void GetPointSoccerWhite()
    {
        if (!_bIsGamePlay)
        {
            return;
        }
        _audContact.Play();
        _nPointW++;
        _lblPointW.text = _nPointW.ToString();
    }

    /// <summary>
    /// A goal for blue counts only while the match runs.
    /// </summary>
    public void GetPointSoccerBlue()
    {
        if (!_bIsGamePlay)
        {
            return;
        }
        _audContact.Play();
        _nPointB++;
        _lblPointB.text = _nPointB.ToString();
    }

    /// <summary>
    /// Toggles game 1. It rotates its arrow, slides its panel to x -732 when off or -512 when on
    /// through AutoMove, and shows or hides its game objects.
    /// </summary>
    public void OnOff_Game1()
    {
        if (_bEnableGame1)
        {
            _bEnableGame1 = false;
            _trTriangle1.localEulerAngles = new Vector3(0, 0, 0);
            _scrAutoMove_G1._v3Destination = new Vector3(-732, 430, 0);
            _scrAutoMove_G1.StartMove();
            _goGameObj_1.SetActive(false);
        }
        else
        {
            _bEnableGame1 = true;
            _trTriangle1.localEulerAngles = new Vector3(0, 0, 180);
            _scrAutoMove_G1._v3Destination = new Vector3(-512, 430, 0);
            _scrAutoMove_G1.StartMove();
            _goGameObj_1.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles game 2 with the same panel slide, one row lower at y 401.
    /// </summary>
    public void OnOff_Game2()
    {
        if (_bEnableGame2)
        {
            _bEnableGame2 = false;
            _trTriangle2.localEulerAngles = new Vector3(0, 0, 0);
            _scrAutoMove_G2._v3Destination = new Vector3(-732, 401, 0);
            _scrAutoMove_G2.StartMove();
            _goGameObj_2.SetActive(false);
        }
        else
        {
            _bEnableGame2 = true;
            _trTriangle2.localEulerAngles = new Vector3(0, 0, 180);
            _scrAutoMove_G2._v3Destination = new Vector3(-512, 401, 0);
            _scrAutoMove_G2.StartMove();
            _goGameObj_2.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles game 3. Its panel sits on the right side (732 or 512), and its arrow angles are the
    /// reverse of game 1's.
    /// </summary>
    public void OnOff_Game3()
    {
        if (_bEnableGame3)
        {
            _bEnableGame3 = false;
            _trTriangle3.localEulerAngles = new Vector3(0, 0, 180);
            _scrAutoMove_G3._v3Destination = new Vector3(732, 430, 0);
            _scrAutoMove_G3.StartMove();
            _goGameObj_3.SetActive(false);
        }
        else
        {
            _bEnableGame3 = true;
            _trTriangle3.localEulerAngles = new Vector3(0, 0, 0);
            _scrAutoMove_G3._v3Destination = new Vector3(512, 430, 0);
            _scrAutoMove_G3.StartMove();
            _goGameObj_3.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles game 4 on the right side. It also hides the yellow ball, or shows it at its start
    /// point.
    /// </summary>
    public void OnOff_Game4()
    {
        if (_bEnableGame4)
        {
            _bEnableGame4 = false;
            _trTriangle4.localEulerAngles = new Vector3(0, 0, 180);
            _scrAutoMove_G4._v3Destination = new Vector3(732, 401, 0);
            _scrAutoMove_G4.StartMove();
            _goYellowBall.SetActive(false);
        }
        else
        {
            _bEnableGame4 = true;
            _trTriangle4.localEulerAngles = new Vector3(0, 0, 0);
            _scrAutoMove_G4._v3Destination = new Vector3(512, 401, 0);
            _scrAutoMove_G4.StartMove();
            _goYellowBall.SetActive(true);
            _goYellowBall.transform.localPosition = new Vector3(0, 340, 500);
        }
    }

    public void GameStartStop()
    {
        // 1, 2, 3, 4 중 하나라도 선택되어 있어야 시작할 수 있음.
        if (!_bEnableGame1 && !_bEnableGame2 && !_bEnableGame3 && !_bEnableGame4)
        {
            return;
        }

        // Stopping shows the game toggles and the control lock again, and resets all game
        // progress.
        if (_bGameMode)
        {
            _bGameMode = false;
            _lblStartStop.text = "START";
            _sprCN_StartStop.spriteName = "CN_START";
            _sprControlLock.enabled = true;
            _goBtnGame1.SetActive(true);
            _goBtnGame2.SetActive(true);
            _goBtnGame3.SetActive(true);
            _goBtnGame4.SetActive(true);
            Reset_Game();
        }
        else
        {
            // Starting hides the game toggle buttons so the selection cannot change during a run.
            // The clock then starts counting in Update_GameMainTime.
            _bGameMode = true;
            _lblStartStop.text = "STOP";
            _sprCN_StartStop.spriteName = "CN_Stop";
            _sprControlLock.enabled = false;
            _goBtnGame1.SetActive(false);
            _goBtnGame2.SetActive(false);
            _goBtnGame3.SetActive(false);
            _goBtnGame4.SetActive(false);
        }
    }

    /// <summary>
    /// Games 1 and 2 keep the lowest finish time. The record label copies the clock text at the
    /// moment of finishing.
    /// </summary>
    public void Set_HighScore1()
    {
        if (_fHighScore1 > _fGameMainTime)
        {
            _fHighScore1 = _fGameMainTime;
            _goHighScore1.SetActive(true);
            _lblHighScore1.text = _lblGameMainTime.text;
        }
    }

    public void Set_HighScore2()
    {
        if (_fHighScore2 > _fGameMainTime)
        {
            _fHighScore2 = _fGameMainTime;
            _goHighScore2.SetActive(true);
            _lblHighScore2.text = _lblGameMainTime.text;
        }
    }

    /// <summary>
    /// Game 3 keeps the highest points.
    /// </summary>
    public void Set_HighScore3()
    {
        if (_nHighScore3 < _Game3GetPoint)
        {
            _nHighScore3 = _Game3GetPoint;
            _goHighScore3.SetActive(true);
            _lblHighScore3.text = _nHighScore3.ToString();
        }
    }

    /// <summary>
    /// Game 4 keeps the highest catch count, checked on every catch.
    /// </summary>
    public void Set_HighScore4()
    {
        if (_nHighScore4 < _nGetYellowBall)
        {
            _nHighScore4 = _nGetYellowBall;
            _goHighScore4.SetActive(true);
            _lblHighScore4.text = _nGetYellowBall.ToString();
        }
    }

    /// <summary>
    /// Enables exactly one listener: main or drone on backgrounds 1 and 2, depending on the view,
    /// and the soccer listener on background 3.
    /// </summary>
    void Change_Listener()
    {
        if (_nBG == 1 || _nBG == 2)
        {
            _lisSoccer.enabled = false;
            if (_eViewMode == EViewMode.NORMAL)
            {
                _lisMain.enabled = true;
                _lisDrone.enabled = false;
            }
            else
            {
                _lisMain.enabled = false;
                _lisDrone.enabled = true;
            }
        }
        else if (_nBG == 3)
        {
            _lisMain.enabled = false;
            _lisDrone.enabled = false;
            _lisSoccer.enabled = true;
        }
    }

    /// <summary>
    /// Restarts the match with 180 s and 0 to 0, and shows and resets all four drones. It then
    /// places two drones at z 100 and two at z 900; the latter two are turned 180 degrees to face
    /// the others.
    /// </summary>
    public void ResetSoccer()
    {
        _bIsGamePlay = true;
        _fSoccerTime = 180;
        _nPointW = 0;
        _nPointB = 0;
        _lblPointW.text = "0";
        _lblPointB.text = "0";
        _Each_SimDrone2.gameObject.SetActive(true);
        _Each_SimDrone3.gameObject.SetActive(true);
        _Each_SimDrone4.gameObject.SetActive(true);
        _Each_SimDrone2.ShowDrone();
        _Each_SimDrone3.ShowDrone();
        _Each_SimDrone4.ShowDrone();

        _Each_SimDrone1.Reset();
        _Each_SimDrone2.Reset();
        _Each_SimDrone3.Reset();
        _Each_SimDrone4.Reset();

        _Each_SimDrone1.transform.localPosition = new Vector3(-250, 13.5f, 100f);
        _Each_SimDrone2.transform.localPosition = new Vector3(250, 13.5f, 100);
        _Each_SimDrone3.transform.localPosition = new Vector3(250, 13.5f, 900);
        _Each_SimDrone3.transform.localEulerAngles = new Vector3(0, 180, 0);
        _Each_SimDrone4.transform.localPosition = new Vector3(-250, 13.5f, 900);
        _Each_SimDrone4.transform.localEulerAngles = new Vector3(0, 180, 0);

    }
}
