/*
 * Checks that keyboard keys, on-screen buttons and panel clicks become stick values and commands
 * on each drone's connector, and that the simulated drones react. Tests either connect with the
 * drone list's current selection, which opens RobotConnector2 slot 0, or switch to Rokit Drone or
 * CoDrone first. CoDrone also needs a three-second scan and ConnectBLE1 before it flies. Tests
 * that cover more than one drone disconnect and wait a second before changing the list.
 */
using UnityEngine;
using Xunit;

[Collection("scene")]
public class FlightTests : GameTest
{
    /// <summary>
    /// A LeftShift tap, then two seconds: enough for CoDrone II to reach FLIGHT and for Rokit to
    /// zero its yaw.
    /// </summary>
    const string TakeOff = "press LeftShift\nwait\nrelease LeftShift\nwait 2";
    /// <summary>
    /// A Space tap held for one frame; callers add their own waits after it.
    /// </summary>
    const string Space = "press Space\nwait\nrelease Space";

    RobotConnector2 codrone2 { get { return game._RobotConnector2[0]; } }

    [Fact]
    public void KeysAndOnScreenKeysFlyTheCoDroneTwo()
    {
        Run("click main.Connect_Port\nwait 0.5\n" + TakeOff);
        // W feeds left stick Y and the Up button right stick Y; on CoDrone II each reads 60, so
        // throttle and pitch both become 60 and the drone tilts and moves along x.
        Run("press W\nclick main.PressKey_Up\nwait 1");
        Assert.Equal("60", game._lblValueLY.text);
        Assert.Equal("60", game._lblValueRY.text);
        Assert.Equal(60, codrone2.quad8.throttle);
        Assert.Equal(60, codrone2.quad8.pitch);
        Assert.True(codrone2.motion.anglePitch > 10);
        Assert.True(codrone2.position.x > 0.1f);
        // Releasing both returns throttle and pitch to 0 within one frame.
        Run("release W\nclick main.ReleaseKey_Up\nwait");
        Assert.Equal(0, codrone2.quad8.throttle);
        Assert.Equal(0, codrone2.quad8.pitch);
    }

    [Fact]
    public void RokitAndCoDroneGetTheSticksOverTheirLinks()
    {
        // On Rokit, A drives yaw to -100 and flight status stays 0; these sticks are full scale,
        // unlike the 60 CoDrone II gets.
        Run("set main._UIDroneList.value Rokit Drone\nclick main.Connect_Port\nwait 0.5\npress A\nwait 0.5");
        Assert.Equal(-100, game._RobotConnector[0]._Device.yaw);
        Assert.Equal(0, game._RobotConnector[0]._nFlightStatus);
        // Throttle plus the Right button puts Rokit in flight status 1 with roll above 10.
        Run("release A\npress W\nclick main.PressKey_Right\nwait 0.5");
        Assert.Equal(1, game._RobotConnector[0]._nFlightStatus);
        Assert.True(game._RobotConnector[0].AngleRoll > 10);
        Run("release W\nclick main.ReleaseKey_Right\nwait 0.5\nclick main.Disconnect_Port\nwait 1");

        // CoDrone needs the scan and ConnectBLE1 before RightArrow reaches it as roll 100.
        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1\npress RightArrow\nwait 0.5");
        Assert.Equal(100, game._RobotConnector[0]._Device.roll);
    }

    [Fact]
    public void TakeOffLandingAndStopForEachDrone()
    {
        Run("click main.Connect_Port\nwait 0.5\n" + TakeOff);
        Assert.Equal(DroneDevice.FLIGHT, codrone2.state.modeFlight);
        // A single Space lands: LANDING at once, READY three seconds later.
        Run(Space + "\nwait 0.5");
        Assert.Equal(DroneDevice.LANDING, codrone2.state.modeFlight);
        Run("wait 3");
        Assert.Equal(DroneDevice.READY, codrone2.state.modeFlight);
        // Two Space taps in a row drop the drone straight to READY and the device counts one
        // accident.
        Run(TakeOff + "\n" + Space + "\n" + Space + "\nwait 0.5");
        Assert.Equal(DroneDevice.READY, codrone2.state.modeFlight);
        Assert.Equal(1, codrone2._Device.accidents);
        Run("click main.Disconnect_Port\nwait 1");

        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1\n" + TakeOff);
        Assert.Equal(DroneDevice.FLIGHT, game._RobotConnector[0]._Device.mode);
        // CoDrone lands through the on-screen Landing button.
        Run("click main.Landing\nwait 0.5");
        Assert.Equal(DroneDevice.LANDING, game._RobotConnector[0]._Device.mode);
        Run("click main.Disconnect_Port\nwait 1");

        // W with D turns the Rokit, so AngleYaw leaves 0; the takeoff tap then sets it back to 0.
        Run("set main._UIDroneList.value Rokit Drone\nclick main.Connect_Port\nwait 0.5\npress W\npress D\nwait 1\nrelease D\nrelease W\nwait");
        Assert.NotEqual(0, game._RobotConnector[0].AngleYaw);
        Run(TakeOff);
        Assert.Equal(0, game._RobotConnector[0].AngleYaw);
        // Four seconds after Space, Rokit's flight status is back to 0.
        Run(Space + "\nwait 4");
        Assert.Equal(0, game._RobotConnector[0]._nFlightStatus);
    }

