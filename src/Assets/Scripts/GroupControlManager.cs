/*
 * Drives the multi-drone UI of the control screen: it switches among normal, group and twin modes,
 * tracks which drone slot is focused for connecting, and keeps a per-slot use flag that digit keys
 * toggle. Each mode method slides five panels with AutoMove, resets the control mode, lands, and
 * stops recording on the simulation or real program manager, then refocuses slot 1. Update reads
 * the keyboard only while group or twin mode is on. In twin mode it also turns the first two
 * drones' measured height into a label and an indicator position every frame. The mode methods set
 * both mode flags together and never leave both true.
 */
using UnityEngine;


public class GroupControlManager : MonoBehaviour {

    public main _main;

    public CoDronSensorManager _CoDronSensorManager;

    /// <summary>
    /// Focused slot number, 1-based: 1 to 10 in group mode, 1 or 2 in twin mode; Select_ConnectDron
    /// subtracts one to index the _main arrays.
    /// </summary>
    public int _nCurConnectDrone = 1;
    /// <summary>
    /// Group-mode arrays hold one entry per slot (10), the ...2 and Twin arrays one per twin drone
    /// (2); Start and the loops dereference every element without null checks, so all must be
    /// assigned in the scene.
    /// </summary>
    public GameObject[] _goSelectConnectDroneMark = new GameObject[10];
    public GameObject[] _goSelectConnectDroneMark2 = new GameObject[2];
    public UISprite[] _sprLinlMark = new UISprite[10];
    public UILabel[] _UILblPortName = new UILabel[10];
    public UISprite[] _sprLinlMark2 = new UISprite[2];
    public UILabel[] _UILblPortNameTwin = new UILabel[2];


    /// <summary>
    /// Set by the mode methods; Update checks group first, then twin, and handles no keys when both
    /// are false.
    /// </summary>
    public bool _bIsGroupControl = false;
    public bool _bIsTwinControl = false;

    public GameObject[] _goUseBox = new GameObject[10];
    public UISprite[] _sprUseDrone = new UISprite[10];
    /// <summary>
    /// Per-slot selection toggled by the digit keys; a slot can only change while _main reports it
    /// connected.
    /// </summary>
    public bool[] _bIsUseDrone = new bool[10];
    public UISprite _sprUseDroneAll;
    /// <summary>
    /// Master flag flipped by the backquote key; it is never recomputed from _bIsUseDrone, so after
    /// single-slot toggles the two can disagree.
    /// </summary>
    public bool _bIsUseDroneAll = false;


    public Transform[] _trUseDroneBattery = new Transform[10];
    public Transform[] _trUseDroneBatteryTwin = new Transform[2];

    public UISprite _sprApostropheBtn;
    public UISprite _spr1Btn;
    public UISprite _spr2Btn;
    public UISprite _spr3Btn;
    public UISprite _spr4Btn;
    public UISprite _spr5Btn;
    public UISprite _spr6Btn;
    public UISprite _spr7Btn;
    public UISprite _spr8Btn;
    public UISprite _spr9Btn;
    public UISprite _spr0Btn;

    public UISprite _sprCBtn;

    public AutoMove _autoMoveGroupConnect;
    public AutoMove _autoMoveTwinConnect;
    public AutoMove _autoMoveGame;
    public AutoMove _autoMoveGControl;
    public AutoMove _autoTwinControl;
    public GameObject _goDivide;

    /// <summary>
    /// Twin sync state cycled by ChangeTwinSync: 0 shows _sprTwinSynk_E, 1 shows _L, 2 shows _R.
    /// </summary>
    public int _nTwinSync = 0;
    public UISprite _sprTwinSynk_E;
    public UISprite _sprTwinSynk_L;
    public UISprite _sprTwinSynk_R;

    public UILabel _lblHight_D1;
    public UILabel _lblHight_D2;
    public Transform _trHight_D1;
    public Transform _trHight_D2;

    /// <summary>
    /// Heights in the units shown on the twin labels, refreshed every frame in twin mode; the
    /// _fUIHight fields hold the indicator offsets derived from them.
    /// </summary>
    public float _fHight_D1;
    public float _fHight_D2;
    public float _fUIHight_D1;
    public float _fUIHight_D2;

    public UISprite[] _UISprBatteryTwinEF = new UISprite[2];

