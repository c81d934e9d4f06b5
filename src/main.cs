/*
 * Drives a Unity drone-control screen that links up to ten drone slots over serial or BLE through
 * RobotConnector or RobotConnector2. It turns keyboard keys and on-screen buttons into two virtual
 * sticks and sends them, with one-shot events, to the linked drones. Update polls input every
 * frame, moves the stick markers, records key changes while a program is recording, and refreshes
 * battery, mode and position readouts. A timer loop started in Start, ContinuousSend, calls
 * Send_Control every _fSandInterval seconds; that call maps the sticks to throttle, pitch, roll
 * and yaw for the current mode. UI_Outside, UI_Centrol and Sim_UI_Centrol slide panels between the
 * connect, control and simulation layouts, and the flags they set decide which of the other
 * methods act.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class main : MonoBehaviour
{
    /// <summary>
    /// Places every sliding panel at the off-screen spot that UI_Outside also uses, so the first
    /// frame already shows the connect layout with no slide-in animation. It then zeroes the four
    /// legacy trim values of the selected slot and caches the scene's language components for the
    /// F1 toggle. Per-slot arrays throughout this class are indexed with
    /// _GroupControlManager._nCurConnectDrone - 1, so slot 1 is index 0.
    /// </summary>
    void Awake()
    {
        // The third argument is false, so the player runs windowed at 1024x600 rather than
        // fullscreen.
        Screen.SetResolution(1024, 600, false);

        _autoMoveTopBtns.gameObject.transform.localPosition = new Vector3(0, 80, 0);
        _autoMoveControl.gameObject.transform.localPosition = new Vector3(-780, 0, 0);
        _autoMoveCell.gameObject.transform.localPosition = new Vector3(0, 430, 0);
        _autoMoveGame_And_GControl.gameObject.transform.localPosition = new Vector3(0, -190, 0);
        _autoMoveIcon.gameObject.transform.localPosition = new Vector3(260, 0, 0);
        _autoMoveSim_Left.gameObject.transform.localPosition = new Vector3(-600, 0, 0);
        _autoMoveSim_Right.gameObject.transform.localPosition = new Vector3(512, 0, 0);
        _autoMoveSim_Bottom.gameObject.transform.localPosition = new Vector3(0, -450, 0);

        // Only the selected slot's legacy trims are cleared here; the other nine keep whatever
        // values their connectors start with.
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimRollSet = 0;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimPitchSet = 0;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimYawSet = 0;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimThrottleSet = 0;

        // FindObjectsOfType returns only active objects, so a language component that is inactive
        // at Awake is not in this array and will not switch when F1 is pressed.
        _arrEach_language = (Each_Language[])FindObjectsOfType(typeof(Each_Language));
    }

    /// <summary>
    /// Puts every subsystem in its idle connect-screen state. Connector events are wired before
    /// Search_Ports so that OnSearchCompleted can fill the port list from the very first search.
    /// ContinuousSend is started here once and keeps rescheduling itself, so a second call anywhere
    /// would run two send loops side by side.
    /// </summary>
    void Start()
    {
        // All twenty connectors start disabled; Connect_Port and Select_Drone later enable only
        // the one that matches the chosen drone type for a slot.
        for (int i = 0; i < 10; i++)
        {
            _RobotConnector[i].enabled = false;
            _RobotConnector2[i].enabled = false;
        }

        _texBG_Red.height = Screen.height;
        _texBG_Red.width = Screen.width;
        _texBG_Blue.height = Screen.height;
        _texBG_Blue.width = Screen.width;

        _sprController1.enabled = false;
        _sprController2.enabled = false;
        _sprController3.enabled = false;
        _sprMismatch.enabled = false;
        _iconConnectFail.gameObject.SetActive(false);

        // A delay of 0 makes the virtual sticks jump straight to full deflection; see
        // Update_Coltrol_L for how larger values slow them down.
        _nDelay = 0;
        _lblDelay.text = _nDelay.ToString();
        
        _BtnDisconnect.SetActive(false);

        // Both connector families share the same four handlers, and none of them reads the sender,
        // so every handler acts on the currently selected slot whichever connector raised it.
        foreach (RobotConnector connector in _RobotConnector)
        {
            connector.OnConnected += OnConnected;
            connector.OnConnectionFailed += OnConnectionFailed;
            connector.OnDisconnected += OnDisconnected;
            connector.OnSearchCompleted += OnSearchCompleted;
        }

        foreach (RobotConnector2 connector in _RobotConnector2)
        {
            connector.OnConnected += OnConnected;
            connector.OnConnectionFailed += OnConnectionFailed;
            connector.OnDisconnected += OnDisconnected;
            connector.OnSearchCompleted += OnSearchCompleted;
        }

        // Starts a port search for the selected slot; _bProhibitionTime stays set until shortly
        // after OnSearchCompleted, so Connect_Port is refused meanwhile.
        Search_Ports();

        // Change_ControlMode advances one step, so with _eControlMode at its declared default A
        // the screen opens in mode B, labelled "2". It does nothing if twin control is already on.
        Change_ControlMode();

        // First call of the send loop; from here on it re-invokes itself every _fSandInterval
        // seconds.
        ContinuousSend();

        _autoAlphaLogo.ShowIMG();

        _goBLESelectSet.SetActive(false);
        _goBtnMyDroneConnect.SetActive(false);
        _goBtnDiscovery.SetActive(false);
        _BtnSimQuit.SetActive(false);
        _BtnSimMode.SetActive(false);
        _BtnSimReset.SetActive(false);
        _BtnSimView.SetActive(false);
        _BtnSimRC_Abs.SetActive(false);
        _goSimGameUI.SetActive(false);
        _SimulationManager.enabled = false;
        _SimulationProgramManager.enabled = false;
        _SimulationManager._goGrpCamUI.SetActive(false);
        _goConnectingRotor.SetActive(false);
        TrailRenderer_Off();

        // All six bookmark stars start hidden; Update_BLE lights the one whose scanned device name
        // matches the saved bookmark.
        _sprBookMark[0].enabled = false;
        _sprBookMark[1].enabled = false;
        _sprBookMark[2].enabled = false;
        _sprBookMark[3].enabled = false;
        _sprBookMark[4].enabled = false;
        _sprBookMark[5].enabled = false;

        // On macOS and Linux the device-manager button is moved to its hidden position, and
        // UI_Reset_DeviceManager leaves it there on these platforms.
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.LinuxPlayer)
        {
            UI_Hide_DeviceManager();
        }

        _goSimulationGroup.SetActive(false);

        _sprDisconnectRedBox.enabled = false;

        _sprLogo_Tortetix.enabled = false;
        _sprLogo_Galbetro.enabled = false;

        // One logo is shown, picked from the starting language; F1 later switches the language but
        // does not change these two sprites.
        if (_eCurLanguage == ELanguage.ENGLISH)
        {
            _sprLogo_Tortetix.enabled = true;
        }
        else if (_eCurLanguage == ELanguage.CHINESE)
        {
            _sprLogo_Galbetro.enabled = true;
        }

        _sprIconFlip.enabled = false;
    }

    /// <summary>
    /// Runs on a timer: Send_Control(0) first pushes the current stick values and advances any
    /// pending landing, stop or take-off repeat count, since those counts only move when
    /// Send_Control is called. Then each legacy connector that is linked, opened and in the control
    /// layout is polled: outside the mini game it gets a flow request and requests 20 and 9, plus
    /// 14 only while motor 0 reports zero; during the mini game it gets only an IMU request. A new
    /// _fSandInterval takes effect at the next reschedule.
    /// </summary>
    void ContinuousSend()
    {
        Send_Control(0);

        for (int i = 0; i < 10; i++)
        {
            if (_RobotConnector[i].LinkStateConnected == 1 && _RobotConnector[i]._opened == true && _bIsSetUI == true)
            {
                if (_MiniGameManager._bIsMiniGame == false)
                {
                    _RobotConnector[i].GetFlow();
                    _RobotConnector[i].send(20);
                    _RobotConnector[i].send(9);

                    // Request 14 goes out only while motor 0's forward and reverse values add up
                    // to zero.
                    if (_RobotConnector[i].Motor[0].forward + _RobotConnector[i].Motor[0].reverse == 0)
                    {
                        _RobotConnector[i].send(14);
                    }
                }
                else
                {
                    _RobotConnector[i].GetImu();
                }
            }
        }

        // Rescheduled unconditionally, so the loop keeps ticking with nothing linked and during
        // simulation; Send_Control itself returns at once outside the control layout.
        Invoke("ContinuousSend", _fSandInterval);
    }

    void TrailRenderer_On()
    {
        _trL.enabled = true;
        _trR.enabled = true;
    }

    void TrailRenderer_Off()
    {
        _trL.enabled = false;
        _trR.enabled = false;
    }

    /// <summary>
    /// Opens the Windows device-manager console through the OS shell; Start moves the button away
    /// on macOS and Linux.
    /// </summary>
    public void Start_DeviceManager()
    {
        Process.Start("devmgmt.msc");
    }

    /// <summary>
    /// Moves the device-manager button to y 50 in its parent; UI_Reset_DeviceManager puts it back
    /// at y 0.
    /// </summary>
    public void UI_Hide_DeviceManager()
    {
        _BtnDeviceManager.transform.localPosition = new Vector3(152, 50, 0);
    }

    /// <summary>
    /// Restores the button only on platforms other than macOS and Linux, so there it stays where
    /// UI_Hide_DeviceManager put it.
    /// </summary>
    public void UI_Reset_DeviceManager()
    {
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.LinuxPlayer)
        {
            return;
        }
        else
        {
            _BtnDeviceManager.transform.localPosition = new Vector3(152, 0, 0);
        }
    }

    /// <summary>
    /// Shows which controller boards report activity, only on the connect screen where both layout
    /// flags are false. A counter above zero on board 1 lights controller sprites 1 to 3; boards 2
    /// to 4 only have their second counter shown. The mismatch sprite marks a board-1 controller
    /// that does not fit slot 0's drone type.
    /// </summary>
    void Update_ControllerUI()
    {
        if (_bIsSetUI == true) return;
        if (_bIsSimUI == true) return;

        _sprController1.enabled = false;
        _sprController2.enabled = false;
        _sprController3.enabled = false;

        if (_RobotConnectorBoard_1._fCon1Count > 0)
        {
            _sprController1.enabled = true;
        }
        else
        {
            _sprController1.enabled = false;
        }

        if (_RobotConnectorBoard_1._fCon2Count > 0)
        {
            _sprController2.enabled = true;
        }
        else
        {
            _sprController2.enabled = false;
        }

        if (_RobotConnectorBoard_1._fCon3Count > 0)
        {
            _sprController3.enabled = true;
        }
        else
        {
            _sprController3.enabled = false;
        }

        // Counter 1 with EDroneType.CODRONE2, or counter 2 with any other type, is a mismatch.
        // Counter 1 is tested first, so when both are active the result follows counter 1.
        // Example: counters 0 and 3 with slot 0 set to DRONE_FIGHTER fall to the third branch and
        // show the sprite.
        if (_RobotConnectorBoard_1._fCon1Count > 0 || _RobotConnectorBoard_1._fCon2Count > 0)
        {
            if (_RobotConnectorBoard_1._fCon1Count > 0 && _eCurDroneType[0] == EDroneType.CODRONE2)
            {
                _sprMismatch.enabled = true;
            }
            else if (_RobotConnectorBoard_1._fCon1Count > 0 && _eCurDroneType[0] != EDroneType.CODRONE2)
            {
                _sprMismatch.enabled = false;
            }
            else if (_RobotConnectorBoard_1._fCon2Count > 0 && _eCurDroneType[0] != EDroneType.CODRONE2)
            {
                _sprMismatch.enabled = true;
            }
            else if (_RobotConnectorBoard_1._fCon2Count > 0 && _eCurDroneType[0] == EDroneType.CODRONE2)
            {
                _sprMismatch.enabled = false;
            }
        }
        else
        {
            _sprMismatch.enabled = false;
        }

        if (_RobotConnectorBoard_2._fCon2Count > 0)
        {
            _sprController2_2.enabled = true;
        }
        else
        {
            _sprController2_2.enabled = false;
        }

        if (_RobotConnectorBoard_3._fCon2Count > 0)
        {
            _sprController2_3.enabled = true;
        }
        else
        {
            _sprController2_3.enabled = false;
        }

        if (_RobotConnectorBoard_4._fCon2Count > 0)
        {
            _sprController2_4.enabled = true;
        }
        else
        {
            _sprController2_4.enabled = false;
        }
    }

    /// <summary>
    /// Reshapes the trim box for a drone type. DRONE_FIGHTER shows only the two turn buttons in a
    /// 160-wide box; CODRONE shows turn and up/down in a 210-wide box moved 50 to the right;
    /// CODRONE2 hides every trim arrow and shows the speed button instead. Any other value leaves
    /// the box as it was.
    /// </summary>
    public void Change_TrimUI(EDroneType p_Drone)
    {
        if (p_Drone == EDroneType.DRONE_FIGHTER)
        {
            _sprTrimBox.width = 160;
            _goBtnTrim_TurnL.SetActive(true);
            _goBtnTrim_TurnR.SetActive(true);
            _goBtnTrim_Up.SetActive(false);
            _goBtnTrim_Dn.SetActive(false);
            _goBtnSpeed.SetActive(false);
            _trTrimUI.localPosition = new Vector3(0, 0, 0);
        }
        else if (p_Drone == EDroneType.CODRONE)
        {
            _sprTrimBox.width = 210;
            _goBtnTrim_TurnL.SetActive(true);
            _goBtnTrim_TurnR.SetActive(true);
            _goBtnTrim_Up.SetActive(true);
            _goBtnTrim_Dn.SetActive(true);
            _goBtnSpeed.SetActive(false);
            _trTrimUI.localPosition = new Vector3(50, 0, 0);
        }
        else if (p_Drone == EDroneType.CODRONE2)
        {
            _sprTrimBox.width = 160;
            _goBtnTrim_TurnL.SetActive(false);
            _goBtnTrim_TurnR.SetActive(false);
            _goBtnTrim_Up.SetActive(false);
            _goBtnTrim_Dn.SetActive(false);
            _goBtnSpeed.SetActive(true);
            _trTrimUI.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Normalises battery readings to 0..1 and scales bar transforms with them. The fighter type's
    /// reading is divided by 200 and the other two types' by 100, so _nBattery 150 gives 0.75 and
    /// battery 35 gives 0.35. Slot 0 drives the two main bars, the low-battery warning for the two
    /// CODRONE types and the CODRONE2 speed label; then all ten group bars and the two twin bars
    /// are refreshed.
    /// </summary>
    public void Update_ShowBattery()
    {
        float l_fBatteryLevel = 0;

        if (_eCurDroneType[0] == EDroneType.DRONE_FIGHTER)
        {
            l_fBatteryLevel = _RobotConnector[0]._nBattery / 200.0f;
        }
        else if (_eCurDroneType[0] == EDroneType.CODRONE)
        {
            l_fBatteryLevel = _RobotConnector[0].State.battery / 100.0f;

            // Warning shows below 0.4, e.g. battery 39 gives 0.39; the enabled check only avoids
            // rewriting the sprite when it already has the right state.
            if (l_fBatteryLevel >= 0.4f)
            {
                if (_CoDronSensorManager._sprWarningBatt.enabled == true)
                {
                    _CoDronSensorManager._sprWarningBatt.enabled = false;
                }
            }
            else if (l_fBatteryLevel < 0.4f)
            {
                if (_CoDronSensorManager._sprWarningBatt.enabled == false)
                {
                    _CoDronSensorManager._sprWarningBatt.enabled = true;
                }
            }
        }
        else if (_eCurDroneType[0] == EDroneType.CODRONE2)
        {
            l_fBatteryLevel = _RobotConnector2[0].state.battery / 100.0f;

            if (l_fBatteryLevel >= 0.4f)
            {
                if (_CoDronSensorManager._sprWarningBatt.enabled == true)
                {
                    _CoDronSensorManager._sprWarningBatt.enabled = false;
                }
            }
            else if (l_fBatteryLevel < 0.4f)
            {
                if (_CoDronSensorManager._sprWarningBatt.enabled == false)
                {
                    _CoDronSensorManager._sprWarningBatt.enabled = true;
                }
            }

            // Any controlSpeed outside 1 to 3 leaves the previous label text in place.
            if (_RobotConnector2[0].state.controlSpeed == 1)
            {
                _lblSpeed.text = "S1 (30%)";
            }
            else if (_RobotConnector2[0].state.controlSpeed == 2)
            {
                _lblSpeed.text = "S2 (70%)";
            }
            else if (_RobotConnector2[0].state.controlSpeed == 3)
            {
                _lblSpeed.text = "S3 (100%)";
            }
        }

        // Clamp so an out-of-range reading, e.g. 250 / 200 = 1.25, cannot stretch the bar past
        // full length or flip it with a negative scale.
        if (l_fBatteryLevel > 1)
        {
            l_fBatteryLevel = 1;
        }
        else if (l_fBatteryLevel < 0)
        {
            l_fBatteryLevel = 0;
        }

        // Both main bars scale along x, so 0.5 draws a half-length bar.
        _GameManager._trBatteryBar.localScale = new Vector3(l_fBatteryLevel, 1, 1);
        _trBatteryBarCoD.localScale = new Vector3(l_fBatteryLevel, 1, 1);

        // All ten slots are refreshed every frame whether or not they are linked; the group bars
        // scale along y.
        for (int i = 0; i < 10; i++)
        {
            if (_eCurDroneType[i] == EDroneType.DRONE_FIGHTER)
            {
                l_fBatteryLevel = _RobotConnector[i]._nBattery / 200.0f;
            }
            else if (_eCurDroneType[i] == EDroneType.CODRONE)
            {
                l_fBatteryLevel = _RobotConnector[i].State.battery / 100.0f;
            }
            else if (_eCurDroneType[i] == EDroneType.CODRONE2)
            {
                l_fBatteryLevel = _RobotConnector2[i].state.battery / 100.0f;
            }

            if (l_fBatteryLevel > 1)
            {
                l_fBatteryLevel = 1;
            }
            else if (l_fBatteryLevel < 0)
            {
                l_fBatteryLevel = 0;
            }

            _GroupControlManager._trUseDroneBattery[i].localScale = new Vector3(1, l_fBatteryLevel, 1);
        }

        // Only slots 0 and 1 have twin bars, the two drones that twin control drives in
        // Send_Control.
        for (int i = 0; i < 2; i++)
        {
            if (_eCurDroneType[i] == EDroneType.DRONE_FIGHTER)
            {
                l_fBatteryLevel = _RobotConnector[i]._nBattery / 200.0f;
            }
            else if (_eCurDroneType[i] == EDroneType.CODRONE)
            {
                l_fBatteryLevel = _RobotConnector[i].State.battery / 100.0f;
            }
            else if (_eCurDroneType[i] == EDroneType.CODRONE2)
            {
                l_fBatteryLevel = _RobotConnector2[i].state.battery / 100.0f;
            }

            if (l_fBatteryLevel > 1)
            {
                l_fBatteryLevel = 1;
            }
            else if (l_fBatteryLevel < 0)
            {
                l_fBatteryLevel = 0;
            }

            _GroupControlManager._trUseDroneBatteryTwin[i].localScale = new Vector3(l_fBatteryLevel, 1, 1);
        }
    }

    /// <summary>
    /// Fades the battery flash by 0.2 alpha per step, re-invoking itself every 0.1 s while the main
    /// effect alpha is still above 0. Started from alpha 1 by ResetYaw, it takes about five steps,
    /// roughly half a second. The second effect sprite is kept 0.2 below the main one, and both
    /// twin sprites copy the main alpha.
    /// </summary>
    void BatteryBarEffect()
    {
        _GameManager._UISprBatteryEF.alpha -= 0.2f;
        _UISprBatteryEFCoD.alpha = _GameManager._UISprBatteryEF.alpha - 0.2f;

        _GroupControlManager._UISprBatteryTwinEF[0].alpha = _GameManager._UISprBatteryEF.alpha;
        _GroupControlManager._UISprBatteryTwinEF[1].alpha = _GameManager._UISprBatteryEF.alpha;

        if (_GameManager._UISprBatteryEF.alpha > 0)
        {
            Invoke("BatteryBarEffect", 0.1f);
        }
    }

    /// <summary>
    /// Flight and drive sprites are only shown for slot 0 of type CODRONE, from the mode value its
    /// legacy connector reports. A mode value that is neither of the two keeps whichever sprite was
    /// last shown, and every other drone type hides both.
    /// </summary>
    void Update_Show_FDMode()
    {
        if (_eCurDroneType[0] == EDroneType.CODRONE)
        {
            if (_RobotConnector[0].State.modePetrone == 16) //CODRONE_CONTROL_MODE_ABSOLUTE
            {
                _sprMpde_Flight.enabled = true;
                _sprMpde_Drive.enabled = false;
            }
            else if (_RobotConnector[0].State.modePetrone == 32) //CODRONE_CONTROL_MODE_RC
            {
                _sprMpde_Flight.enabled = false;
                _sprMpde_Drive.enabled = true;
            }
        }
        else
        {
            _sprMpde_Flight.enabled = false;
            _sprMpde_Drive.enabled = false;
        }
    }

    /// <summary>
    /// Acts only when LinkStateDisconnect changed since the previous frame, tracked in
    /// _nLinkStateDisconnectCheck, and only in the control layout. A change to 1 aborts take-off,
    /// shows the red box and starts ConnectMyDrone, which reconnects to the bookmarked list entry
    /// two seconds later; a change back to 0 hides the box. The tracker updates every frame on
    /// every screen, so a change seen on another screen is not acted on later.
    /// </summary>
    void Update_DisconnectDroneUI()
    {
        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].LinkStateDisconnect == 0 && _nLinkStateDisconnectCheck != _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].LinkStateDisconnect && _bIsSetUI == true)
        {
            _sprDisconnectRedBox.enabled = false;
        }
        else if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].LinkStateDisconnect == 1 && _nLinkStateDisconnectCheck != _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].LinkStateDisconnect && _bIsSetUI == true)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Abort_TakeOff();
            _sprDisconnectRedBox.enabled = true;
            ConnectMyDrone();
        }

        _nLinkStateDisconnectCheck = _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].LinkStateDisconnect;
    }

    /// <summary>
    /// Only a CODRONE2 in slot 0 reports a position; each axis is shown with two decimals, e.g.
    /// 1.237 becomes "1.24 m".
    /// </summary>
    void Update_Position()
    {
        if (_eCurDroneType[0] != EDroneType.CODRONE2)
        {
            return;
        }

        _lblPositionX.text = string.Format("{0:f2}", _RobotConnector2[0].position.x) + " m";
        _lblPositionY.text = string.Format("{0:f2}", _RobotConnector2[0].position.y) + " m";
        _lblPositionZ.text = string.Format("{0:f2}", _RobotConnector2[0].position.z) + " m";
    }

    /// <summary>
    /// Delay runs from 0 to 10 in steps of 1; the label is rewritten even when the value is already
    /// at a limit.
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
    /// Upper bound 10 keeps the ramp rate (11 - _nDelay) × 100 in Update_Coltrol_L at 100 units per
    /// second or more.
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
    /// Cycles the requested speed 1→2→3→1 from the speed the drone last reported, not from a local
    /// counter, so two presses before a new state report both request the same step. SpeedPressed
    /// is set to 3, as the other request fields in this file are. A reported value outside 1 to 3
    /// requests nothing.
    /// </summary>
    public void Change_Speed()
    {
        if (_RobotConnector2[0].state.controlSpeed == 1)
        {
            _RobotConnector2[0]._nSpeed = 2;
            _RobotConnector2[0].SpeedPressed = 3;
        }
        else if (_RobotConnector2[0].state.controlSpeed == 2)
        {
            _RobotConnector2[0]._nSpeed = 3;
            _RobotConnector2[0].SpeedPressed = 3;
        }
        else if (_RobotConnector2[0].state.controlSpeed == 3)
        {
            _RobotConnector2[0]._nSpeed = 1;
            _RobotConnector2[0].SpeedPressed = 3;
        }
    }

    /// <summary>
    /// One step of roll trim to the left for the selected slot, from the J key or its button. It
    /// sends event 133, then kicks the preview drone 25 units left for Update_OffsetUI_Drone to
    /// ease back. For non-fighter types it also requests a RobotConnector2 roll trim 10 below the
    /// reported one and, when the legacy TrimSet is 1, steps TrimRollSet down by 10 while it is
    /// above -500 and lets the slot's TrimManager refresh. From 0, fifty presses reach -500.
    /// </summary>
    public void OffsetX_Minus()
    {
        Send_Control(133);

        _fOffsetX = -25;
        
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        // Built from the reported trim, so two presses before a new trim report both request the
        // same value; pitch is rewritten with its reported value so that only roll changes.
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimRoll = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.roll - 10;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPitch = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.pitch;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPressed = 3;

        // The legacy trim only moves when the connector reports TrimSet as 1; the RobotConnector2
        // request above is made either way.
        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimRollSet > -500)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimRollSet -= 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Mirror of OffsetX_Minus: event 134, preview kicked 25 right, roll trim 10 above the reported
    /// value and TrimRollSet stepped up by 10 to at most 500.
    /// </summary>
    public void OffsetX_Plus()
    {
        Send_Control(134);
        
        _fOffsetX = 25;
        
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimRoll = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.roll + 10;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPitch = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.pitch;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPressed = 3;

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimRollSet < 500)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimRollSet += 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Same pattern on pitch with event 129: the preview gets -25, drawn 25 up because
    /// Update_OffsetUI_Drone negates y. The RobotConnector2 pitch trim becomes reported pitch + 10
    /// and TrimPitchSet rises by 10 while below 500; roll is resent unchanged.
    /// </summary>
    public void OffsetY_Minus()
    {
        Send_Control(129);
        
        _fOffsetY = -25;
        
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimRoll = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.roll;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPitch = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.pitch + 10;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPressed = 3;

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimPitchSet < 500)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimPitchSet += 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Pitch step the other way with event 130: the preview is drawn 25 down, the RobotConnector2
    /// pitch trim becomes reported pitch - 10 and TrimPitchSet falls by 10 while above -500.
    /// </summary>
    public void OffsetY_Plus()
    {
        Send_Control(130);

        _fOffsetY = 25;
        
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimRoll = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.roll;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPitch = _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trim.pitch - 10;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPressed = 3;

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimPitchSet > -500)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimPitchSet -= 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Yaw trim on the legacy connector only, from the U key or its button: sends event 132, tilts
    /// the preview +45 degrees and, with TrimSet 1, lowers TrimYawSet by 10 while it is above -200.
    /// No RobotConnector2 trim is requested here.
    /// </summary>
    public void OffsetRoll_Minus()
    {
        Send_Control(132);
        
        _fOffsetRoll = 45;
        
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimYawSet > -200)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimYawSet -= 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Opposite yaw step from the O key or its button: event 131, preview tilted -45 degrees,
    /// TrimYawSet raised by 10 while below 200.
    /// </summary>
    public void OffsetRoll_Plus()
    {
        Send_Control(131);

        _fOffsetRoll = -45;
        
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimYawSet < 200)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimYawSet += 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Throttle trim step from the P key: no event is sent. The fighter check comes before the
    /// preview here, so fighters get no preview movement. Other types scale the preview to 1.5 and,
    /// with TrimSet 1, raise TrimThrottleSet by 10 while it is below 200.
    /// </summary>
    public void OffsetZ_Minus()
    {
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        _fOffsetZ = 1.5f;
        
        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimThrottleSet < 200)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimThrottleSet += 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Opposite throttle step from the semicolon key: preview scaled to 0.5 and TrimThrottleSet
    /// lowered by 10 while above -200.
    /// </summary>
    public void OffsetZ_Plus()
    {
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            return;
        }
        
        _fOffsetZ = 0.5f;
        
        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimSet != 1)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimThrottleSet > -200)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimThrottleSet -= 10;
            _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
        }
    }

    /// <summary>
    /// Zeroes all four trims on both connector families for the selected slot whatever its drone
    /// type, flags the RobotConnector2 request and refreshes TrimManager once.
    /// </summary>
    public void ResetTrim()
    {
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimRoll = 0;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPitch = 0;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimYaw = 0;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimThrottle = 0;
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].trimPressed = 3;

        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimRollSet = 0;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimPitchSet = 0;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimYawSet = 0;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].TrimThrottleSet = 0;

        _TrimManager[_GroupControlManager._nCurConnectDrone - 1].Set_ChangeTrims();
    }

    /// <summary>
    /// Requests bias clearing from RobotConnector2 and calls SetGyro on the legacy connector now
    /// and five more times scheduled at 10 ms steps, six calls in all. At usual frame times several
    /// of the scheduled calls can fire in the same frame.
    /// </summary>
    public void ResetGyro()
    {
        _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].clearbiasPressed = 3;

        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].SetGyro();

        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Invoke("SetGyro", 0.01f);
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Invoke("SetGyro", 0.02f);
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Invoke("SetGyro", 0.03f);
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Invoke("SetGyro", 0.04f);
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Invoke("SetGyro", 0.05f);
    }

    /// <summary>
    /// The power-area drag handles set these flags; while one is on, Update_EditPower resizes that
    /// side's limits from the mouse every frame, and the left side wins if both are set.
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
    /// On-screen counterparts of the keys: each Press/Release pair sets a _Click flag that the
    /// matching Update_Key_* method ORs with the real key, so either source keeps the virtual stick
    /// deflected.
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

    /// <summary>
    /// Also tries a front flip straight away; Flip_Front only acts while flip mode is on for an
    /// opened slot-0 RobotConnector2 of type CODRONE2.
    /// </summary>
    public void PressKey_Up()
    {
        _bIsUp_Click = true;

        Flip_Front();
    }

    public void ReleaseKey_Up()
    {
        _bIsUp_Click = false;
    }

    /// <summary>
    /// Same flip attempt for backward, through Flip_Back.
    /// </summary>
    public void PressKey_Down()
    {
        _bIsDown_Click = true;

        Flip_Back();
    }

    public void ReleaseKey_Down()
    {
        _bIsDown_Click = false;
    }

    public void PressKey_Left()
    {
        _bIsLeft_Click = true;

        Flip_Left();
    }

    public void ReleaseKey_Left()
    {
        _bIsLeft_Click = false;
    }

    public void PressKey_Right()
    {
        _bIsRight_Click = true;

        Flip_Right();
    }

    public void ReleaseKey_Right()
    {
        _bIsRight_Click = false;
    }

    /// <summary>
    /// Holding the flip button keeps _bFlipMode on through Update_Key_Tab, and the Flip_* methods
    /// also check this flag directly.
    /// </summary>
    public void PressKey_Flip()
    {
        _bFlipMode_Click = true;
    }

    public void ReleaseKey_Flip()
    {
        _bFlipMode_Click = false;
    }

    /// <summary>
    /// D1 and D2 buttons feed the throttle and turn of the two twin-control drones in Send_Control;
    /// they do not move the shared virtual sticks.
    /// </summary>
    public void PressKey_Up_D1()
    {
        _bIsUp_D1_Click = true;
    }

    public void ReleaseKey_Up_D1()
    {
        _bIsUp_D1_Click = false;
    }

    public void PressKey_Dn_D1()
    {
        _bIsDn_D1_Click = true;
    }

    public void ReleaseKey_Dn_D1()
    {
        _bIsDn_D1_Click = false;
    }

    public void PressKey_LT_D1()
    {
        _bIsLT_D1_Click = true;
    }

    public void ReleaseKey_LT_D1()
    {
        _bIsLT_D1_Click = false;
    }

    public void PressKey_RT_D1()
    {
        _bIsRT_D1_Click = true;
    }

    public void ReleaseKey_RT_D1()
    {
        _bIsRT_D1_Click = false;
    }

    public void PressKey_Up_D2()
    {
        _bIsUp_D2_Click = true;
    }

    public void ReleaseKey_Up_D2()
    {
        _bIsUp_D2_Click = false;
    }

    public void PressKey_Dn_D2()
    {
        _bIsDn_D2_Click = true;
    }

    public void ReleaseKey_Dn_D2()
    {
        _bIsDn_D2_Click = false;
    }

    public void PressKey_LT_D2()
    {
        _bIsLT_D2_Click = true;
    }

    public void ReleaseKey_LT_D2()
    {
        _bIsLT_D2_Click = false;
    }

    public void PressKey_RT_D2()
    {
        _bIsRT_D2_Click = true;
    }

    public void ReleaseKey_RT_D2()
    {
        _bIsRT_D2_Click = false;
    }

    /// <summary>
    /// Reapplies the current mode's labels and sprites without advancing it, for example after
    /// Change_ControlMode_Twin has overwritten them.
    /// </summary>
    public void Return_ControlMode()
    {
        if (_eControlMode == EMode.A)
        {
            Change_ControlMode_A();
        }
        else if (_eControlMode == EMode.B)
        {
            Change_ControlMode_B();
        }
        else if (_eControlMode == EMode.C)
        {
            Change_ControlMode_C();
        }
        else if (_eControlMode == EMode.D)
        {
            Change_ControlMode_D();
        }
    }

    /// <summary>
    /// Cycles A→B→C→D→A; ignored while twin control is on, since that layout comes from
    /// Change_ControlMode_Twin.
    /// </summary>
    public void Change_ControlMode()
    {
        if (_GroupControlManager._bIsTwinControl == true)
        {
            return;
        }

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
    /// Mode 1: left stick gives forward/backward and turning, right stick gives up/down and
    /// sideways. Send_Control and Update_CheckKey use the same mapping, so a change to the labels
    /// here needs the same change in both.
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
    /// Mode 2: left stick gives up/down and turning, right stick gives forward/backward and
    /// sideways.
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
    /// Mode 3: left stick gives forward/backward and sideways, right stick gives up/down and
    /// turning.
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
    /// Mode 4: left stick gives up/down and sideways, right stick gives forward/backward and
    /// turning.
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
    /// Labels both sticks as forward, backward, left and right for the two twin drones. It leaves
    /// _eControlMode unchanged and does not touch the Chinese key-name sprites, so
    /// Return_ControlMode brings the regular layout back.
    /// </summary>
    public void Change_ControlMode_Twin()
    {
        _lblControlModeText.text = "T";

        Clear_ControlModeUI();

        _sprModeL_F.enabled = true;
        _lblKeyName_LU.text = "Forward";

        _sprModeL_B.enabled = true;
        _lblKeyName_LD.text = "Backward";

        _sprModeL_L.enabled = true;
        _lblKeyName_LL.text = "Left";

        _sprModeL_R.enabled = true;
        _lblKeyName_LR.text = "Right";

        _sprModeR_F.enabled = true;
        _lblKeyName_RU.text = "Forward";

        _sprModeR_B.enabled = true;
        _lblKeyName_RD.text = "Backward";

        _sprModeR_L.enabled = true;
        _lblKeyName_RL.text = "Left";

        _sprModeR_R.enabled = true;
        _lblKeyName_RR.text = "Right";
    }

    /// <summary>
    /// Every mode setter calls this first, so only the eight arrow sprites of the new mode stay
    /// enabled.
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
    /// _nCurChangeCoD_Mode has to be set before Send_Control, which reads it when it sees event 224
    /// or 225 and applies the mode to all ten legacy connectors.
    /// </summary>
    public void Set_Absolute()
    {
        _nCurChangeCoD_Mode = 1;
        Send_Control(224);
    }

    /// <summary>
    /// Same as Set_Absolute with mode 2, which Send_Control turns into the second mode value.
    /// </summary>
    public void Set_RC()
    {
        _nCurChangeCoD_Mode = 2;
        Send_Control(225);
    }

    /// <summary>
    /// Events 208 and 209 only reach fighter drones, since SerialWrite is the only write here that
    /// carries the event code; the BLE and RobotConnector2 paths drop it.
    /// </summary>
    public void Set_Beginner()
    {
        Send_Control(208);
    }

    public void Set_Expert()
    {
        Send_Control(209);
    }

    /// <summary>
    /// Sends event 177, which Send_Control turns into a take-off for every targeted slot and then
    /// resends on 21 calls. While recording, it adds a RESET_YAW cell to the simulation or normal
    /// program manager and restarts that recorder's time. It then flashes the battery bars and ends
    /// the mini game.
    /// </summary>
    public void ResetYaw()
    {
        Send_Control(177);
        
        if (_bIsSimulation == true)
        {
            if (_SimulationProgramManager._bIsREC == true)
            {
                _SimulationProgramManager.Set_CellData(EMove.RESET_YAW, true);
                _SimulationProgramManager._fREC_Time = 0;
            }
        }
        else
        {        
            if (_ProgramManager._bIsREC == true)
            {
                _ProgramManager.Set_CellData(EMove.RESET_YAW, true);
                _ProgramManager._fREC_Time = 0;
            }
        }
        
        _GameManager._UISprBatteryEF.alpha = 1;
        BatteryBarEffect();

        _CoDronSensorManager._MiniGameManager.MiniGame_Off();
    }

    /// <summary>
    /// Sends event 161: a first press lands every targeted drone, and a second press while the
    /// landing resends are still counting becomes a stop (see Send_Control). It also records
    /// LANDING while recording, ends program playback in the active manager and switches the
    /// bottom-sensor altitude hold off.
    /// </summary>
    public void Landing()
    {
        Send_Control(161);

        if (_bIsSimulation == true)
        {
            if (_SimulationProgramManager._bIsREC == true)
            {
                _SimulationProgramManager.Set_CellData(EMove.LANDING, true);
                _SimulationProgramManager._fREC_Time = 0;
            }

            _SimulationProgramManager.Finish_ProgramPlay();
        }
        else
        {
            if (_ProgramManager._bIsREC == true)
            {
                _ProgramManager.Set_CellData(EMove.LANDING, true);
                _ProgramManager._fREC_Time = 0;
            }

            _ProgramManager.Finish_ProgramPlay();
        }

        _CoDronSensorManager.Off_BottomSensorBox();
    }

    /// <summary>
    /// Same event as Landing but with no recording and no call to Finish_ProgramPlay, so a running
    /// program can land without ending its own playback.
    /// </summary>
    public void ProgramLanding()
    {
        Send_Control(161);
        
        _CoDronSensorManager.Off_BottomSensorBox();
    }

    /// <summary>
    /// Sets baud rate and drone type for the selected slot from the drone list text, on the
    /// connector and in this class's _eCurDroneType, which most of this file branches on. The first
    /// three entries share CODRONE2 and differ only in the _bCoDroneDIY and _bCoDroneMINI flags
    /// that Select_Drone reads. Only the two CODRONE entries set the send interval, 0.04 s or 0.02
    /// s; the other entries keep the last one set. Text that matches no entry changes nothing.
    /// </summary>
    public void Change_Drone()
    {
        if (_UIDroneList.value == "CoDrone DIY")
        {
            _bCoDroneDIY = true;
            _bCoDroneMINI = false;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].baudrate = 115200;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1]._eCurDroneType = EDroneType.CODRONE2;
            _eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] = EDroneType.CODRONE2;
        }
        else if (_UIDroneList.value == "CoDrone MINI")
        {
            _bCoDroneDIY = false;
            _bCoDroneMINI = true;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].baudrate = 115200;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1]._eCurDroneType = EDroneType.CODRONE2;
            _eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] = EDroneType.CODRONE2;
        }
        else if (_UIDroneList.value == "CoDrone II")
        {
            _bCoDroneDIY = false;
            _bCoDroneMINI = false;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].baudrate = 115200;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1]._eCurDroneType = EDroneType.CODRONE2;
            _eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] = EDroneType.CODRONE2;
        }
        else if (_UIDroneList.value == "CoDrone")
        {
            _bCoDroneDIY = false;
            _bCoDroneMINI = false;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].baudrate = 115200;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1]._eCurDroneType = EDroneType.CODRONE;
            _eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] = EDroneType.CODRONE;
            _fSandInterval = 0.04f;
        }
        else if (_UIDroneList.value == "CoDrone (BT)")
        {
            _bCoDroneDIY = false;
            _bCoDroneMINI = false;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].baudrate = 115200;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1]._eCurDroneType = EDroneType.CODRONE;
            _eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] = EDroneType.CODRONE;
            _fSandInterval = 0.02f;
        }
        else if (_UIDroneList.value == "Rokit Drone")
        {
            _bCoDroneDIY = false;
            _bCoDroneMINI = false;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].baudrate = 57600;
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1]._eCurDroneType = EDroneType.DRONE_FIGHTER;
            _eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] = EDroneType.DRONE_FIGHTER;
        }
    }

    /// <summary>
    /// Flags a search as running so Connect_Port waits; OnSearchCompleted clears the flag 0.1 s
    /// after filling the port list.
    /// </summary>
    public void Search_Ports()
    {
        _bProhibitionTime = true;

       _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].PortSearch();
    }

    void Clear_ProhibitionTime()
    {
        _bProhibitionTime = false;
    }

    /// <summary>
    /// Connects the selected slot on the port chosen in the port list, through RobotConnector2 for
    /// CODRONE2 and RobotConnector otherwise. An empty port name restarts the search instead of
    /// connecting. After Connect is issued, the slot's group and twin panels show the port and
    /// Select_Drone switches the layout; for a CODRONE2 whose port did not open, Select_Drone shows
    /// a fail icon instead.
    /// </summary>
    public void Connect_Port()
    {
        if (_bProhibitionTime == true)
        {
            return;
        }

        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] != EDroneType.CODRONE2)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].enabled = true;

            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].portName = _UIPortList.value;
            if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].portName == "")
                {
                    Search_Ports();
                    return;
            }

            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Connect();
        }
        else if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE2)
        {
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].enabled = true;

            // Clears pending stop, landing and take-off requests so none of them fires as soon as
            // the new connection opens.
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].stopPressed = 0;
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].landingPressed = 0;
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].takeoffPressed = 0;

            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].portName = _UIPortList.value;
            if (_RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].portName == "")
                {
                    Search_Ports();
                    return;
            }

            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].Connect();
        }

        _bIsConnecting[_GroupControlManager._nCurConnectDrone - 1] = true;
        _GroupControlManager._sprLinlMark[_GroupControlManager._nCurConnectDrone - 1].enabled = true;
        _GroupControlManager._goUseBox[_GroupControlManager._nCurConnectDrone - 1].SetActive(true);
        _GroupControlManager._UILblPortName[_GroupControlManager._nCurConnectDrone - 1].text = _UIPortList.value;

        // Only slots 0 and 1 have labels in the twin-control panel.
        if (_GroupControlManager._nCurConnectDrone - 1 <= 1)
        {
            _GroupControlManager._sprLinlMark2[_GroupControlManager._nCurConnectDrone - 1].enabled = true;
            _GroupControlManager._UILblPortNameTwin[_GroupControlManager._nCurConnectDrone - 1].text = _UIPortList.value;
        }

        ToggleConnectingBtn(false);
        _BtnSim.SetActive(false);
        _grpConnectingBoard.SetActive(false);

        // CODRONE continues with a BLE scan: DiscoveryBLE resets the scan state and Update_BLE
        // then lists the devices found.
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE)
        {
            DiscoveryBLE();
        }

        Select_Drone();

        // If the extra connection panel opened with F2 is showing, it slides back and the three
        // simulation connectors are disconnected.
        if (_bConnect234_Show == true)
        {
            _bConnect234_Show = false;
            _autoMove_Logo_Connect._v3Destination = new Vector3(0, 0, 0);
            _autoMove_Logo_Connect.StartMove();

            _SimulationManager._SimulationConnect_2.Disconnect_Port();
            _SimulationManager._SimulationConnect_3.Disconnect_Port();
            _SimulationManager._SimulationConnect_4.Disconnect_Port();
        }
    }

    /// <summary>
    /// Switches the control layout to the selected slot's drone type: trim box, button labels and
    /// sprites, which connector family is enabled, which sensor panels show and the stick limits
    /// with their power-area sizes. Only the CODRONE2 branch can stop early, when its port did not
    /// open.
    /// </summary>
    void Select_Drone()
    {
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE2)
        {
            // _opened is read right after Connect in Connect_Port; if it is false, the fail icon
            // shows for 5 s and the screen stays in the connect layout because UI_Centrol is never
            // reached.
            if (_RobotConnector2[_GroupControlManager._nCurConnectDrone - 1]._opened == false)
            {
                _lblDisconnect.text = "Fail";
                _sprDisconnect.spriteName = "CN_Fail";
                _iconConnectFail._spr.alpha = 0;
                _iconConnectFail._fRadian = 0;
                _iconConnectFail.gameObject.SetActive(true);
                // Cancelling first makes a repeated failure restart the 5-second timer instead of
                // letting an earlier hide cut the new icon short.
                CancelInvoke("HideConnectFail");
                Invoke("HideConnectFail", 5);

                return;
            }

            Change_TrimUI(EDroneType.CODRONE2);
            _trGear.gameObject.SetActive(true);
            _goGameUIBox.SetActive(false);
            _goCoDroneUIBox.SetActive(true);

            UI_Centrol();

            _lblAbsolute.text = "Headless";
            _sprCN_Absolute.spriteName = "CN_Absolut";
            _lblNormal.text = "Normal";
            _sprCN_Normal.spriteName = "CN_Normal";

            _lblResetYaw.text = "Take Off";
            _sprCN_ResetYaw.enabled = false;
            _sprCN_TakeOff.enabled = true;

            _btnAbsolute.SetActive(false);
            _btnNormal.SetActive(false);
            _btnBeginner.SetActive(false);
            _btnExpert.SetActive(false);
            _sprResetYaw.spriteName = "Img_TakeOff";
            _sprResetYawCellBtn.spriteName = "Img_TakeOff";

            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].enabled = true;

            _goBtnImageFlow.SetActive(true);
            _goUIMoter.SetActive(false);
            _goBtnRange.SetActive(true);
            _goBtnAxis.SetActive(true);
            _goBtnSensor.SetActive(true);
            // The MINI variant hides the position, range and flow panels, moves the axis and
            // sensor panels left, uses a stick limit of 50 and shows the Tab flip button; the
            // other CODRONE2 variants use a limit of 30. The power area is twice the limit, so 30
            // gives a 60-unit box and 50 a 100-unit box.
            if (_bCoDroneMINI)
            {
                _goPositionXYZ.SetActive(false);
                _goUIRange3.SetActive(false);
                _goUIImageFlow.SetActive(false);
                _trUIAxis.localPosition = new Vector3(290, 95, 0);
                _trUISensor.localPosition = new Vector3(500, 95, 0);
                _nLim_L_X = 50;
                _nLim_L_Y = 50;
                _nLim_R_X = 50;
                _nLim_R_Y = 50;
                _UISprPowerArea_L.width = _nLim_L_X * 2;
                _UISprPowerArea_L.height = _nLim_L_Y * 2;
                _UISprPowerArea_R.width = _nLim_R_X * 2;
                _UISprPowerArea_R.height = _nLim_R_Y * 2;
                _goTabBtn.SetActive(true);
            }
            else
            {
                _goPositionXYZ.SetActive(true);
                _goUIRange3.SetActive(true);
                _goUIImageFlow.SetActive(true);
                _trUIAxis.localPosition = new Vector3(410, 95, 0);
                _trUISensor.localPosition = new Vector3(520, 95, 0);
                _nLim_L_X = 30;
                _nLim_L_Y = 30;
                _nLim_R_X = 30;
                _nLim_R_Y = 30;
                _UISprPowerArea_L.width = _nLim_L_X * 2;
                _UISprPowerArea_L.height = _nLim_L_Y * 2;
                _UISprPowerArea_R.width = _nLim_R_X * 2;
                _UISprPowerArea_R.height = _nLim_R_Y * 2;
                _goTabBtn.SetActive(false);
            }
        }
        else if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE)
        {
            // CODRONE keeps the BLE device list visible, since its link is finished by choosing a
            // scanned device.
            Change_TrimUI(EDroneType.CODRONE);
            _trGear.gameObject.SetActive(false);
            _goGameUIBox.SetActive(false);
            _goCoDroneUIBox.SetActive(true);

            _goBLESelectSet.SetActive(true);

            _lblAbsolute.text = "Flight";
            _sprCN_Absolute.spriteName = "CN_Flight";
            _lblNormal.text = "Drive";
            _sprCN_Normal.spriteName = "CN_Drive";

            _lblResetYaw.text = "Take Off";
            _sprCN_ResetYaw.enabled = false;
            _sprCN_TakeOff.enabled = true;

            _btnAbsolute.SetActive(true);
            _btnNormal.SetActive(true);
            _btnBeginner.SetActive(false);
            _btnExpert.SetActive(false);
            _sprResetYaw.spriteName = "Img_TakeOff";
            _sprResetYawCellBtn.spriteName = "Img_TakeOff";

            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].enabled = true;
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].enabled = false;

            _goUIMoter.SetActive(true);
            _goUIRange3.SetActive(false);
            _goUIImageFlow.SetActive(true);
            _goPositionXYZ.SetActive(false);
            _goBtnImageFlow.SetActive(false);
            _goBtnRange.SetActive(false);
            _goBtnAxis.SetActive(false);
            _goBtnSensor.SetActive(false);
            _trUIAxis.localPosition = new Vector3(410, 95, 0);
            _trUISensor.localPosition = new Vector3(520, 95, 0);
            _nLim_L_X = 50;
            _nLim_L_Y = 50;
            _nLim_R_X = 50;
            _nLim_R_Y = 50;
            _UISprPowerArea_L.width = _nLim_L_X * 2;
            _UISprPowerArea_L.height = _nLim_L_Y * 2;
            _UISprPowerArea_R.width = _nLim_R_X * 2;
            _UISprPowerArea_R.height = _nLim_R_Y * 2;
            _goTabBtn.SetActive(false);
        }
        else if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            // The fighter type uses the game UI box and is the only type whose layout shows the
            // beginner/expert and absolute/normal buttons.
            Change_TrimUI(EDroneType.DRONE_FIGHTER);
            _trGear.gameObject.SetActive(false);
            _goGameUIBox.SetActive(true);
            _goCoDroneUIBox.SetActive(false);

            _lblAbsolute.text = "Absolute";
            _sprCN_Absolute.spriteName = "CN_Absolut";
            _lblNormal.text = "Normal";
            _sprCN_Normal.spriteName = "CN_Normal";
            _lblResetYaw.text = "Reset Yaw";
            _sprCN_ResetYaw.enabled = true;
            _sprCN_TakeOff.enabled = false;

            UI_Centrol();

            _btnAbsolute.SetActive(true);
            _btnNormal.SetActive(true);
            _btnBeginner.SetActive(true);
            _btnExpert.SetActive(true);
            _sprResetYaw.spriteName = "Img_ResetYaw";
            _sprResetYawCellBtn.spriteName = "Img_ResetYaw";

            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].enabled = true;
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].enabled = false;

            _goPositionXYZ.SetActive(false);
            _goBtnImageFlow.SetActive(false);
            _goBtnRange.SetActive(false);
            _goBtnAxis.SetActive(false);
            _goBtnSensor.SetActive(false);
            _nLim_L_X = 50;
            _nLim_L_Y = 50;
            _nLim_R_X = 50;
            _nLim_R_Y = 50;
            _UISprPowerArea_L.width = _nLim_L_X * 2;
            _UISprPowerArea_L.height = _nLim_L_Y * 2;
            _UISprPowerArea_R.width = _nLim_R_X * 2;
            _UISprPowerArea_R.height = _nLim_R_Y * 2;
            _goTabBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the fail icon and, when the extra connection panel is open, shows its logo again.
    /// </summary>
    public void HideConnectFail()
    {
        _iconConnectFail.gameObject.SetActive(false);

        if (_bConnect234_Show == true)
        {
            _goLogoConnect.SetActive(true);
        }
    }

    /// <summary>
    /// Stops discovery, hides the device list, shows the connecting spinner and connects to scan
    /// entry 0 two seconds later; ConnectBLE2 to ConnectBLE6 do the same for entries 1 to 5.
    /// Disconnect_Port cancels any of these still pending.
    /// </summary>
    public void ConnectBLE1()
    {
        _bIsDiscovery = false;
        _goBLESelectSet.SetActive(false);
        Invoke("ConnectBLE_Delay1", 2);
        _goConnectingRotor.SetActive(true);
    }

    public void ConnectBLE2()
    {
        _bIsDiscovery = false;
        _goBLESelectSet.SetActive(false);
        Invoke("ConnectBLE_Delay2", 2);
        _goConnectingRotor.SetActive(true);
    }

    public void ConnectBLE3()
    {
        _bIsDiscovery = false;
        _goBLESelectSet.SetActive(false);
        Invoke("ConnectBLE_Delay3", 2);
        _goConnectingRotor.SetActive(true);
    }

    public void ConnectBLE4()
    {
        _bIsDiscovery = false;
        _goBLESelectSet.SetActive(false);
        Invoke("ConnectBLE_Delay4", 2);
        _goConnectingRotor.SetActive(true);
    }

    public void ConnectBLE5()
    {
        _bIsDiscovery = false;
        _goBLESelectSet.SetActive(false);
        Invoke("ConnectBLE_Delay5", 2);
        _goConnectingRotor.SetActive(true);
    }

    public void ConnectBLE6()
    {
        _bIsDiscovery = false;
        _goBLESelectSet.SetActive(false);
        Invoke("ConnectBLE_Delay6", 2);
        _goConnectingRotor.SetActive(true);
    }

    /// <summary>
    /// _nMyDroneListNumber is the list index that Update_BLE last matched with the saved bookmark,
    /// 0 if none matched yet; a value outside 0 to 5 does nothing.
    /// </summary>
    public void ConnectMyDrone()
    {
        switch (_nMyDroneListNumber)
        {
            case 0: ConnectBLE1(); break;
            case 1: ConnectBLE2(); break;
            case 2: ConnectBLE3(); break;
            case 3: ConnectBLE4(); break;
            case 4: ConnectBLE5(); break;
            case 5: ConnectBLE6(); break;
        }
    }

    /// <summary>
    /// Connects to scan entry 0, moves to the control layout and shows that entry's name, which is
    /// read from Devices after BleConnect returns.
    /// </summary>
    public void ConnectBLE_Delay1()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleConnect(0);
        UI_Centrol();
        Show_BLE_Name0(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[0].DeviceName);
    }

    public void ConnectBLE_Delay2()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleConnect(1);
        UI_Centrol();
        Show_BLE_Name0(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[1].DeviceName);
    }

    public void ConnectBLE_Delay3()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleConnect(2);
        UI_Centrol();
        Show_BLE_Name0(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[2].DeviceName);
    }

    public void ConnectBLE_Delay4()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleConnect(3);
        UI_Centrol();
        Show_BLE_Name0(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[3].DeviceName);
    }

    public void ConnectBLE_Delay5()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleConnect(4);
        UI_Centrol();
        Show_BLE_Name0(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[4].DeviceName);
    }

    public void ConnectBLE_Delay6()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleConnect(5);
        UI_Centrol();
        Show_BLE_Name0(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[5].DeviceName);
    }

    /// <summary>
    /// Shows the name with one fixed prefix text replaced, stores the unreplaced name under
    /// "BookMark" for Update_BLE's prefix match, and appends the firmware version 5 s later.
    /// </summary>
    public void Show_BLE_Name0(string p_DroneName)
    {
        _lblSelectedBLE_Name.text = p_DroneName.Replace("PETRONE", "CODRONE");
        Invoke("Show_Ver", 5);
        PlayerPrefs.SetString("BookMark", p_DroneName);
    }

    /// <summary>
    /// Appends "   v" plus main and sub firmware version when slot 0 is not CODRONE2, and skips it
    /// once the label is over 22 characters. The version comes from the selected slot's legacy
    /// connector while the type check looks at slot 0.
    /// </summary>
    void Show_Ver()
    {
        if (_eCurDroneType[0] != EDroneType.CODRONE2)
        {
            if (_lblSelectedBLE_Name.text.Length > 22)
            {
                return;
            }

            _lblSelectedBLE_Name.text = _lblSelectedBLE_Name.text + "   v" + _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].FirmwareMainVersion.ToString() + "." + _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].FirmwareSubVersion.ToString();
        }
    }

    /// <summary>
    /// Resets the BLE scan: hides all six device buttons, shows the discovery spinner, zeroes the
    /// 6-second scan timer and clears ScanStop, so Update_BLE calls BleDiscovery from the next
    /// frame on.
    /// </summary>
    public void DiscoveryBLE()
    {
        _goBLE_Button[0].SetActive(false);
        _goBLE_Button[1].SetActive(false);
        _goBLE_Button[2].SetActive(false);
        _goBLE_Button[3].SetActive(false);
        _goBLE_Button[4].SetActive(false);
        _goBLE_Button[5].SetActive(false);
        _goBtnDiscovery.SetActive(false);
        _goDiscoveryRotor.SetActive(true);
        _goConnectingRotor.SetActive(false);
        _goBtnMyDroneConnect.SetActive(false);
        _fScanTimeOut = 0;
        _bIsDiscovery = true;
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].ScanStop = 0;
    }

    /// <summary>
    /// Disconnects the selected slot according to its type and returns its panels to the connect
    /// state. CODRONE is torn down in two stages: BleDisconnect now and at 10, 20 and 30 ms, then
    /// serial Disconnect at 100, 110 and 120 ms, through the helpers below. A port search follows
    /// 0.3 s later. Only slot 1 sends the main panels back outside and shows the simulation and
    /// connecting controls again.
    /// </summary>
    public void Disconnect_Port()
    {
        _sprDisconnectRedBox.enabled = false;

        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.DRONE_FIGHTER)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Disconnect();
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
        }
        else if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleDisconnect();
            Invoke("RobotConnector_BleDisconnect", 0.01f);
            Invoke("RobotConnector_BleDisconnect", 0.02f);
            Invoke("RobotConnector_BleDisconnect", 0.03f);
            Invoke("RobotConnector_Disconnect", 0.1f);
            Invoke("RobotConnector_Disconnect", 0.11f);
            Invoke("RobotConnector_Disconnect", 0.12f);
            // Clears the legacy trim-initialised marker so the next connection of this slot starts
            // from that state again.
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].initTrim = 0;
        }
        else if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE2)
        {
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].Disconnect();
            _RobotConnector2[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
        }

        Invoke("Search_Ports", 0.3f);
        _bIsConnecting[_GroupControlManager._nCurConnectDrone - 1] = false;
        _GroupControlManager._sprLinlMark[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
        _GroupControlManager._goUseBox[_GroupControlManager._nCurConnectDrone - 1].SetActive(false);
        _GroupControlManager._bIsUseDrone[_GroupControlManager._nCurConnectDrone - 1] = false;
        _GroupControlManager._sprUseDrone[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
        _GroupControlManager._UILblPortName[_GroupControlManager._nCurConnectDrone - 1].text = "_";

        if (_GroupControlManager._nCurConnectDrone - 1 <= 1)
        {
            _GroupControlManager._sprLinlMark2[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
            _GroupControlManager._UILblPortNameTwin[_GroupControlManager._nCurConnectDrone - 1].text = "_";
        }

        ToggleConnectingBtn(true);

        // Cancels delayed BLE connects so that a reconnect queued by ConnectMyDrone cannot fire
        // after the user has disconnected.
        CancelInvoke("ConnectBLE_Delay1");
        CancelInvoke("ConnectBLE_Delay2");
        CancelInvoke("ConnectBLE_Delay3");
        CancelInvoke("ConnectBLE_Delay4");
        CancelInvoke("ConnectBLE_Delay5");
        CancelInvoke("ConnectBLE_Delay6");
        
        if (_GroupControlManager._nCurConnectDrone == 1)
        {
            UI_Outside();
            _BtnSim.SetActive(true);
            _grpConnectingBoard.SetActive(true);
        }
        
        _goBLESelectSet.SetActive(false);
        _bIsDiscovery = false;
        _goBtnDiscovery.SetActive(true);
        _goDiscoveryRotor.SetActive(false);
        _goConnectingRotor.SetActive(false);
        _goBtnMyDroneConnect.SetActive(false);
        _lblSelectedBLE_Name.text = "";
        _lblSpeed.text = "";

        if (_bConnect234_Show == true)
        {
            _goLogoConnect.SetActive(true);
        }

        _lblCount.text = "";
    }

    /// <summary>
    /// Invoke targets for Disconnect_Port; they act on the slot selected when they fire, not when
    /// they were scheduled, so changing _nCurConnectDrone within 0.12 s redirects them.
    /// </summary>
    void RobotConnector_BleDisconnect()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleDisconnect();
    }

    void RobotConnector_Disconnect()
    {
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Disconnect();
        _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].enabled = false;
    }

    /// <summary>
    /// The label text depends on the selected slot's type, with leading spaces for CODRONE2; the
    /// sprite is the same for every type.
    /// </summary>
    public void ShowDisconnectPortNum(int p_Num)
    {
        if (_eCurDroneType[_GroupControlManager._nCurConnectDrone - 1] == EDroneType.CODRONE2)
        {
            _lblDisconnect.text = "     Disconnect";
        }
        else
        {
            _lblDisconnect.text = "Disconnect";
        }
        
        _sprDisconnect.spriteName = "CN_Disconnect";
    }

    /// <summary>
    /// Turns the gear icon -5 degrees about z per call, so it keeps spinning while packets arrive.
    /// </summary>
    public void ReceivePacket()
    {
        _trGear.Rotate(0, 0, -5f, Space.Self);
    }

    /// <summary>
    /// Switches to the simulation: hides the connect buttons, slides the simulation panels in,
    /// enables the two simulation managers and disables the five real-drone managers. Cancelling
    /// DeactivateSim first keeps a quit followed by a restart within 1.2 s from hiding the group
    /// being shown. Once _bIsSimulation is set, Update stops after the F1 check.
    /// </summary>
    public void Start_Sim()
    {
        _BtnConnect.SetActive(false);
        _BtnDisconnect.SetActive(false);
        _BtnDroneList.SetActive(false);
        UI_Hide_DeviceManager();
        _BtnSimQuit.SetActive(true);
        _BtnSimMode.SetActive(true);
        _BtnSimReset.SetActive(true);
        _BtnSimView.SetActive(true);
        _BtnSimRC_Abs.SetActive(true);
        _BtnSim.SetActive(false);
        _grpConnectingBoard.SetActive(false);

        _autoFadeBG.FadeOut();

        if (_bConnect234_Show == true)
        {
            _goLogoConnect.SetActive(false);
        }

        Sim_UI_Centrol();

        _SimulationManager.enabled = true;
        _SimulationManager.Init();
        _SimulationProgramManager.enabled = true;

        _ProgramManager.enabled = false;
        _GameManager.enabled = false;
        _GroupControlManager.enabled = false;
        _CoDronSensorManager.enabled = false;
        _LockManager.enabled = false;

        CancelInvoke("DeactivateSim");
        _goSimulationGroup.SetActive(true);
        _bIsSimulation = true;

        _SimulationManager.Change_KeyJoyMode();

        // The simulation game UI is only shown when the simulation's background index is 2.
        if (_SimulationManager._nBG == 2)
        {
            _goSimGameUI.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves the simulation: restores the connect buttons and panels, disables the simulation
    /// managers, stops a running game on background 2 and re-enables the real-drone managers. The
    /// simulation group is hidden 1.2 s later, after the background fade-in has started.
    /// </summary>
    public void Quit_Sim()
    {
        ToggleConnectingBtn(true);
        _BtnSimQuit.SetActive(false);
        _BtnSimMode.SetActive(false);
        _BtnSimReset.SetActive(false);
        _BtnSimView.SetActive(false);
        _BtnSimRC_Abs.SetActive(false);
        _goSimGameUI.SetActive(false);
        _BtnSim.SetActive(true);
        _grpConnectingBoard.SetActive(true);

        _autoFadeBG.FadeIn();

        if (_bConnect234_Show == true)
        {
            _goLogoConnect.SetActive(true);
        }

        UI_Outside();

        _SimulationManager.enabled = false;
        _SimulationProgramManager.enabled = false;
        _SimulationManager.TrailRenderer_Off();

        if (_SimulationManager._nBG == 2 && _SimulationManager._bGameMode == true)
        {
            _SimulationManager.GameStartStop();
        }

        _ProgramManager.enabled = true;
        _GameManager.enabled = true;
        _GroupControlManager.enabled = true;
        _CoDronSensorManager.enabled = true;
        _LockManager.enabled = true;

        Invoke("DeactivateSim", 1.2f);

        _bIsSimulation = false;
    }

    void DeactivateSim()
    {
        _goSimulationGroup.SetActive(false);
    }

    /// <summary>
    /// Moves the control panels to their off-screen spots and the three simulation panels to the
    /// origin, then resets the simulation. With _bIsSetUI false, Send_Control sends nothing to real
    /// drones while this layout is up.
    /// </summary>
    public void Sim_UI_Centrol()
    {
        _autoMoveTopBtns._v3Destination = new Vector3(0, 80, 0);
        _autoMoveTopBtns.StartMove();

        _autoMoveControl._v3Destination = new Vector3(-780, 0, 0);
        _autoMoveControl.StartMove();

        _autoMoveCell._v3Destination = new Vector3(0, 430, 0);
        _autoMoveCell.StartMove();

        _autoMoveGame_And_GControl._v3Destination = new Vector3(0, -190, 0);
        _autoMoveGame_And_GControl.StartMove();

        _autoMoveIcon._v3Destination = new Vector3(260, 0, 0);
        _autoMoveIcon.StartMove();

        _autoMoveSim_Left._v3Destination = new Vector3(0, 0, 0);
        _autoMoveSim_Left.StartMove();

        _autoMoveSim_Right._v3Destination = new Vector3(0, 0, 0);
        _autoMoveSim_Right.StartMove();

        _autoMoveSim_Bottom._v3Destination = new Vector3(0, 0, 0);
        _autoMoveSim_Bottom.StartMove();

        _SimulationManager._goGrpCamUI.SetActive(true);

        _autoAlphaLogo.HideIMG();

        _goConnectingRotor.SetActive(false);

        _SimulationManager.ResetSimulation();

        _bIsSetUI = false;
        _bIsSimUI = true;
    }

    /// <summary>
    /// Control layout: main panels move to the origin and simulation panels off-screen. Trails
    /// start 0.6 s later. Setting _bIsSetUI turns on Send_Control, the polling in ContinuousSend
    /// and the disconnect watch, and turns off Update_BLE, Update_ControllerUI and the F2 toggle.
    /// </summary>
    public void UI_Centrol()
    {
        _autoMoveTopBtns._v3Destination = new Vector3(0, 0, 0);
        _autoMoveTopBtns.StartMove();

        _autoMoveControl._v3Destination = new Vector3(0, 0, 0);
        _autoMoveControl.StartMove();

        _autoMoveCell._v3Destination = new Vector3(0, 0, 0);
        _autoMoveCell.StartMove();

        _autoMoveGame_And_GControl._v3Destination = new Vector3(0, 0, 0);
        _autoMoveGame_And_GControl.StartMove();

        _autoMoveIcon._v3Destination = new Vector3(0, 0, 0);
        _autoMoveIcon.StartMove();

        _autoMoveSim_Left._v3Destination = new Vector3(-600, 0, 0);
        _autoMoveSim_Left.StartMove();

        _autoMoveSim_Right._v3Destination = new Vector3(512, 0, 0);
        _autoMoveSim_Right.StartMove();

        _autoMoveSim_Bottom._v3Destination = new Vector3(0, -450, 0);
        _autoMoveSim_Bottom.StartMove();

        _SimulationManager._goGrpCamUI.SetActive(false);

        _autoAlphaLogo.HideIMG();

        _goConnectingRotor.SetActive(false);

        Invoke("TrailRenderer_On", 0.6f);

        _bIsSetUI = true;
        _bIsSimUI = false;
    }

    /// <summary>
    /// Connect layout, the same positions that Awake sets. A pending trail start is cancelled so
    /// the trails stay off, and both layout flags are cleared.
    /// </summary>
    public void UI_Outside()
    {
        _autoMoveTopBtns._v3Destination = new Vector3(0, 80, 0);
        _autoMoveTopBtns.StartMove();

        _autoMoveControl._v3Destination = new Vector3(-780, 0, 0);
        _autoMoveControl.StartMove();

        _autoMoveCell._v3Destination = new Vector3(0, 430, 0);
        _autoMoveCell.StartMove();

        _autoMoveGame_And_GControl._v3Destination = new Vector3(0, -190, 0);
        _autoMoveGame_And_GControl.StartMove();

        _autoMoveIcon._v3Destination = new Vector3(260, 0, 0);
        _autoMoveIcon.StartMove();

        _autoMoveSim_Left._v3Destination = new Vector3(-600, 0, 0);
        _autoMoveSim_Left.StartMove();

        _autoMoveSim_Right._v3Destination = new Vector3(512, 0, 0);
        _autoMoveSim_Right.StartMove();

        _autoMoveSim_Bottom._v3Destination = new Vector3(0, -450, 0);
        _autoMoveSim_Bottom.StartMove();

        _SimulationManager._goGrpCamUI.SetActive(false);

        _autoAlphaLogo.ShowIMG();

        CancelInvoke("TrailRenderer_On");
        TrailRenderer_Off();

        _bIsSetUI = false;
        _bIsSimUI = false;

        UI_Reset_DeviceManager();

        _CoDronSensorManager.Off_BottomSensorBox();
    }

    /// <summary>
    /// Connect and drone-list buttons show together, and the disconnect button shows exactly when
    /// they are hidden.
    /// </summary>
    public void ToggleConnectingBtn(bool p_Con)
    {
        _BtnConnect.SetActive(p_Con);
        _BtnDisconnect.SetActive(!p_Con);
        _BtnDroneList.SetActive(p_Con);
    }

    /// <summary>
    /// F1 works on every screen; the rest is skipped during simulation. The key handlers set _bIsW
    /// and the other states before Update_Coltrol_L and Update_Coltrol_R move the sticks, and
    /// Update_CheckKey runs after them, so it records this frame's state.
    /// </summary>
    void Update()
    {
        Update_Key_F1();

        if (_bIsSimulation == true)
        {
            return;
        }

        Update_BLE();

        Update_ControllerUI();

        Update_Delay_Minus();
        Update_Delay_Plus();

        Update_Change_Speed();

        Update_OffsetX_Minus();
        Update_OffsetX_Plus();
        Update_OffsetY_Minus();
        Update_OffsetY_Plus();
        Update_OffsetRoll_Minus();
        Update_OffsetRoll_Plus();
        Update_OffsetZ_Minus();
        Update_OffsetZ_Plus();

        Update_Key_Tab();

        // While either Ctrl key is held the stick key handlers are skipped, so Ctrl with WASD or
        // the arrows only resizes the power areas in Update_EditPowerKey; the on-screen buttons'
        // last state is kept meanwhile.
        if (Input.GetKey(KeyCode.LeftControl) == false && Input.GetKey(KeyCode.RightControl) == false)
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
        Update_Key_Space();
        Update_Key_Shift();
        Update_Key_WS();
        Update_Key_AD();
        Update_Key_UD();
        Update_Key_LR();
        Update_Key_F2();

        Update_OffsetUI_Drone();

        Update_REC_Time();
        Update_CheckKey();

        Update_EditPower();
        Update_EditPowerKey();

        Update_ShowBattery();
        Update_Show_FDMode();

        Update_DisconnectDroneUI();

        Update_Position();
    }

    /// <summary>
    /// Drives the BLE scan on the connect screen. While the connector reports Scanning, only a
    /// timer runs; after 6 s the scan is forced to stop. Once ScanStop is 1, the six result entries
    /// are shown and the bookmarked one is marked. While _bIsDiscovery is set, BleDiscovery is
    /// called every frame.
    /// </summary>
    void Update_BLE()
    {
        if (_bIsSetUI == true)
        {
            return;
        }

        // Past 6 s the method does nothing until DiscoveryBLE resets the timer.
        if (_fScanTimeOut > 6)
        {
            return;
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Scanning == 1)
        {
            _fScanTimeOut += Time.deltaTime;
            if (_fScanTimeOut > 6)
            {
                _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Scanning = 0;
                _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].ScanStop = 1;
            }
            else
            {
                return;
            }
        }

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].ScanStop == 1)
        {
            // Six result slots; a DeviceNumber of 255 marks an empty slot, which gets no button.
            for (int i = 0; i < 6; i++)
            {
                if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[i].DeviceNumber == 255)
                {
                    _goBLE_Button[i].SetActive(false);
                }
                else
                {
                    _goBLE_Button[i].SetActive(true);
                    _lblBLE_Name[i].text = _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[i].DeviceName.Replace("PETRONE", "CODRONE");
                    // The shown value is Rssi minus 65536, e.g. a raw 65476 shows as -60.
                    _lblBLE_Distance[i].text = (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[i].Rssi - 65536).ToString();

                    string l_strBookMark = PlayerPrefs.GetString("BookMark");
                    // Takes as many leading characters of the device name as the bookmark has,
                    // capped at the name's length. With bookmark "AB12", a device "AB12X" gives
                    // "AB12" and matches; a device "AB" gives "AB" and does not.
                    string l_strDeviceName = _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[i].DeviceName.Substring(0, Math.Min(l_strBookMark.Length, _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].Devices[i].DeviceName.Length));

                    if (l_strBookMark == l_strDeviceName && PlayerPrefs.HasKey("BookMark"))
                    {
                        _sprBookMark[i].enabled = true;
                        _goBtnMyDroneConnect.SetActive(true);
                        _lblMyDrone.text = _lblBLE_Name[i].text;
                        // The last matching entry wins, and ConnectMyDrone uses this index.
                        _nMyDroneListNumber = i;
                    }
                    else
                    {
                        _sprBookMark[i].enabled = false;
                    }
                }
            }
            _bIsDiscovery = false;
            _goBtnDiscovery.SetActive(true);
            _goDiscoveryRotor.SetActive(false);
        }

        if (_bIsDiscovery)
        {
            _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].BleDiscovery();
        }
    }

    /// <summary>
    /// Minus and keypad minus change the delay once per press, while the button sprite follows the
    /// held state.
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
    /// The unshifted equals key stands for plus, together with keypad plus.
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
    /// O is also the yaw-trim key in Update_OffsetRoll_Plus, which returns early when slot 0 is
    /// CODRONE2; so O only changes speed for that type and only trims yaw for the others.
    /// </summary>
    void Update_Change_Speed()
    {
        if (_eCurDroneType[0] != EDroneType.CODRONE2)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            Change_Speed();
        }

        if (Input.GetKey(KeyCode.O))
        {
            _sprOffsetBtn_Speed.enabled = true;
        }
        else
        {
            _sprOffsetBtn_Speed.enabled = false;
        }
    }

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
    /// Yaw trim keys are off when slot 0 is CODRONE2, which leaves O free for the speed change.
    /// </summary>
    void Update_OffsetRoll_Minus()
    {
        if (_eCurDroneType[0] == EDroneType.CODRONE2)
        {
            return;
        }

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

    void Update_OffsetRoll_Plus()
    {
        if (_eCurDroneType[0] == EDroneType.CODRONE2)
        {
            return;
        }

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

    void Update_OffsetZ_Plus()
    {
        if (Input.GetKeyDown(KeyCode.Semicolon))
        {
            OffsetZ_Plus();
        }

        if (Input.GetKey(KeyCode.Semicolon))
        {
            _sprOffsetBtn_ZP.enabled = true;
        }
        else
        {
            _sprOffsetBtn_ZP.enabled = false;
        }
    }

    /// <summary>
    /// Flip mode exists only for the MINI variant: Tab or the on-screen flip button turns it on,
    /// and the flip icon follows _bFlipMode. For other variants the method returns before touching
    /// _bFlipMode.
    /// </summary>
    void Update_Key_Tab()
    {
        if (_bCoDroneMINI == false)
        {
            return;
        }

        if (Input.GetKey(KeyCode.Tab))
        {
            _bFlipMode = true;
            _sprFlip_Tab.enabled = true;
        }
        else
        {
            if (_bFlipMode_Click == false)
            {
                _bFlipMode = false;
            }
            else
            {
                _bFlipMode = true;
            }

            _sprFlip_Tab.enabled = false;
        }

        _sprIconFlip.enabled = _bFlipMode;
    }

    /// <summary>
    /// The real W key or the on-screen W button sets _bIsW. Only the real key lights the sprite and
    /// ends the mini game; the button does neither.
    /// </summary>
    void Update_Key_W()
    {
        if (Input.GetKey(KeyCode.W))
        {
            _bIsW = true;
            _sprLeftBtn_W.enabled = true;

            _MiniGameManager.MiniGame_Off();
        }
        else
        {
            if (_bIsW_Click == false)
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

    void Update_Key_S()
    {
        if (Input.GetKey(KeyCode.S))
        {
            _bIsS = true;
            _sprLeftBtn_S.enabled = true;

            _MiniGameManager.MiniGame_Off();
        }
        else
        {
            if (_bIsS_Click == false)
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

    void Update_Key_A()
    {
        if (Input.GetKey(KeyCode.A))
        {
            _bIsA = true;
            _sprLeftBtn_A.enabled = true;

            _MiniGameManager.MiniGame_Off();
        }
        else
        {
            if (_bIsA_Click == false)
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

    void Update_Key_D()
    {
        if (Input.GetKey(KeyCode.D))
        {
            _bIsD = true;
            _sprLeftBtn_D.enabled = true;

            _MiniGameManager.MiniGame_Off();
        }
        else
        {
            if (_bIsD_Click == false)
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
    /// Like W, but while the arrow is held and flip mode is on, Flip_Front rewrites its request
    /// every frame.
    /// </summary>
    void Update_Key_Up()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            _bIsUp = true;
            _sprRightBtn_Up.enabled = true;

            _MiniGameManager.MiniGame_Off();

            Flip_Front();
        }
        else
        {
            if (_bIsUp_Click == false)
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

    void Update_Key_Down()
    {
        if (Input.GetKey(KeyCode.DownArrow))
        {
            _bIsDown = true;
            _sprRightBtn_Down.enabled = true;

            _MiniGameManager.MiniGame_Off();

            Flip_Back();
        }
        else
        {
            if (_bIsDown_Click == false)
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

    void Update_Key_Left()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            _bIsLeft = true;
            _sprRightBtn_Left.enabled = true;

            _MiniGameManager.MiniGame_Off();

            Flip_Left();
        }
        else
        {
            if (_bIsLeft_Click == false)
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

    void Update_Key_Right()
    {
        if (Input.GetKey(KeyCode.RightArrow))
        {
            _bIsRight = true;
            _sprRightBtn_Right.enabled = true;

            _MiniGameManager.MiniGame_Off();

            Flip_Right();
        }
        else
        {
            if (_bIsRight_Click == false)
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
    /// Turns the A/D and W/S states into the left virtual stick. With _nDelay 0 an axis jumps to
    /// ±limit or back to 0; otherwise it moves at (11 - _nDelay) × 100 units per second and the
    /// clamp below stops it at the limit. Example with limit 50 and 0.02 s frames: delay 10 moves 2
    /// units per frame and needs 25 frames, delay 1 moves 20 and needs three. Both keys or neither
    /// bring the axis back toward 0.
    /// </summary>
    void Update_Coltrol_L()
    {
        if (_bIsA == true && _bIsD == false)
        {
            if (_nDelay == 0)
            {
                _fControl_L_X = -_nLim_L_X;
            }
            else
            {
                _fControl_L_X -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsA == false && _bIsD == true)
        {
            if (_nDelay == 0)
            {
                _fControl_L_X = _nLim_L_X;
            }
            else
            {
                _fControl_L_X += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsA == _bIsD && _fControl_L_X != 0)
        {
            if (_nDelay == 0)
            {
                _fControl_L_X = 0;
            }
            else
            {
                // Shrinks the magnitude and restores the sign, so positive and negative
                // deflections return at the same rate; a step past zero ends at exactly 0.
                float l_fAbsControl = Mathf.Abs(_fControl_L_X);
                if (l_fAbsControl > 0)
                {
                    l_fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                }

                if (l_fAbsControl < 0)
                {
                    _fControl_L_X = 0;
                }
                else
                {
                    if (_fControl_L_X > 0)
                    {
                        _fControl_L_X = l_fAbsControl;
                    }
                    else
                    {
                        _fControl_L_X = -l_fAbsControl;
                    }
                }
            }
        }

        if (_bIsW == true && _bIsS == false)
        {
            if (_nDelay == 0)
            {
                _fControl_L_Y = _nLim_L_Y;
            }
            else
            {
                _fControl_L_Y += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsW == false && _bIsS == true)
        {
            if (_nDelay == 0)
            {
                _fControl_L_Y = -_nLim_L_Y;
            }
            else
            {
                _fControl_L_Y -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsW == _bIsS && _fControl_L_Y != 0)
        {
            if (_nDelay == 0)
            {
                _fControl_L_Y = 0;
            }
            else
            {
                float l_fAbsControl = Mathf.Abs(_fControl_L_Y);
                if (l_fAbsControl > 0)
                {
                    l_fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                }

                if (l_fAbsControl < 0)
                {
                    _fControl_L_Y = 0;
                }
                else
                {
                    if (_fControl_L_Y > 0)
                    {
                        _fControl_L_Y = l_fAbsControl;
                    }
                    else
                    {
                        _fControl_L_Y = -l_fAbsControl;
                    }
                }
            }
        }

        // Clamps to ±limit; this also pulls a held stick in when the power editor lowers the
        // limit.
        if (_fControl_L_X > _nLim_L_X)
        {
            _fControl_L_X = _nLim_L_X;
        }
        else if (_fControl_L_X < -_nLim_L_X)
        {
            _fControl_L_X = -_nLim_L_X;
        }

        if (_fControl_L_Y > _nLim_L_Y)
        {
            _fControl_L_Y = _nLim_L_Y;
        }
        else if (_fControl_L_Y < -_nLim_L_Y)
        {
            _fControl_L_Y = -_nLim_L_Y;
        }

        // The marker sits at the raw stick value, while the labels show twice that, the same
        // scaling Send_Control uses, so a limit of 50 reads 100.
        _trValuePoint_L.localPosition = new Vector3(_fControl_L_X, _fControl_L_Y, -30);

        _lblValueLX.text = Mathf.Round(_fControl_L_X * 2).ToString();
        _lblValueLY.text = Mathf.Round(_fControl_L_Y * 2).ToString();
    }

    /// <summary>
    /// Right stick from the arrow keys, with the same ramp, return and clamp rules as the left
    /// stick.
    /// </summary>
    void Update_Coltrol_R()
    {
        if (_bIsLeft == true && _bIsRight == false)
        {
            if (_nDelay == 0)
            {
                _fControl_R_X = -_nLim_R_X;
            }
            else
            {
                _fControl_R_X -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsLeft == false && _bIsRight == true)
        {
            if (_nDelay == 0)
            {
                _fControl_R_X = _nLim_R_X;
            }
            else
            {
                _fControl_R_X += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsLeft == _bIsRight && _fControl_R_X != 0)
        {
            if (_nDelay == 0)
            {
                _fControl_R_X = 0;
            }
            else
            {
                float l_fAbsControl = Mathf.Abs(_fControl_R_X);
                if (l_fAbsControl > 0)
                {
                    l_fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                }

                if (l_fAbsControl < 0)
                {
                    _fControl_R_X = 0;
                }
                else
                {
                    if (_fControl_R_X > 0)
                    {
                        _fControl_R_X = l_fAbsControl;
                    }
                    else
                    {
                        _fControl_R_X = -l_fAbsControl;
                    }
                }
            }
        }

        if (_bIsUp == true && _bIsDown == false)
        {
            if (_nDelay == 0)
            {
                _fControl_R_Y = _nLim_R_Y;
            }
            else
            {
                _fControl_R_Y += Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsUp == false && _bIsDown == true)
        {
            if (_nDelay == 0)
            {
                _fControl_R_Y = -_nLim_R_Y;
            }
            else
            {
                _fControl_R_Y -= Time.deltaTime * (11 - _nDelay) * 100;
            }
        }
        else if (_bIsUp == _bIsDown && _fControl_R_Y != 0)
        {
            if (_nDelay == 0)
            {
                _fControl_R_Y = 0;
            }
            else
            {
                float l_fAbsControl = Mathf.Abs(_fControl_R_Y);
                if (l_fAbsControl > 0)
                {
                    l_fAbsControl -= Time.deltaTime * (11 - _nDelay) * 100;
                }

                if (l_fAbsControl < 0)
                {
                    _fControl_R_Y = 0;
                }
                else
                {
                    if (_fControl_R_Y > 0)
                    {
                        _fControl_R_Y = l_fAbsControl;
                    }
                    else
                    {
                        _fControl_R_Y = -l_fAbsControl;
                    }
                }
            }
        }

        if (_fControl_R_X > _nLim_R_X)
        {
            _fControl_R_X = _nLim_R_X;
        }
        else if (_fControl_R_X < -_nLim_R_X)
        {
            _fControl_R_X = -_nLim_R_X;
        }

        if (_fControl_R_Y > _nLim_R_Y)
        {
            _fControl_R_Y = _nLim_R_Y;
        }
        else if (_fControl_R_Y < -_nLim_R_Y)
        {
            _fControl_R_Y = -_nLim_R_Y;
        }

        _trValuePoint_R.localPosition = new Vector3(_fControl_R_X, _fControl_R_Y, -30);

        _lblValueRX.text = Mathf.Round(_fControl_R_X * 2).ToString();
        _lblValueRY.text = Mathf.Round(_fControl_R_Y * 2).ToString();
    }

    /// <summary>
    /// Shift triggers ResetYaw once per press, which Send_Control turns into a take-off.
    /// </summary>
    void Update_Key_Shift()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            ResetYaw();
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
    /// Space lands; a second press while the landing resends are counting becomes a stop.
    /// </summary>
    void Update_Key_Space()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Landing();

            _MiniGameManager.MiniGame_Off();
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
    /// Holding W and S together sets _bIsDn_D1, the twin-control down input for drone 1, and since
    /// both keys are down the left stick's Y returns to centre. A and D together set _bIsUp_D1, and
    /// the arrow pairs do the same for drone 2.
    /// </summary>
    void Update_Key_WS()
    {
        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.S))
        {
            _bIsDn_D1 = true;
        }
        else
        {
            _bIsDn_D1 = false;
        }
    }

    void Update_Key_AD()
    {
        if (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D))
        {
            _bIsUp_D1 = true;
        }
        else
        {
            _bIsUp_D1 = false;
        }
    }

    void Update_Key_UD()
    {
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.DownArrow))
        {
            _bIsDn_D2 = true;
        }
        else
        {
            _bIsDn_D2 = false;
        }
    }

    void Update_Key_LR()
    {
        if (Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            _bIsUp_D2 = true;
        }
        else
        {
            _bIsUp_D2 = false;
        }
    }

    /// <summary>
    /// F1 switches between English and Chinese for the cached language components and for the three
    /// language components of each recorded program cell.
    /// </summary>
    void Update_Key_F1()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            if (_eCurLanguage == ELanguage.ENGLISH)
            {
                _eCurLanguage = ELanguage.CHINESE;
            }
            else if (_eCurLanguage == ELanguage.CHINESE)
            {
                _eCurLanguage = ELanguage.ENGLISH;
            }

            foreach (Each_Language eachLanguage in _arrEach_language)
            {
                if (_eCurLanguage == ELanguage.ENGLISH)
                {
                    eachLanguage.Language_EN();
                }
                else if (_eCurLanguage == ELanguage.CHINESE)
                {
                    eachLanguage.Language_CN();
                }
            }

            foreach (Each_Cell l_Each_Cell in _ProgramManager._lstCell)
            {
                if (_eCurLanguage == ELanguage.ENGLISH)
                {
                    l_Each_Cell._each_Language[0].Language_EN();
                    l_Each_Cell._each_Language[1].Language_EN();
                    l_Each_Cell._each_Language[2].Language_EN();
                }
                else if (_eCurLanguage == ELanguage.CHINESE)
                {
                    l_Each_Cell._each_Language[0].Language_CN();
                    l_Each_Cell._each_Language[1].Language_CN();
                    l_Each_Cell._each_Language[2].Language_CN();
                }
            }
        }
    }

    /// <summary>
    /// F2 works only on the connect screen: it slides the extra connection panel to y 390 or back
    /// to 0. Connect_Port closes it again.
    /// </summary>
    void Update_Key_F2()
    {
        if (_bIsSetUI == true)
        {
            return;
        }

        if (_bIsSimUI == true)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            _bConnect234_Show = !_bConnect234_Show;

            if (_bConnect234_Show == true)
            {
                _autoMove_Logo_Connect._v3Destination = new Vector3(0, 390, 0);
                _autoMove_Logo_Connect.StartMove();
            }
            else
            {
                _autoMove_Logo_Connect._v3Destination = new Vector3(0, 0, 0);
                _autoMove_Logo_Connect.StartMove();
            }
        }
    }

    /// <summary>
    /// Eases the preview drone back to rest: X and Y at 50 units per second, so a 25-unit kick
    /// lasts 0.5 s; roll at 90 degrees per second, so 45 degrees lasts 0.5 s; scale toward 1 at 1
    /// per second, snapped once within 0.01. It returns early once all four are at rest. _fOffsetZ
    /// starts at 0, so the preview grows from nothing to full size over about the first second.
    /// </summary>
    public void Update_OffsetUI_Drone()
    {
        if (_fOffsetX == 0 && _fOffsetY == 0 && _fOffsetRoll == 0 && _fOffsetZ == 1)
        {
            return;
        }

        float l_fAbsOffsetX = Mathf.Abs(_fOffsetX);
        if (l_fAbsOffsetX > 0)
        {
            l_fAbsOffsetX -= Time.deltaTime * 25 * 2;
        }

        // A decay step past zero sets the offset to exactly 0, so it never flips to the opposite
        // side.
        if (l_fAbsOffsetX < 0)
        {
            _fOffsetX = 0;
        }
        else
        {
            if (_fOffsetX > 0)
            {
                _fOffsetX = l_fAbsOffsetX;
            }
            else
            {
                _fOffsetX = -l_fAbsOffsetX;
            }
        }

        float l_fAbsOffsetY = Mathf.Abs(_fOffsetY);
        if (l_fAbsOffsetY > 0)
        {
            l_fAbsOffsetY -= Time.deltaTime * 25 * 2;
        }

        if (l_fAbsOffsetY < 0)
        {
            _fOffsetY = 0;
        }
        else
        {
            if (_fOffsetY > 0)
            {
                _fOffsetY = l_fAbsOffsetY;
            }
            else
            {
                _fOffsetY = -l_fAbsOffsetY;
            }
        }

        float l_fAbsOffsetRoll = Mathf.Abs(_fOffsetRoll);
        if (l_fAbsOffsetRoll > 0)
        {
            l_fAbsOffsetRoll -= Time.deltaTime * 45 * 2;
        }

        if (l_fAbsOffsetRoll < 0)
        {
            _fOffsetRoll = 0;
        }
        else
        {
            if (_fOffsetRoll > 0)
            {
                _fOffsetRoll = l_fAbsOffsetRoll;
            }
            else
            {
                _fOffsetRoll = -l_fAbsOffsetRoll;
            }
        }

        if (_fOffsetZ > 1f)
        {
            _fOffsetZ -= Time.deltaTime * 1;
        }
        else if (_fOffsetZ < 1f)
        {
            _fOffsetZ += Time.deltaTime * 1;
        }

        if (_fOffsetZ < 1.01f && _fOffsetZ > 0.99f)
        {
            _fOffsetZ = 1;
        }

        // Y is negated, so a positive _fOffsetY draws the preview below its rest position.
        _trOffsetDron.localPosition = new Vector3(_fOffsetX, -_fOffsetY, 0);
        _trOffsetDron.localEulerAngles = new Vector3(0, 0, _fOffsetRoll);
        _trOffsetDron.localScale = new Vector3(_fOffsetZ, _fOffsetZ, 1);
    }

    /// <summary>
    /// Counts seconds only while recording; Update_CheckKey, ResetYaw and Landing reset it right
    /// after each recorded cell, so it holds the time since the last recorded event.
    /// </summary>
    void Update_REC_Time()
    {
        if (_ProgramManager._bIsREC == true)
        {
            _ProgramManager._fREC_Time += Time.deltaTime;
        }
        else
        {
            _ProgramManager._fREC_Time = 0;
        }
    }

    /// <summary>
    /// While recording, compares each of the eight key states with last frame's copy and records a
    /// cell for the movement that key means in the current mode, true on press and false on
    /// release. The mapping matches Change_ControlMode_A to Change_ControlMode_D. The _Old copies
    /// only update while recording, so a state that differs from its copy when recording starts is
    /// recorded on the first frame.
    /// </summary>
    void Update_CheckKey()
    {
        if (_ProgramManager._bIsREC == false)
        {
            return;
        }

        #region W

        if (_bIsW_Old != _bIsW)
        {
            _bIsW_Old = _bIsW;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.FORWARD, _bIsW); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.UP, _bIsW); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.FORWARD, _bIsW); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.UP, _bIsW); break;
            }

            _ProgramManager._fREC_Time = 0;
            
            
        }
        #endregion

        #region S

        if (_bIsS_Old != _bIsS)
        {
            _bIsS_Old = _bIsS;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.BACKWARD, _bIsS); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.DOWN, _bIsS); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.BACKWARD, _bIsS); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.DOWN, _bIsS); break;
            }

            _ProgramManager._fREC_Time = 0;
        }

        #endregion

        #region A

        if (_bIsA_Old != _bIsA)
        {
            _bIsA_Old = _bIsA;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsA); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsA); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.LEFT, _bIsA); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.LEFT, _bIsA); break;
            }

            _ProgramManager._fREC_Time = 0;
        }

        #endregion

        #region D

        if (_bIsD_Old != _bIsD)
        {
            _bIsD_Old = _bIsD;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsD); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsD); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.RIGHT, _bIsD); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.RIGHT, _bIsD); break;
            }

            _ProgramManager._fREC_Time = 0;
        }
        #endregion

        #region Up

        if (_bIsUp_Old != _bIsUp)
        {
            _bIsUp_Old = _bIsUp;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.UP, _bIsUp); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.FORWARD, _bIsUp); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.UP, _bIsUp); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.FORWARD, _bIsUp); break;
            }

            _ProgramManager._fREC_Time = 0;
        }

        #endregion

        #region Down

        if (_bIsDown_Old != _bIsDown)
        {
            _bIsDown_Old = _bIsDown;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.DOWN, _bIsDown); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.BACKWARD, _bIsDown); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.DOWN, _bIsDown); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.BACKWARD, _bIsDown); break;
            }

            _ProgramManager._fREC_Time = 0;
        }

        #endregion

        #region Left

        if (_bIsLeft_Old != _bIsLeft)
        {
            _bIsLeft_Old = _bIsLeft;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.LEFT, _bIsLeft); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.LEFT, _bIsLeft); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsLeft); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.LEFT_TURN, _bIsLeft); break;
            }

            _ProgramManager._fREC_Time = 0;
        }

        #endregion

        #region Right

        if (_bIsRight_Old != _bIsRight)
        {
            _bIsRight_Old = _bIsRight;

            switch (_eControlMode)
            {
                case EMode.A: _ProgramManager.Set_CellData(EMove.RIGHT, _bIsRight); break;
                case EMode.B: _ProgramManager.Set_CellData(EMove.RIGHT, _bIsRight); break;
                case EMode.C: _ProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsRight); break;
                case EMode.D: _ProgramManager.Set_CellData(EMove.RIGHT_TURN, _bIsRight); break;
            }

            _ProgramManager._fREC_Time = 0;
        }

        #endregion
    }

    /// <summary>
    /// Sizes a power area from the mouse: the limit is the mouse's distance from the box, clamped
    /// to 10..50, and the area is twice that. X compares the box's local x with the mouse x
    /// directly; Y adds 600 to the box's local y before subtracting the mouse y. Example: box x 100
    /// and mouse x 130 give a limit of 30 and a width of 60.
    /// </summary>
    public void Update_EditPower()
    {
        if (_bIsEditPower_L == true)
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

            _nLim_L_Y = (int)Mathf.Abs((300 + 300) + _trKeyLeftBox.localPosition.y - Input.mousePosition.y);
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
        else if (_bIsEditPower_R == true)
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

            _nLim_R_Y = (int)Mathf.Abs((300 + 300) + _trKeyRightBox.localPosition.y - Input.mousePosition.y);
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
    /// With Ctrl held, D/A and W/S resize the left area and the arrows the right one, 5 per press
    /// within 10..50; from 50, eight presses down reach 10.
    /// </summary>
    public void Update_EditPowerKey()
    {
        if (Input.GetKey(KeyCode.LeftControl) == false && Input.GetKey(KeyCode.RightControl) == false)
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
    /// Acts only for slot 0 with an opened RobotConnector2 of type CODRONE2, and only while flip
    /// mode is on through Tab or the flip button; sets the flip request to 3, like the other
    /// request fields.
    /// </summary>
    public void Flip_Front()
    {
        if (_RobotConnector2[0]._opened == true && _eCurDroneType[0] == EDroneType.CODRONE2)
        {
            if (_bFlipMode == true || _bFlipMode_Click == true)
            {
                _RobotConnector2[0].Flip_Front = 3;
            }
        }
    }

    public void Flip_Back()
    {
        if (_RobotConnector2[0]._opened == true && _eCurDroneType[0] == EDroneType.CODRONE2)
        {
            if (_bFlipMode == true || _bFlipMode_Click == true)
            {
                _RobotConnector2[0].Flip_Back = 3;
            }
        }
    }

    public void Flip_Left()
    {
        if (_RobotConnector2[0]._opened == true && _eCurDroneType[0] == EDroneType.CODRONE2)
        {
            if (_bFlipMode == true || _bFlipMode_Click == true)
            {
                _RobotConnector2[0].Flip_Left = 3;
            }
        }
    }

    public void Flip_Right()
    {
        if (_RobotConnector2[0]._opened == true && _eCurDroneType[0] == EDroneType.CODRONE2)
        {
            if (_bFlipMode == true || _bFlipMode_Click == true)
            {
                _RobotConnector2[0].Flip_Right = 3;
            }
        }
    }

    /// <summary>
    /// Builds and sends one control frame for every targeted drone. Event 161 starts a landing, or
    /// a stop if a landing is still counting; 177 starts a take-off, and each of these is resent
    /// for a fixed number of later calls; 224 and 225 set the legacy mode. The two sticks are then
    /// mapped to four axes for the current mode, doubled, and written by drone type, with twin
    /// control, group control and the bottom-sensor altitude hold each taking their own path.
    /// </summary>
    public void Send_Control(byte p_Event)
    {
        // Outside the control layout nothing is sent and the repeat counters do not advance.
        if (_bIsSetUI == false)
        {
            return;
        }

        // A second landing request while the landing resends are still counting becomes a stop:
        // Stop goes to every targeted slot, the landing and take-off repeats are cleared and the
        // stop repeat takes over. A slot is targeted when group control is off, or when it is
        // marked in use during group control.
        if (_bIsLanding == true && p_Event == 161)
        {
            _bIsStop = true;
            _nCurLandingCount = 0;
            _bIsLanding = false;
            _nCurResetYawCount = 0;
            _bIsResetYaw = false;

            for (int i = 0; i < 10; i++)
            {
                if (_GroupControlManager._bIsGroupControl == false || _GroupControlManager._bIsUseDrone[i] == true)
                {
                    _RobotConnector[i].Stop();
                    _RobotConnector2[i].stopPressed = 3;
                    _fUpDn = 0;
                    _fFwBw = 0;
                    _fLR = 0;
                    _fTurn = 0;
                }
            }
        }

        // First landing request: lands every targeted slot and cancels a take-off repeat. After
        // the stop branch above _bIsStop is true, so this branch is skipped in the same call.
        if (p_Event == 161 && _bIsStop == false)
        {
            _bIsLanding = true;
            _nCurResetYawCount = 0;
            _bIsResetYaw = false;

            for (int i = 0; i < 10; i++)
            {
                if (_GroupControlManager._bIsGroupControl == false || _GroupControlManager._bIsUseDrone[i] == true)
                {
                    _RobotConnector[i].Landing();
                    _RobotConnector2[i].landingPressed = 3;
                    _fUpDn = 0;
                    _fFwBw = 0;
                    _fLR = 0;
                    _fTurn = 0;
                }
            }
        }

        // Forces the outgoing event to 161 until the counter passes _nLandingCount. With 10, the
        // event goes out on 11 consecutive calls, the first one included, about 0.22 s at the
        // default 0.02 s interval.
        if (_bIsLanding == true)
        {
            p_Event = 161;

            if (_nCurLandingCount <= _nLandingCount)
            {
                _nCurLandingCount += 1;
            }

            if (_nCurLandingCount > _nLandingCount)
            {
                _nCurLandingCount = 0;
                _bIsLanding = false;
            }
        }

        // Stop repeat: the event is also forced to 161, on 11 calls with the count of 10.
        if (_bIsStop == true)
        {
            p_Event = 161;

            if (_nCurStopCount <= _nStopCount)
            {
                _nCurStopCount += 1;
            }

            if (_nCurStopCount > _nStopCount)
            {
                _nCurStopCount = 0;
                _bIsStop = false;
            }
        }

        // 177 calls TakeOff on each targeted slot when it arrives; the repeat below then resends
        // 177 on 21 calls in all, unless a landing clears it first.
        if (p_Event == 177)
        {
            _bIsResetYaw = true;

            for (int i = 0; i < 10; i++)
            {
                if (_GroupControlManager._bIsGroupControl == false || _GroupControlManager._bIsUseDrone[i] == true)
                {
                    _RobotConnector[i].TakeOff();
                    _RobotConnector2[i].takeoffPressed = 3;
                    _fUpDn = 0;
                    _fFwBw = 0;
                    _fLR = 0;
                    _fTurn = 0;
                }
            }
        }

        if (_bIsResetYaw == true)
        {
            p_Event = 177;

            if (_nCurResetYawCount <= _nResetYawCount)
            {
                _nCurResetYawCount += 1;
            }

            if (_nCurResetYawCount > _nResetYawCount)
            {
                _nCurResetYawCount = 0;
                _bIsResetYaw = false;
            }
        }

        // 224 and 225 are applied to all ten legacy connectors, linked or not, with the mode
        // chosen by Set_Absolute or Set_RC.
        if (p_Event == 224 || p_Event == 225)
        {
            for (int i = 0; i < 10; i++)
            {
                if (_nCurChangeCoD_Mode == 1)
                {
                    _RobotConnector[i].SetPetroneMode(16); //CODRONE_CONTROL_MODE_ABSOLUTE
                }
                else if (_nCurChangeCoD_Mode == 2)
                {
                    _RobotConnector[i].SetPetroneMode(32); //CODRONE_CONTROL_MODE_RC
                }
            }
        }

        // Maps the two sticks to the four axes with the same layout that Change_ControlMode_A to
        // Change_ControlMode_D label.
        switch (_eControlMode)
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

        // Twin-control inputs for drone 1 (D1) and drone 2 (D2): a key pair and an on-screen
        // button each add ±50 to the throttle, and the sum is clamped to ±100; turning comes only
        // from the buttons. Example: A and D held together give 50, written as 100 after doubling.
        int l_nUpDn_D1 = 0;
        int l_nUpDnKey_D1 = 0;
        int l_nUpDnClick_D1 = 0;
        int l_nTurn_D1 = 0;
        int l_nUpDn_D2 = 0;
        int l_nUpDnKey_D2 = 0;
        int l_nUpDnClick_D2 = 0;
        int l_nTurn_D2 = 0;

        if (_bIsUp_D1 == true)
        {
            l_nUpDnKey_D1 = 50;
        }
        else if (_bIsDn_D1 == true)
        {
            l_nUpDnKey_D1 = -50;
        }
        else
        {
            l_nUpDnKey_D1 = 0;
        }

        if (_bIsUp_D1_Click == true)
        {
            l_nUpDnClick_D1 = 50;
        }
        else if (_bIsDn_D1_Click == true)
        {
            l_nUpDnClick_D1 = -50;
        }
        else
        {
            l_nUpDnClick_D1 = 0;
        }

        if (_bIsLT_D1_Click == true)
        {
            l_nTurn_D1 = -50;
        }
        else if (_bIsRT_D1_Click == true)
        {
            l_nTurn_D1 = 50;
        }
        else
        {
            l_nTurn_D1 = 0;
        }

        l_nUpDn_D1 = l_nUpDnKey_D1 + l_nUpDnClick_D1;
        if (l_nUpDn_D1 > 100)
        {
            l_nUpDn_D1 = 100;
        }
        else if (l_nUpDn_D1 < -100)
        {
            l_nUpDn_D1 = -100;
        }

        if (_bIsUp_D2 == true)
        {
            l_nUpDnKey_D2 = 50;
        }
        else if (_bIsDn_D2 == true)
        {
            l_nUpDnKey_D2 = -50;
        }
        else
        {
            l_nUpDnKey_D2 = 0;
        }

        if (_bIsUp_D2_Click == true)
        {
            l_nUpDnClick_D2 = 50;
        }
        else if (_bIsDn_D2_Click == true)
        {
            l_nUpDnClick_D2 = -50;
        }
        else
        {
            l_nUpDnClick_D2 = 0;
        }

        if (_bIsLT_D2_Click == true)
        {
            l_nTurn_D2 = -50;
        }
        else if (_bIsRT_D2_Click == true)
        {
            l_nTurn_D2 = 50;
        }
        else
        {
            l_nTurn_D2 = 0;
        }

        l_nUpDn_D2 = l_nUpDnKey_D2 + l_nUpDnClick_D2;
        if (l_nUpDn_D2 > 100)
        {
            l_nUpDn_D2 = 100;
        }
        else if (l_nUpDn_D2 < -100)
        {
            l_nUpDn_D2 = -100;
        }

        // Goes through the slots in order and stops at the first return it reaches. Single control
        // writes only slot 0, twin control writes slots 0 and 1 once and returns, and group
        // control writes every linked slot marked in use. A slot counts as linked when ConnectOk
        // is 1 for the legacy types or _opened is true for CODRONE2, and the type matches too.
        for (int i = 0; i < 10; i++)
        {
            if (_RobotConnector[i].ConnectOk == 1 && _eCurDroneType[i] == EDroneType.DRONE_FIGHTER)
            {
                if (_GroupControlManager._bIsTwinControl == true)
                {
                    // Twin control: each drone takes one stick's X and Y directly whatever the
                    // mode, plus its own turn and throttle from the D1 or D2 inputs. Doubling
                    // makes a deflection of 50 go out as 100.
                    _RobotConnector[0].SerialWrite((int)Mathf.Round(_fControl_L_X * 2), (int)Mathf.Round(_fControl_L_Y * 2), l_nTurn_D1 * 2, l_nUpDn_D1 * 2, p_Event);
                    _RobotConnector[1].SerialWrite((int)Mathf.Round(_fControl_R_X * 2), (int)Mathf.Round(_fControl_R_Y * 2), l_nTurn_D2 * 2, l_nUpDn_D2 * 2, p_Event);
                    return;
                }

                if (_GroupControlManager._bIsGroupControl == true)
                {
                    if (_GroupControlManager._bIsUseDrone[i] == true)
                    {
                        // The fighter's SerialWrite carries the event code along with the four
                        // doubled axes.
                        _RobotConnector[i].SerialWrite((int)Mathf.Round(_fLR * 2), (int)Mathf.Round(_fFwBw * 2), (int)Mathf.Round(_fTurn * 2), (int)Mathf.Round(_fUpDn * 2), p_Event);
                    }
                }
                else if (i == 0)
                {
                    _RobotConnector[0].SerialWrite((int)Mathf.Round(_fLR * 2), (int)Mathf.Round(_fFwBw * 2), (int)Mathf.Round(_fTurn * 2), (int)Mathf.Round(_fUpDn * 2), p_Event);
                    return;
                }
            }
            else if (_RobotConnector[i].ConnectOk == 1 && _eCurDroneType[i] == EDroneType.CODRONE)
            {
                if (_GroupControlManager._bIsTwinControl == true)
                {
                    _RobotConnector[0].SerialWriteBle((int)Mathf.Round(_fControl_L_X * 2), (int)Mathf.Round(_fControl_L_Y * 2), l_nTurn_D1 * 2, l_nUpDn_D1 * 2);
                    _RobotConnector[1].SerialWriteBle((int)Mathf.Round(_fControl_R_X * 2), (int)Mathf.Round(_fControl_R_Y * 2), l_nTurn_D2 * 2, l_nUpDn_D2 * 2);
                    return;
                }

                if (_GroupControlManager._bIsGroupControl == true)
                {
                    if (_GroupControlManager._bIsUseDrone[i] == true)
                    {
                        _RobotConnector[i].SerialWriteBle((int)Mathf.Round(_fLR * 2), (int)Mathf.Round(_fFwBw * 2), (int)Mathf.Round(_fTurn * 2), (int)Mathf.Round(_fUpDn * 2));
                    }
                }
                else if (i == 0)
                {
                    // Bottom-sensor altitude hold for slot 0 outside group control: (target × 10 -
                    // RangeBottom) × 0.5, clamped to ±50, is added to the doubled throttle stick,
                    // and the total is clamped to ±100. Example: target 50 with RangeBottom 400
                    // adds 50; RangeBottom 480 adds 10.
                    if (_CoDronSensorManager._bIsBottomSensorControll == true && _GroupControlManager._bIsGroupControl == false)
                    {
                        _nAdd_UpDn = (int)((_CoDronSensorManager._nTargetAlt * 10 - _RobotConnector[0].RangeBottom) * 0.5f);
                        if (_nAdd_UpDn > 50)
                        {
                            _nAdd_UpDn = 50;
                        }
                        else if (_nAdd_UpDn < -50)
                        {
                            _nAdd_UpDn = -50;
                        }

                        _nAuto_UpDn = (int)Mathf.Round(_fUpDn * 2) + _nAdd_UpDn;
                        if (_nAuto_UpDn > 100)
                        {
                            _nAuto_UpDn = 100;
                        }
                        else if (_nAuto_UpDn < -100)
                        {
                            _nAuto_UpDn = -100;
                        }

                        _RobotConnector[0].SerialWriteBle((int)Mathf.Round(_fLR * 2), (int)Mathf.Round(_fFwBw * 2), (int)Mathf.Round(_fTurn * 2), _nAuto_UpDn);
                        return;
                    }

                    _RobotConnector[0].SerialWriteBle((int)Mathf.Round(_fLR * 2), (int)Mathf.Round(_fFwBw * 2), (int)Mathf.Round(_fTurn * 2), (int)Mathf.Round(_fUpDn * 2));
                    return;
                }
            }
            else if (_RobotConnector2[i]._opened == true && _eCurDroneType[i] == EDroneType.CODRONE2)
            {
                if (_GroupControlManager._bIsTwinControl == true)
                {
                    // This path only stores values in quad8; nothing here sends them. Yaw is
                    // negated compared with the turn values the legacy writes get.
                    _RobotConnector2[0].quad8.pitch = (sbyte)Mathf.Round(_fControl_L_Y * 2);
                    _RobotConnector2[0].quad8.roll = (sbyte)Mathf.Round(_fControl_L_X * 2);
                    _RobotConnector2[0].quad8.yaw = (sbyte)(-l_nTurn_D1 * 2);
                    _RobotConnector2[1].quad8.pitch = (sbyte)Mathf.Round(_fControl_R_Y * 2);
                    _RobotConnector2[1].quad8.roll = (sbyte)Mathf.Round(_fControl_R_X * 2);
                    _RobotConnector2[1].quad8.yaw = (sbyte)(-l_nTurn_D2 * 2);

                    // _nTwinSync 0 gives independent throttles; 1 makes drone 1 follow drone 0's
                    // height, and 2 the reverse.
                    if (_GroupControlManager._nTwinSync == 0)
                    {
                        _RobotConnector2[0].quad8.throttle = (sbyte)(l_nUpDn_D1 * 2);
                        _RobotConnector2[1].quad8.throttle = (sbyte)(l_nUpDn_D2 * 2);
                        return;
                    }

                    if (_GroupControlManager._nTwinSync == 1)
                    {
                        _RobotConnector2[0].quad8.throttle = (sbyte)(l_nUpDn_D1 * 2);
                        // Follower throttle = drone 1's throttle input + (leader height - follower
                        // height) × 100, clamped to ±50. Example: heights 0.50 and 0.30 with no
                        // throttle input give 20.
                        _nAuto_UpDn_Twin = l_nUpDn_D1 * 2 + (int)((_RobotConnector2[0].altitude.rangeHeight - _RobotConnector2[1].altitude.rangeHeight) * 1000f * 0.1f);
                        if (_nAuto_UpDn_Twin > 50)
                        {
                            _nAuto_UpDn_Twin = 50;
                        }
                        else if (_nAuto_UpDn_Twin < -50)
                        {
                            _nAuto_UpDn_Twin = -50;
                        }
                        _RobotConnector2[1].quad8.throttle = (sbyte)_nAuto_UpDn_Twin;
                        return;
                    }

                    if (_GroupControlManager._nTwinSync == 2)
                    {
                        _RobotConnector2[1].quad8.throttle = (sbyte)(l_nUpDn_D2 * 2);
                        _nAuto_UpDn_Twin = l_nUpDn_D2 * 2 + (int)((_RobotConnector2[1].altitude.rangeHeight - _RobotConnector2[0].altitude.rangeHeight) * 1000f * 0.1f);
                        if (_nAuto_UpDn_Twin > 50)
                        {
                            _nAuto_UpDn_Twin = 50;
                        }
                        else if (_nAuto_UpDn_Twin < -50)
                        {
                            _nAuto_UpDn_Twin = -50;
                        }
                        _RobotConnector2[0].quad8.throttle = (sbyte)_nAuto_UpDn_Twin;
                    }
                    // Twin control always returns after the first CODRONE2 slot it reaches, so the
                    // loop writes nothing more.
                    return;
                }

                if (_GroupControlManager._bIsGroupControl == true)
                {
                    if (_GroupControlManager._bIsUseDrone[i] == true)
                    {
                        _RobotConnector2[i].quad8.throttle = (sbyte)Mathf.Round(_fUpDn * 2);
                        _RobotConnector2[i].quad8.pitch = (sbyte)Mathf.Round(_fFwBw * 2);
                        _RobotConnector2[i].quad8.roll = (sbyte)Mathf.Round(_fLR * 2);
                        _RobotConnector2[i].quad8.yaw = (sbyte)Mathf.Round(-_fTurn * 2);
                    }
                }
                else if (i == 0)
                {
                    if (_CoDronSensorManager._bIsBottomSensorControll == true && _GroupControlManager._bIsGroupControl == false)
                    {
                        // The height is multiplied by 1000 here: (target × 10 - height × 1000) ×
                        // 0.1, clamped to ±50, is added to the throttle stick, and the total is
                        // clamped to ±30, tighter than the legacy path's ±100. Example: target 50
                        // with height 0.40 adds 10.
                        _nAdd_UpDn = (int)((_CoDronSensorManager._nTargetAlt * 10 - _RobotConnector2[0].altitude.rangeHeight * 1000f) * 0.1f);
                        if (_nAdd_UpDn > 50)
                        {
                            _nAdd_UpDn = 50;
                        }
                        else if (_nAdd_UpDn < -50)
                        {
                            _nAdd_UpDn = -50;
                        }

                        _nAuto_UpDn = (int)Mathf.Round(_fUpDn * 2) + _nAdd_UpDn;
                        if (_nAuto_UpDn > 30)
                        {
                            _nAuto_UpDn = 30;
                        }
                        else if (_nAuto_UpDn < -30)
                        {
                            _nAuto_UpDn = -30;
                        }

                        _RobotConnector2[0].quad8.throttle = (sbyte)_nAuto_UpDn;
                        _RobotConnector2[0].quad8.pitch = (sbyte)Mathf.Round(_fFwBw * 2);
                        _RobotConnector2[0].quad8.roll = (sbyte)Mathf.Round(_fLR * 2);
                        _RobotConnector2[0].quad8.yaw = (sbyte)Mathf.Round(-_fTurn * 2);
                        return;
                    }

                    _RobotConnector2[0].quad8.throttle = (sbyte)Mathf.Round(_fUpDn * 2);
                    _RobotConnector2[0].quad8.pitch = (sbyte)Mathf.Round(_fFwBw * 2);
                    _RobotConnector2[0].quad8.roll = (sbyte)Mathf.Round(_fLR * 2);
                    _RobotConnector2[0].quad8.yaw = (sbyte)Mathf.Round(-_fTurn * 2);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Disconnects all ten slots by their recorded type, including slots that were never linked;
    /// CODRONE gets a BLE disconnect followed by the serial one.
    /// </summary>
    void OnApplicationQuit()
    {
        for (int i = 0; i < 10; i++)
        {
            if (_eCurDroneType[i] == EDroneType.DRONE_FIGHTER)
            {
                _RobotConnector[i].Disconnect();
            }
            else if (_eCurDroneType[i] == EDroneType.CODRONE)
            {
                _RobotConnector[i].BleDisconnect();
                _RobotConnector[i].Disconnect();
            }
            else if (_eCurDroneType[i] == EDroneType.CODRONE2)
            {
                _RobotConnector2[i].Disconnect();
            }
        }
    }

    /// <summary>
    /// Only refreshes the disconnect label, and only when the port list has a selected value.
    /// </summary>
    void OnConnected(object sender, EventArgs e)
    {
        if (_UIPortList.value == null)
        {
            return;
        }

        ShowDisconnectPortNum(_GroupControlManager._nCurConnectDrone - 1);
    }

    void OnConnectionFailed(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Rescans the ports 0.2 s after any connector reports a disconnect, so the port list reflects
    /// the change.
    /// </summary>
    void OnDisconnected(object sender, EventArgs e)
    {
        Invoke("Search_Ports", 0.2f);
    }

    /// <summary>
    /// Rebuilds the port list from the selected slot's legacy connector, even when a
    /// RobotConnector2 raised the event, and selects the first port. With no ports it holds one
    /// empty entry, so Connect_Port starts a new search instead of connecting. The connect lock
    /// clears 0.1 s later.
    /// </summary>
    void OnSearchCompleted(object sender, EventArgs e)
    {
        _UIPortList.items.Clear();

        if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].portNames.Count > 0)
        {
            for (int i = 0; i < _RobotConnector[_GroupControlManager._nCurConnectDrone - 1].portNames.Count; i++)
            {
                _UIPortList.items.Add(_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].portNames[i]);
            }

            _UIPortList.value = _UIPortList.items[0];
        }
        else if (_RobotConnector[_GroupControlManager._nCurConnectDrone - 1].portNames.Count == 0)
        {
            _UIPortList.items.Add("");
            _UIPortList.value = "";
        }

        Invoke("Clear_ProhibitionTime", 0.1f);
    }

    public bool _bIsModeLink = true;
    public ELanguage _eCurLanguage = ELanguage.ENGLISH;
    public Each_Language[] _arrEach_language;
    public UISprite _sprLogo_Tortetix;
    public UISprite _sprLogo_Galbetro;
    /// <summary>
    /// Ten slots per connector family; a slot uses one family at a time according to its
    /// _eCurDroneType entry.
    /// </summary>
    public RobotConnector[] _RobotConnector = new RobotConnector[10];
    public RobotConnector2[] _RobotConnector2 = new RobotConnector2[10];
    /// <summary>
    /// Controller boards whose activity counters Update_ControllerUI shows; only board 1's counters
    /// take part in the mismatch check.
    /// </summary>
    public RobotConnectorBoard _RobotConnectorBoard_1;
    public RobotConnectorBoard _RobotConnectorBoard_2;
    public RobotConnectorBoard _RobotConnectorBoard_3;
    public RobotConnectorBoard _RobotConnectorBoard_4;
    public UISprite _sprController1;
    public UISprite _sprController2;
    public UISprite _sprController3;
    public UISprite _sprMismatch;
    public UISprite _sprController2_2;
    public UISprite _sprController2_3;
    public UISprite _sprController2_4;
    /// <summary>
    /// Set when Connect_Port issues a connection and cleared by Disconnect_Port.
    /// </summary>
    public bool[] _bIsConnecting = new bool[10];
    public TrimManager[] _TrimManager = new TrimManager[10];
    /// <summary>
    /// Seconds between ContinuousSend ticks; 0.02 s is 50 ticks per second. Change_Drone sets 0.04
    /// or 0.02 for the two CODRONE entries.
    /// </summary>
    public float _fSandInterval = 0.02f;

    public UILabel _lblSelectedBLE_Name;
    public UIPopupList _UIPortList;
    public GameObject _BtnConnect;
    public GameObject _BtnDisconnect;
    public UILabel _lblDisconnect;
    public UISprite _sprDisconnect;
    public AutoFlicker _iconConnectFail;
    public UIPopupList _UIDroneList;
    public GameObject _BtnDroneList;
    public GameObject _BtnDeviceManager;
    public GameObject _BtnSimQuit;
    public GameObject _BtnSim;
    public GameObject _BtnSimReset;
    public GameObject _BtnSimView;
    public GameObject _BtnSimMode;
    public GameObject _BtnSimRC_Abs;
    public GameObject _goSimGameUI;

    /// <summary>
    /// True from a port search until 0.1 s after OnSearchCompleted; Connect_Port does nothing while
    /// it is set.
    /// </summary>
    private bool _bProhibitionTime = false;

    public GameObject[] _goBLE_Button = new GameObject[6];
    public UILabel[] _lblBLE_Name = new UILabel[6];
    public UILabel[] _lblBLE_Distance = new UILabel[6];
    /// <summary>
    /// Layout flags: both false is the connect screen, _bIsSetUI is real-drone control and
    /// _bIsSimUI is the simulation.
    /// </summary>
    public bool _bIsSetUI = false;
    public bool _bIsSimUI = false;
    /// <summary>
    /// Per-slot drone type kept by this class, set together with the connector's own field in
    /// Change_Drone; most branches in this file read it.
    /// </summary>
    public EDroneType[] _eCurDroneType = new EDroneType[10];
    public Transform _trGear;
    public GameObject _goBLESelectSet;
    private bool _bIsDiscovery = false;
    public GameObject _goBtnDiscovery;
    public GameObject _goDiscoveryRotor;
    public GameObject _goConnectingRotor;

    public AutoRotate[] _scrPropeller = new AutoRotate[4];

    public GameObject _goBtnMyDroneConnect;
    public UILabel _lblMyDrone;
    /// <summary>
    /// Scan-list index of the bookmarked device, set by Update_BLE and used by ConnectMyDrone.
    /// </summary>
    private int _nMyDroneListNumber = 0;
    public UISprite _sprDisconnectRedBox;
    /// <summary>
    /// LinkStateDisconnect value from the previous frame, so Update_DisconnectDroneUI only reacts
    /// to changes.
    /// </summary>
    public int _nLinkStateDisconnectCheck = 0;

    /// <summary>
    /// Seconds spent scanning; past 6 the scan is stopped and Update_BLE stays idle until
    /// DiscoveryBLE resets it.
    /// </summary>
    public float _fScanTimeOut = 0;

    public UISprite[] _sprBookMark = new UISprite[6];
    public ProgramManager _ProgramManager;
    public GameManager _GameManager;
    public GameObject _goGameUIBox;
    public GameObject _goCoDroneUIBox;
    public GroupControlManager _GroupControlManager;
    public CoDronSensorManager _CoDronSensorManager;
    public LockManager _LockManager;
    public SimulationManager _SimulationManager;
    public SimulationProgramManager _SimulationProgramManager;

    /// <summary>
    /// Set by Start_Sim and cleared by Quit_Sim; while true, Update only handles F1 and ResetYaw
    /// and Landing feed the simulation recorder.
    /// </summary>
    public bool _bIsSimulation = false;
    public GameObject _goSimulationGroup;
    public GameObject _grpConnectingBoard;

    public MiniGameManager _MiniGameManager;

    public EMode _eControlMode = EMode.A;
    public UILabel _lblControlModeText;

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

    public UITexture _texBG_Red;
    public UITexture _texBG_Blue;
    public AutoFade _autoFadeBG;

    /// <summary>
    /// Stick half-range per axis, 10..50 in the power editor; Select_Drone sets 30 or 50. Sent
    /// values are doubled, so 50 means ±100.
    /// </summary>
    public int _nLim_L_X = 50;
    public int _nLim_L_Y = 50;
    public int _nLim_R_X = 50;
    public int _nLim_R_Y = 50;

    /// <summary>
    /// Stick ramp setting 0..10; 0 jumps at once and higher values ramp more slowly.
    /// </summary>
    public int _nDelay = 0;
    public UILabel _lblDelay;
    public UISprite _sprDelayBtn_M;
    public UISprite _sprDelayBtn_P;

    /// <summary>
    /// Preview drone kick values: X and Y in units, roll in degrees and Z as a scale that rests at
    /// 1.
    /// </summary>
    public float _fOffsetX;
    public float _fOffsetY;
    public float _fOffsetRoll;
    public float _fOffsetZ;
    public UISprite _sprOffsetBtn_XM;
    public UISprite _sprOffsetBtn_XP;
    public UISprite _sprOffsetBtn_YM;
    public UISprite _sprOffsetBtn_YP;
    public UISprite _sprOffsetBtn_RollM;
    public UISprite _sprOffsetBtn_RollP;
    public UISprite _sprOffsetBtn_ZM;
    public UISprite _sprOffsetBtn_ZP;
    public GameObject _goOffsetDrone;
    public Transform _trOffsetDron;

    public UISprite _sprTrimBox;
    public GameObject _goBtnTrim_TurnL;
    public GameObject _goBtnTrim_TurnR;
    public GameObject _goBtnTrim_Up;
    public GameObject _goBtnTrim_Dn;
    public Transform _trTrimUI;

    public UISprite _sprLeftBtn_W;
    public UISprite _sprLeftBtn_S;
    public UISprite _sprLeftBtn_A;
    public UISprite _sprLeftBtn_D;

    public Transform _trValuePoint_L;
    /// <summary>
    /// Left stick position in units, kept within ±_nLim_L_X and ±_nLim_L_Y.
    /// </summary>
    public float _fControl_L_X;
    public float _fControl_L_Y;

    public GameObject _goTabBtn;
    public UISprite _sprFlip_Tab;

    public UISprite _sprRightBtn_Up;
    public UISprite _sprRightBtn_Down;
    public UISprite _sprRightBtn_Left;
    public UISprite _sprRightBtn_Right;

    public Transform _trValuePoint_R;
    public float _fControl_R_X;
    public float _fControl_R_Y;

    public UISprite _sprIconFlip;

    public int _nSelectAxis = 0;

    public UISprite _UISprPowerArea_L;
    public UISprite _UISprPowerArea_R;
    public UILabel _UILbl_Reduce;
    public UILabel _UILbl_Expand;
    public UILabel _UIlbl_Axis;

    public Transform _trKeyLeftBox;
    public Transform _trKeyRightBox;
    public bool _bIsEditPower_L = false;
    public bool _bIsEditPower_R = false;
    public int _nAreaL_MousePosX;
    public int _nAreaL_MousePosY;
    public int _nAreaR_MousePosX;
    public int _nAreaR_MousePosY;

    public TrailRenderer _trL;
    public TrailRenderer _trR;

    /// <summary>
    /// Axis values after the mode mapping in Send_Control.
    /// </summary>
    public float _fUpDn = 0;
    public float _fFwBw = 0;
    public float _fLR = 0;
    public float _fTurn = 0;

    /// <summary>
    /// Key-or-button state for each stick key; the _Click fields hold the button part.
    /// </summary>
    public bool _bIsW = false;
    public bool _bIsS = false;
    public bool _bIsA = false;
    public bool _bIsD = false;
    public bool _bIsW_Click = false;
    public bool _bIsS_Click = false;
    public bool _bIsA_Click = false;
    public bool _bIsD_Click = false;

    /// <summary>
    /// Last state recorded by Update_CheckKey, used to find presses and releases.
    /// </summary>
    public bool _bIsW_Old = false;
    public bool _bIsS_Old = false;
    public bool _bIsA_Old = false;
    public bool _bIsD_Old = false;

    public bool _bIsUp = false;
    public bool _bIsDown = false;
    public bool _bIsLeft = false;
    public bool _bIsRight = false;
    public bool _bIsUp_Click = false;
    public bool _bIsDown_Click = false;
    public bool _bIsLeft_Click = false;
    public bool _bIsRight_Click = false;

    public bool _bIsUp_Old = false;
    public bool _bIsDown_Old = false;
    public bool _bIsLeft_Old = false;
    public bool _bIsRight_Old = false;

    /// <summary>
    /// Flip button held, and the flip mode that Update_Key_Tab derives from Tab or that button.
    /// </summary>
    public bool _bFlipMode_Click = false;
    public bool _bFlipMode = false;

    public UILabel _lblValueLX;
    public UILabel _lblValueLY;
    public UILabel _lblValueRX;
    public UILabel _lblValueRY;

    /// <summary>
    /// Twin-control inputs: the non-Click fields come from key pairs, the Click fields from
    /// on-screen buttons.
    /// </summary>
    public bool _bIsUp_D1 = false;
    public bool _bIsDn_D1 = false;
    public bool _bIsUp_D2 = false;
    public bool _bIsDn_D2 = false;
    public bool _bIsUp_D1_Click = false;
    public bool _bIsDn_D1_Click = false;
    public bool _bIsLT_D1_Click = false;
    public bool _bIsRT_D1_Click = false;
    public bool _bIsUp_D2_Click = false;
    public bool _bIsDn_D2_Click = false;
    public bool _bIsLT_D2_Click = false;
    public bool _bIsRT_D2_Click = false;

    public UISprite _sprSpaceBtn;
    /// <summary>
    /// Repeat counts: landing and stop resend 161 on 11 calls, take-off resends 177 on 21.
    /// </summary>
    private int _nLandingCount = 10;
    private int _nCurLandingCount = 0;
    public bool _bIsLanding = false;
    private int _nStopCount = 10;
    private int _nCurStopCount = 0;
    public bool _bIsStop = false;

    public UISprite _sprShiftBtn;
    private int _nResetYawCount = 20;
    private int _nCurResetYawCount = 0;
    public bool _bIsResetYaw = false;

    public UISprite _sprMpde_Flight;
    public UISprite _sprMpde_Drive;

    /// <summary>
    /// 1 makes Send_Control apply mode value 16 and 2 applies 32.
    /// </summary>
    private int _nCurChangeCoD_Mode = 1;

    public Transform _trBatteryBarCoD;
    public UISprite _UISprBatteryEFCoD;
    public UILabel _lblSpeed; //CoDrone II
    public UISprite _sprOffsetBtn_Speed; //CoDrone II
    public GameObject _goBtnSpeed; //CoDrone II

    public GameObject _goBtn_Record;
    public GameObject _goBtn_Play;
    public GameObject _goGrp_Cell;
    public AutoMove _autoMoveTopBtns;
    public AutoMove _autoMoveControl;
    public AutoMove _autoMoveCell;
    public AutoMove _autoMoveGame_And_GControl;
    public AutoMove _autoMoveIcon;
    public AutoAlpha _autoAlphaLogo;

    public AutoMove _autoMoveSim_Left;
    public AutoMove _autoMoveSim_Right;
    public AutoMove _autoMoveSim_Bottom;

    public UILabel _lblAbsolute;
    public UILabel _lblNormal;
    public UISprite _sprCN_Absolute;
    public UISprite _sprCN_Normal;
    public UILabel _lblResetYaw;
    public UISprite _sprCN_ResetYaw;
    public UISprite _sprCN_TakeOff;
    public GameObject _btnBeginner;
    public GameObject _btnExpert;
    public GameObject _btnAbsolute;
    public GameObject _btnNormal;
    /// <summary>
    /// Altitude-hold and twin-sync throttle terms from the last Send_Control call.
    /// </summary>
    public int _nAdd_UpDn = 0;
    public int _nAuto_UpDn = 0;
    public int _nAuto_UpDn_Twin = 0;

    public UISprite _sprResetYaw;
    public UISprite _sprResetYawCellBtn;

    public bool _bCoDroneDIY = true;

    public GameObject _goUIMoter;
    public GameObject _goUIRange3;
    public GameObject _goUIImageFlow;
    public Transform _trUIAxis;
    public Transform _trUISensor;

    public GameObject _goPositionXYZ;
    public UILabel _lblPositionX;
    public UILabel _lblPositionY;
    public UILabel _lblPositionZ;

    public GameObject _goBtnImageFlow;
    public GameObject _goBtnRange;
    public GameObject _goBtnAxis;
    public GameObject _goBtnSensor;

    /// <summary>
    /// Set by Change_Drone; selects the MINI layout in Select_Drone and enables Tab flip mode.
    /// </summary>
    public bool _bCoDroneMINI = false;

    /// <summary>
    /// Toggled by F2 on the connect screen; while true the extra connection panel is open and its
    /// logo shows in the connect layout.
    /// </summary>
    public bool _bConnect234_Show = false;
    public GameObject _goLogoConnect;
    public AutoMove _autoMove_Logo_Connect;

    public UILabel _lblCount;
}