    [Fact]
    public void TrimsResetTrimResetGyroAndSpeed()
    {
        // J lowers CoDrone II roll trim to -10 and the sensor panel label follows.
        Run("click main.Connect_Port\nwait 0.5\npress J\nwait\nrelease J\nwait 0.2");
        Assert.Equal(-10, codrone2.trim.roll);
        Assert.Equal("-10", game._CoDronSensorManager._lblTrim_Roll.text);
        // K lowers pitch trim to -10; the OffsetZ_Minus click after it leaves pitch trim at -10.
        Run("press K\nwait\nrelease K\nwait 0.2\nclick main.OffsetZ_Minus\nwait 0.2");
        Assert.Equal(-10, codrone2.trim.pitch);
        // ResetTrim and ResetGyro together zero both trims and the device gyro bias.
        Run("click main.ResetTrim\nclick main.ResetGyro\nwait 0.2");
        Assert.Equal(0, codrone2.trim.roll);
        Assert.Equal(0, codrone2.trim.pitch);
        Assert.Equal(0, codrone2._Device.gyroBias);
        // O picks speed 1, labelled S1 (30%); Change_Speed then moves the label to S2 (70%).
        Run("press O\nwait\nrelease O\nwait 0.2");
        Assert.Equal(1, codrone2.state.controlSpeed);
        Assert.Equal("S1 (30%)", game._lblSpeed.text);
        Run("click main.Change_Speed\nwait 0.2");
        Assert.Equal("S2 (70%)", game._lblSpeed.text);
        Run("click main.Disconnect_Port\nwait 1");

        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1");
        // On CoDrone, L, U and P give roll, yaw and throttle trims of 10, -10 and 10.
        Run("press L\nwait\nrelease L\npress U\nwait\nrelease U\npress P\nwait\nrelease P\nwait 0.1");
        Assert.Equal(10, game._RobotConnector[0].TrimRoll);
        Assert.Equal(-10, game._RobotConnector[0].TrimYaw);
        Assert.Equal(10, game._RobotConnector[0].TrimThrottle);
        Assert.Equal("10", game._CoDronSensorManager._lblTrim_Throttle.text);
        Run("click main.ResetTrim\nclick main.ResetGyro\nwait 0.1");
        Assert.Equal(0, game._RobotConnector[0].TrimRoll);
        Assert.Equal(0, game._RobotConnector[0]._Device.gyroBias);
    }

    [Fact]
    public void TrimsStopAtTheirLimits()
    {
        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1");
        // Twenty-five clicks push the set value into its limit, which holds at 200 for TrimYawSet
        // and at -200 for TrimThrottleSet.
        for (int i = 0; i < 25; i++) Run("click main.OffsetRoll_Plus");
        Assert.Equal(200, game._RobotConnector[0].TrimYawSet);
        for (int i = 0; i < 25; i++) Run("click main.OffsetZ_Plus");
        Assert.Equal(-200, game._RobotConnector[0].TrimThrottleSet);
        // The device trim is read only after a wait, and by then it holds the set value of 200.
        Run("wait 0.1");
        Assert.Equal(200, game._RobotConnector[0]._Device.trimYaw);
    }

    [Fact]
    public void DelayControlModesAndStickPowerArea()
    {
        // Two Equals taps and one Minus leave the delay at 1; a W held for one frame then gives
        // left stick Y of 20 to one decimal place, and one frame after release it is 0.
        Run("click main.Connect_Port\nwait 0.5\npress Equals\nwait\nrelease Equals\npress Equals\nwait\nrelease Equals\npress Minus\nwait\nrelease Minus");
        Assert.Equal("1", game._lblDelay.text);
        Run("press W\nwait");
        Assert.Equal(20, game._fControl_L_Y, 1);
        Run("release W\nwait");
        Assert.Equal(0, game._fControl_L_Y);

        // One click gives mode 3, where the left-up key reads Forward; two more give mode 1, which
        // is EMode.A.
        Run("click main.Change_ControlMode");
        Assert.Equal("3", game._lblControlModeText.text);
        Assert.Equal("Forward", game._lblKeyName_LU.text);
        Run("click main.Change_ControlMode\nclick main.Change_ControlMode");
        Assert.Equal("1", game._lblControlModeText.text);
        Assert.Equal(EMode.A, game._eControlMode);

        // LeftControl with A sets the left X limit to 25, and the power area sprite is twice that
        // wide, 50.
        Run("press LeftControl\npress A\nwait\nrelease A\nrelease LeftControl\nwait");
        Assert.Equal(25, game._nLim_L_X);
        Assert.Equal(50, game._UISprPowerArea_L.width);
        // Dragging the right power area to mouse (40, 585) sets X limit 40 and Y limit 15; the
        // sprite height is twice Y, 30.
        Run("click main.Start_PowerEdit_R\nset Input.mousePosition 40,585,0\nwait\nclick main.End_PowerEdit_R\nset Input.mousePosition 0,0,0\nwait");
        Assert.Equal(40, game._nLim_R_X);
        Assert.Equal(15, game._nLim_R_Y);
        Assert.Equal(30, game._UISprPowerArea_R.height);
    }