	// Use this for initialization
	void Start () 
    {
        // Puts the UI in its initial state: focus marks on slot 1 in both lists, link marks, use
        // boxes and checks hidden, port names shown as "_". The E sync sprite is left as set in
        // the scene, which matches _nTwinSync starting at 0.
        foreach (GameObject goMark in _goSelectConnectDroneMark)
        {
            goMark.SetActive(false);
        }
        _goSelectConnectDroneMark2[0].SetActive(true);
        _goSelectConnectDroneMark2[1].SetActive(false);
        // Enabled after the loop so slot 1 ends up the only visible focus mark.
        _goSelectConnectDroneMark[0].SetActive(true);

        foreach (UISprite sprLinkMark in _sprLinlMark)
        {
            sprLinkMark.enabled = false;
        }
        _sprLinlMark2[0].enabled = false;
        _sprLinlMark2[1].enabled = false;

        foreach (GameObject goUseBox in _goUseBox)
        {
            goUseBox.SetActive(false);
        }
        foreach (UISprite sprUseDrone in _sprUseDrone)
        {
            sprUseDrone.enabled = false;
        }
        _sprUseDroneAll.enabled = false;

        _goDivide.SetActive(false);

        foreach (UILabel lblPortName in _UILblPortName)
        {
            lblPortName.text = "_";
        }
        _UILblPortNameTwin[0].text = "_";
        _UILblPortNameTwin[1].text = "_";

        _sprTwinSynk_L.enabled = false;
        _sprTwinSynk_R.enabled = false;
    }

    /// <summary>
    /// Brings in the group connect and group control panels and sends the twin panels and the game
    /// panel to their parked positions (x -800 or y -400). Only the destination is set before
    /// StartMove; the AutoMove components do the sliding.
    /// </summary>
    public void Mode_GroupControl()
    {

        _bIsGroupControl = true;
        _bIsTwinControl = false;
        _autoMoveGroupConnect._v3Destination = new Vector3(20, -70);
        _autoMoveGroupConnect.StartMove();
        _autoMoveTwinConnect._v3Destination = new Vector3(-800, -70);
        _autoMoveTwinConnect.StartMove();
        _autoMoveGame._v3Destination = new Vector3(0, -400);
        _autoMoveGame.StartMove();
        _autoMoveGControl._v3Destination = new Vector3(0, 0);
        _autoMoveGControl.StartMove();
        _autoTwinControl._v3Destination = new Vector3(0, -400);
        _autoTwinControl.StartMove();
        _goDivide.SetActive(false);

        //컨트롤 모드 순정으로
        _main.Return_ControlMode();

        // Every mode change lands and stops recording. The cell editor is hidden only when the
        // active program manager, picked by _main._bIsSimulation, holds no cells.
        _main.Landing();
        if (_main._bIsSimulation)
        {
            _main._SimulationProgramManager.REC_Stop();
            if (_main._SimulationProgramManager._lstCell.Count == 0)
            {
                _main._SimulationProgramManager._goCellEdit.SetActive(false);
            }
        }
        else
        {
            _main._ProgramManager.REC_Stop();
            if (_main._ProgramManager._lstCell.Count == 0)
            {
                _main._ProgramManager._goCellEdit.SetActive(false);
            }
        }

        // Refocuses group slot 1 so _nCurConnectDrone and the connect button match a group slot
        // after the switch.
        Select_ConnectDron_1();
    }
    /// <summary>
    /// Parks both connect panels and both control panels and brings the game panel to the origin;
    /// clearing both mode flags makes Update stop reading keys.
    /// </summary>
    public void Mode_normal()
    {
        _bIsGroupControl = false;
        _bIsTwinControl = false;
        _autoMoveGroupConnect._v3Destination = new Vector3(-800, -70);
        _autoMoveGroupConnect.StartMove();
        _autoMoveTwinConnect._v3Destination = new Vector3(-800, -70);
        _autoMoveTwinConnect.StartMove();
        _autoMoveGame._v3Destination = new Vector3(0, 0);
        _autoMoveGame.StartMove();
        _autoMoveGControl._v3Destination = new Vector3(0, -400);
        _autoMoveGControl.StartMove();
        _autoTwinControl._v3Destination = new Vector3(0, -400);
        _autoTwinControl.StartMove();
        _goDivide.SetActive(false);

        //컨트롤 모드 순정으로
        _main.Return_ControlMode();

        _main.Landing();
        if (_main._bIsSimulation)
        {
            _main._SimulationProgramManager.REC_Stop();
            if (_main._SimulationProgramManager._lstCell.Count == 0)
            {
                _main._SimulationProgramManager._goCellEdit.SetActive(false);
            }
        }
        else
        {
            _main._ProgramManager.REC_Stop();
            if (_main._ProgramManager._lstCell.Count == 0)
            {
                _main._ProgramManager._goCellEdit.SetActive(false);
            }
        }
        
        // Resets focus through the twin selector, which marks twin slot 1 and sets
        // _nCurConnectDrone to 1 without touching the group marks.
        Select_ConnectDron_1_Twin();
        
    }
    /// <summary>
    /// Before changing the layout, switches off the sensor detail view and sets the detail flags of
    /// _main._RobotConnector2[1] so that only _bIsDetailSensor is true.
    /// </summary>
    public void Mode_Twin()
    {

        // 트윈모드에서 상세 정보창 끄기
        _CoDronSensorManager._bIsDetailSensor = false;
        _CoDronSensorManager.OnOffDetailSensor();
        _main._RobotConnector2[1]._bIsDetailImageFlow = false;
        _main._RobotConnector2[1]._bIsDetailRange = false;
        _main._RobotConnector2[1]._bIsDetailAxis = false;
        _main._RobotConnector2[1]._bIsDetailSensor = true;
        _main._RobotConnector2[1]._bIsAllSensor = false;


        _bIsGroupControl = false;
        _bIsTwinControl = true;
        _autoMoveGroupConnect._v3Destination = new Vector3(-800, -70);
        _autoMoveGroupConnect.StartMove();
        _autoMoveTwinConnect._v3Destination = new Vector3(20, -70);
        _autoMoveTwinConnect.StartMove();
        _autoMoveGame._v3Destination = new Vector3(0, -400);
        _autoMoveGame.StartMove();
        _autoMoveGControl._v3Destination = new Vector3(0, -400);
        _autoMoveGControl.StartMove();
        _autoTwinControl._v3Destination = new Vector3(0, 0);
        _autoTwinControl.StartMove();
        // _goDivide is shown only in twin mode; the other two modes hide it.
        _goDivide.SetActive(true);

        //컨트롤 모드 트윈으로
        _main.Change_ControlMode_Twin();

        _main.Landing();
        if (_main._bIsSimulation)
        {
            _main._SimulationProgramManager.REC_Stop();
            if (_main._SimulationProgramManager._lstCell.Count == 0)
            {
                _main._SimulationProgramManager._goCellEdit.SetActive(false);
            }
        }
        else
        {
            _main._ProgramManager.REC_Stop();
            if (_main._ProgramManager._lstCell.Count == 0)
            {
                _main._ProgramManager._goCellEdit.SetActive(false);
            }
        }

        Select_ConnectDron_1_Twin();
    }

    /// <summary>
    /// Focuses twin slot 1 and passes the negation of _main's connected flag for index 0 to
    /// ToggleConnectingBtn; the slot 2 version does the same with index 1.
    /// </summary>
    public void Select_ConnectDron_1_Twin()
    {
        _goSelectConnectDroneMark2[0].SetActive(true);        
        _goSelectConnectDroneMark2[1].SetActive(false);
        _nCurConnectDrone = 1;


        _main.ToggleConnectingBtn(!_main._bIsConnecting[0]);
        
    }
    public void Select_ConnectDron_2_Twin()
    {
        _goSelectConnectDroneMark2[0].SetActive(false);
        _goSelectConnectDroneMark2[1].SetActive(true);
        _nCurConnectDrone = 2;

        _main.ToggleConnectingBtn(!_main._bIsConnecting[1]);
        
    }

    /// <summary>
    /// Parameterless wrappers so each UI button can call Select_ConnectDron with a fixed 1-based
    /// slot.
    /// </summary>
    public void Select_ConnectDron_1() { Select_ConnectDron(1); }
    public void Select_ConnectDron_2() { Select_ConnectDron(2); }
    public void Select_ConnectDron_3() { Select_ConnectDron(3); }
    public void Select_ConnectDron_4() { Select_ConnectDron(4); }
    public void Select_ConnectDron_5() { Select_ConnectDron(5); }
    public void Select_ConnectDron_6() { Select_ConnectDron(6); }
    public void Select_ConnectDron_7() { Select_ConnectDron(7); }
    public void Select_ConnectDron_8() { Select_ConnectDron(8); }
    public void Select_ConnectDron_9() { Select_ConnectDron(9); }
    public void Select_ConnectDron_10() { Select_ConnectDron(10); }