    [Fact]
    public void FlightModesAndMiniFlips()
    {
        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1");
        // Set_RC sets modePetrone to 32 and lights the drive icon; Set_Absolute swaps it for the
        // flight icon.
        Run("click main.Set_RC\nwait 0.1");
        Assert.Equal(32, game._RobotConnector[0].State.modePetrone);
        Assert.True(game._sprMpde_Drive.enabled);
        Run("click main.Set_Absolute\nwait 0.1");
        Assert.True(game._sprMpde_Flight.enabled);
        Assert.False(game._sprMpde_Drive.enabled);
        Run("click main.Disconnect_Port\nwait 1");

        // Set_Expert and Set_Beginner give Rokit skill values of 209 and 208.
        Run("set main._UIDroneList.value Rokit Drone\nclick main.Connect_Port\nwait 0.5\nclick main.Set_Expert\nwait 0.1");
        Assert.Equal(209, game._RobotConnector[0]._nSkill);
        Run("click main.Set_Beginner\nwait 0.1");
        Assert.Equal(208, game._RobotConnector[0]._nSkill);
        Run("click main.Disconnect_Port\nwait 1");

        // Only CoDrone MINI shows the Tab button; Tab with an arrow flips pitch past 30 degrees,
        // and a second after release it is under 5 with the flip icon off.
        Run("set main._UIDroneList.value CoDrone MINI\nclick main.Connect_Port\nwait 0.5\n" + TakeOff);
        Assert.True(game._goTabBtn.activeSelf);
        Run("press Tab\npress UpArrow\nwait 0.1");
        Assert.True(game._sprIconFlip.enabled);
        Assert.True(Mathf.Abs(codrone2.motion.anglePitch) > 30);
        Run("release UpArrow\nrelease Tab\nwait 1");
        Assert.True(Mathf.Abs(codrone2.motion.anglePitch) < 5);
        Assert.False(game._sprIconFlip.enabled);
        // The on-screen Flip and Left buttons flip on the roll axis.
        Run("click main.PressKey_Flip\nclick main.PressKey_Left\nwait 0.1\nclick main.ReleaseKey_Left\nclick main.ReleaseKey_Flip");
        Assert.True(Mathf.Abs(codrone2.motion.angleRoll) > 30);
    }

    [Fact]
    public void TelemetryBatteryPositionGearAndBoardIcons()
    {
        // Battery 20 gives a bar scale of 20 / 100 = 0.2 and the low-battery warning; at 90 the
        // warning goes off.
        Run("click main.Connect_Port\nwait 0.5\nset main._RobotConnector2[0]._Device.battery 20\nwait 0.1");
        Assert.Equal(0.2f, game._trBatteryBarCoD.localScale.x, 2);
        Assert.True(game._CoDronSensorManager._sprWarningBatt.enabled);
        Run("set main._RobotConnector2[0]._Device.battery 90\nwait 0.1");
        Assert.False(game._CoDronSensorManager._sprWarningBatt.enabled);

        Run(TakeOff + "\npress UpArrow\nwait 1\nrelease UpArrow\nwait 2");
        // Position labels use two decimals and a unit, so x = 1.234 reads 1.23 m; the NotEqual
        // shows the drone moved.
        Assert.Equal(string.Format("{0:f2} m", codrone2.position.x), game._lblPositionX.text);
        Assert.NotEqual("0.00 m", game._lblPositionX.text);
        Assert.Equal(string.Format("{0:f2} m", codrone2._Device.height), game._lblPositionZ.text);
        // The gear angle changes across one frame, so the gear is turning.
        float gear = game._trGear.localEulerAngles.z;
        Run("wait");
        Assert.NotEqual(gear, game._trGear.localEulerAngles.z);
        Run("click main.Disconnect_Port\nwait 1");

        // The board's controller counts choose which controller icon lights; with controller 1 the
        // mismatch icon shows for the current selection, and choosing Rokit Drone clears it.
        Run("click main._SimulationManager._SimulationConnect_1.Connect_Port\nset RobotConnectorBoard_1._fCon2Count 1\nwait");
        Assert.True(game._sprController2.enabled);
        Assert.False(game._sprMismatch.enabled);
        Run("set RobotConnectorBoard_1._fCon2Count 0\nset RobotConnectorBoard_1._fCon1Count 1\nwait");
        Assert.True(game._sprController1.enabled);
        Assert.True(game._sprMismatch.enabled);
        Run("set main._UIDroneList.value Rokit Drone\nwait");
        Assert.False(game._sprMismatch.enabled);
    }
}