    // 클릭 : 연결할 드론 포커스 인
    private void Select_ConnectDron(int p_Num)
    {
        // Valid only for p_Num 1 to 10, since every array access uses p_Num - 1; e.g. p_Num 3
        // reads _bIsConnecting[2] and _eCurDroneType[2]. Hides all focus marks, shows the chosen
        // one, records the slot and sets the connect button from that slot's connected flag. It
        // then sets the drone list from the slot's drone type; for types other than DRONE_FIGHTER
        // and CODRONE the list value is left as it was.
        foreach (GameObject goMark in _goSelectConnectDroneMark)
        {
            goMark.SetActive(false);
        }
        _goSelectConnectDroneMark[p_Num - 1].SetActive(true);
        _nCurConnectDrone = p_Num;

        _main.ToggleConnectingBtn(!_main._bIsConnecting[p_Num - 1]);

        if (_main._eCurDroneType[p_Num - 1] == EDroneType.DRONE_FIGHTER)
        {
            _main._UIDroneList.value = "Rokit Drone";
        }
        else if (_main._eCurDroneType[p_Num - 1] == EDroneType.CODRONE)
        {
            _main._UIDroneList.value = "CoDrone";
        }

        // Then hides the device manager UI and passes the 0-based index to ShowDisconnectPortNum.
        _main.UI_Hide_DeviceManager();
        _main.ShowDisconnectPortNum(p_Num - 1);
    }

    /// <summary>
    /// Each Toggle_Drone_N flips slot N-1's use flag and its check sprite together, and does
    /// nothing while that slot is not connected.
    /// </summary>
    public void Toggle_Drone_1()
    {
        if (_main._bIsConnecting[0] == false) return;
        _bIsUseDrone[0] = !_bIsUseDrone[0];
        _sprUseDrone[0].enabled = _bIsUseDrone[0];
    }

    public void Toggle_Drone_2()
    {
        if (_main._bIsConnecting[1] == false) return;
        _bIsUseDrone[1] = !_bIsUseDrone[1];
        _sprUseDrone[1].enabled = _bIsUseDrone[1];
    }

    public void Toggle_Drone_3()
    {
        if (_main._bIsConnecting[2] == false) return;
        _bIsUseDrone[2] = !_bIsUseDrone[2];
        _sprUseDrone[2].enabled = _bIsUseDrone[2];
    }

    public void Toggle_Drone_4()
    {
        if (_main._bIsConnecting[3] == false) return;
        _bIsUseDrone[3] = !_bIsUseDrone[3];
        _sprUseDrone[3].enabled = _bIsUseDrone[3];
    }

    public void Toggle_Drone_5()
    {
        if (_main._bIsConnecting[4] == false) return;
        _bIsUseDrone[4] = !_bIsUseDrone[4];
        _sprUseDrone[4].enabled = _bIsUseDrone[4];
    }

    public void Toggle_Drone_6()
    {
        if (_main._bIsConnecting[5] == false) return;
        _bIsUseDrone[5] = !_bIsUseDrone[5];
        _sprUseDrone[5].enabled = _bIsUseDrone[5];
    }

    public void Toggle_Drone_7()
    {
        if (_main._bIsConnecting[6] == false) return;
        _bIsUseDrone[6] = !_bIsUseDrone[6];
        _sprUseDrone[6].enabled = _bIsUseDrone[6];
    }

    public void Toggle_Drone_8()
    {
        if (_main._bIsConnecting[7] == false) return;
        _bIsUseDrone[7] = !_bIsUseDrone[7];
        _sprUseDrone[7].enabled = _bIsUseDrone[7];
    }

    public void Toggle_Drone_9()
    {
        if (_main._bIsConnecting[8] == false) return;
        _bIsUseDrone[8] = !_bIsUseDrone[8];
        _sprUseDrone[8].enabled = _bIsUseDrone[8];
    }

    public void Toggle_Drone_10()
    {
        if (_main._bIsConnecting[9] == false) return;
        _bIsUseDrone[9] = !_bIsUseDrone[9];
        _sprUseDrone[9].enabled = _bIsUseDrone[9];
    }
    /// <summary>
    /// Flips the master flag, then copies it onto every connected slot; unconnected slots keep
    /// their previous flag. E.g. with slots 1 and 3 connected and the master false, one call makes
    /// the master true and sets only _bIsUseDrone[0] and [2] true.
    /// </summary>
    public void Toggle_Drone_All()
    {
        _bIsUseDroneAll = !_bIsUseDroneAll;
        _sprUseDroneAll.enabled = _bIsUseDroneAll;
        for (int i = 0; i < 10; i++)
        {
            if (_main._bIsConnecting[i] == false) continue;
            _bIsUseDrone[i] = _bIsUseDroneAll;
            _sprUseDrone[i].enabled = _bIsUseDroneAll;

        }
    }

    /// <summary>
    /// Cycles 0 to 1 to 2 to 0, hiding all three sprites first and then showing the matching one.
    /// If _nTwinSync holds any other value it stays unchanged and no sprite is left visible.
    /// </summary>
    public void ChangeTwinSync()
    {
        _sprTwinSynk_E.enabled = false;
        _sprTwinSynk_L.enabled = false;
        _sprTwinSynk_R.enabled = false;

        if (_nTwinSync == 0)
        {
            _nTwinSync = 1;
            _sprTwinSynk_L.enabled = true;
        }
        else if (_nTwinSync == 1)
        {
            _nTwinSync = 2;
            _sprTwinSynk_R.enabled = true;
        }
        else if (_nTwinSync == 2)
        {
            _nTwinSync = 0;
            _sprTwinSynk_E.enabled = true;
        }

    }
	// Update is called once per frame
	void Update ()
    {
        // Group-mode keys: backquote toggles all, digits 1 to 9 toggle slots 1 to 9, and 0 toggles
        // slot 10.
        if (_bIsGroupControl == true)
        {
            Update_KeyApostrophe();

            Update_Key1();
            Update_Key2();
            Update_Key3();
            Update_Key4();
            Update_Key5();
            Update_Key6();
            Update_Key7();
            Update_Key8();
            Update_Key9();

            Update_Key0();

            
        }
        else if (_bIsTwinControl == true)
        {
            // Twin mode handles only the C key and the height display.
            Update_KeyC();
            Update_TwineHight();
        } 
	}


    /// <summary>
    /// GetKeyDown fires once per press, so holding backquote toggles only once; GetKey keeps the
    /// on-screen key sprite lit for as long as the key is held.
    /// </summary>
    private void Update_KeyApostrophe()
    {
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            Toggle_Drone_All();            
        }

        if (Input.GetKey((KeyCode.BackQuote)) == true)
        {
            _sprApostropheBtn.enabled = true;
        }
        else
        {
            _sprApostropheBtn.enabled = false;
        }

    }

    /// <summary>
    /// Top-row and keypad digits both count; pressing both in the same frame still toggles once
    /// because the two checks are ORed.
    /// </summary>
    private void Update_Key1()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            Toggle_Drone_1();
        }

        if ((Input.GetKey(KeyCode.Alpha1) == true)
         || (Input.GetKey(KeyCode.Keypad1) == true))
        {
            _spr1Btn.enabled = true;
        }
        else
        {
            _spr1Btn.enabled = false;
        }

    }

    private void Update_Key2()
    {
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            Toggle_Drone_2();
        }

        if ((Input.GetKey(KeyCode.Alpha2) == true)
         || (Input.GetKey(KeyCode.Keypad2) == true))
        {
            _spr2Btn.enabled = true;
        }
        else
        {
            _spr2Btn.enabled = false;
        }

    }

    private void Update_Key3()
    {
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            Toggle_Drone_3();
        }

        if ((Input.GetKey(KeyCode.Alpha3) == true)
         || (Input.GetKey(KeyCode.Keypad3) == true))
        {
            _spr3Btn.enabled = true;
        }
        else
        {
            _spr3Btn.enabled = false;
        }

    }

    private void Update_Key4()
    {
        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            Toggle_Drone_4();
        }

        if ((Input.GetKey(KeyCode.Alpha4) == true)
         || (Input.GetKey(KeyCode.Keypad4) == true))
        {
            _spr4Btn.enabled = true;
        }
        else
        {
            _spr4Btn.enabled = false;
        }

    }

    private void Update_Key5()
    {
        if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
        {
            Toggle_Drone_5();
        }

        if ((Input.GetKey(KeyCode.Alpha5) == true)
         || (Input.GetKey(KeyCode.Keypad5) == true))
        {
            _spr5Btn.enabled = true;
        }
        else
        {
            _spr5Btn.enabled = false;
        }

    }

    private void Update_Key6()
    {
        if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
        {
            Toggle_Drone_6();
        }

        if ((Input.GetKey(KeyCode.Alpha6) == true)
         || (Input.GetKey(KeyCode.Keypad6) == true))
        {
            _spr6Btn.enabled = true;
        }
        else
        {
            _spr6Btn.enabled = false;
        }

    }

    private void Update_Key7()
    {
        if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
        {
            Toggle_Drone_7();
        }

        if ((Input.GetKey(KeyCode.Alpha7) == true)
         || (Input.GetKey(KeyCode.Keypad7) == true))
        {
            _spr7Btn.enabled = true;
        }
        else
        {
            _spr7Btn.enabled = false;
        }

    }

    private void Update_Key8()
    {
        if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
        {
            Toggle_Drone_8();
        }

        if ((Input.GetKey(KeyCode.Alpha8) == true)
         || (Input.GetKey(KeyCode.Keypad8) == true))
        {
            _spr8Btn.enabled = true;
        }
        else
        {
            _spr8Btn.enabled = false;
        }

    }

    private void Update_Key9()
    {
        if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
        {
            Toggle_Drone_9();
        }

        if ((Input.GetKey(KeyCode.Alpha9) == true)
         || (Input.GetKey(KeyCode.Keypad9) == true))
        {
            _spr9Btn.enabled = true;
        }
        else
        {
            _spr9Btn.enabled = false;
        }

    }

    /// <summary>
    /// Digit 0 maps to the tenth slot, index 9.
    /// </summary>
    private void Update_Key0()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            Toggle_Drone_10();
        }

        if ((Input.GetKey(KeyCode.Alpha0) == true)
         || (Input.GetKey(KeyCode.Keypad0) == true))
        {
            _spr0Btn.enabled = true;
        }
        else
        {
            _spr0Btn.enabled = false;
        }

    }

    /// <summary>
    /// Same press/hold pattern as the digit keys, advancing the twin sync state once per press.
    /// </summary>
    private void Update_KeyC()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            ChangeTwinSync();
        }

        if (Input.GetKey((KeyCode.C)) == true)
        {
            _sprCBtn.enabled = true;
        }
        else
        {
            _sprCBtn.enabled = false;
        }
    }

    /// <summary>
    /// For each twin drone, takes _RobotConnector2's rangeHeight × 100 when its type is CODRONE2,
    /// otherwise _RobotConnector's RangeBottom × 0.1, and writes the result with one decimal place.
    /// </summary>
    private void Update_TwineHight()
    {
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            _fHight_D1 = _main._RobotConnector2[0].altitude.rangeHeight * 100.0f;
        }
        else
        {
            _fHight_D1 = _main._RobotConnector[0].RangeBottom * 0.1f;
        }

        if (_main._eCurDroneType[1] == EDroneType.CODRONE2)
        {
            _fHight_D2 = _main._RobotConnector2[1].altitude.rangeHeight * 100.0f;
        }
        else
        {
            _fHight_D2 = _main._RobotConnector[1].RangeBottom * 0.1f;
        }

        _lblHight_D1.text = string.Format("{0:f1}", _fHight_D1);
        _lblHight_D2.text = string.Format("{0:f1}", _fHight_D2);

        // Maps height to indicator offset as floor(height × 0.36363637) + 0.5. E.g. a height of
        // 120 gives 43.636, which floors to 43, so the offset is 43.5.
        _fUIHight_D1 = Mathf.Floor(_fHight_D1 * 0.36363637f) + 0.5f;
        _fUIHight_D2 = Mathf.Floor(_fHight_D2 * 0.36363637f) + 0.5f;

        // Caps the offset at 80.5, reached once the floored product reaches 80 (a height of about
        // 220 or more); e.g. 250 gives 90.5, which is replaced by 80.5. There is no lower bound,
        // so a negative height gives a negative offset.
        if (_fUIHight_D1 > 80.0f)
            _fUIHight_D1 = 80.5f;
        if (_fUIHight_D2 > 80.0f)
            _fUIHight_D2 = 80.5f;


        // Only y carries the height; x and z of both indicators are set to 0 every frame.
        _trHight_D1.localPosition = new Vector3(0.0f, _fUIHight_D1, 0);
        _trHight_D2.localPosition = new Vector3(0.0f, _fUIHight_D2, 0);


    }
}
