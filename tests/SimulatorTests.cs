/*
 * Drives the flight simulator end to end through a scripted input runner. Each test opens the
 * simulator with StartSim, then feeds Run scripts of key presses, clicks, field sets, waits and
 * contact events. It asserts on fields of the game, its SimulationManager and the first simulated
 * drone. The sim and drone properties reread those objects from game on every access, so they
 * follow whatever the running scene holds. The class is in the "scene" collection, so xUnit runs
 * these tests one after another rather than in parallel.
 */
using UnityEngine;
using Xunit;

[Collection("scene")]
public class SimulatorTests : GameTest
{
    SimulationManager sim { get { return game._SimulationManager; } }
    /// <summary>
    /// Always the first simulated drone; the soccer test reaches drones 3 and 4 through sim
    /// directly.
    /// </summary>
    Each_SimDrone drone { get { return game._SimulationManager._Each_SimDrone1; } }

    void StartSim(string droneName)
    {
        // Run takes a newline-separated script. The drone is picked in the list before Start_Sim
        // is clicked, and the one-second wait lets the switch into the simulator settle before any
        // assertion.
        Run("set main._UIDroneList.value " + droneName + "\nclick main.Start_Sim\nwait 1");
    }

    [Fact]
    public void StartAndQuitTheSimulator()
    {
        StartSim("CoDrone II");
        Assert.True(game._goSimulationGroup.activeSelf);
        Assert.True(game._bIsSimulation);
        Assert.False(game._ProgramManager.enabled);
        Assert.False(game._GameManager.enabled);
        Assert.False(game._BtnConnect.activeSelf);
        Assert.Equal(Vector3.zero, game._autoMoveSim_Left.transform.localPosition);
        Assert.Equal("CoDrone II", sim._lblDrone.text);
        Assert.True(sim._camMainCam1.transform.forward.y < -0.3f);
        // Holding W in the simulator must leave the main screen's left-stick Y value at 0.
        Run("press W\nwait 0.2");
        Assert.Equal(0, game._fControl_L_Y);
        Run("release W\nclick main.Quit_Sim\nwait 1.5");
        Assert.False(game._goSimulationGroup.activeSelf);
        Assert.False(sim.enabled);
        Assert.True(game._ProgramManager.enabled);
        Assert.True(game._BtnConnect.activeSelf);
    }

    [Fact]
    public void CoDroneTwoTakesOffWhenHeldFliesAndLands()
    {
        StartSim("CoDrone II");
        // A 0.5 s LeftShift press only brings the CoDrone II to READY.
        Run("press LeftShift\nwait 0.5\nrelease LeftShift\nwait");
        Assert.Equal(EDroneState.READY, drone._eDroneState);
        // Holding LeftShift for 1.1 s takes off, and 1.5 s later the drone must be flying at a
        // height of 100 or more.
        Run("press LeftShift\nwait 1.1\nrelease LeftShift\nwait 1.5");
        Assert.Equal(EDroneState.FLY, drone._eDroneState);
        Assert.True(drone._trDrone.localPosition.y >= 100);
        Vector3 start = drone._trDrone.localPosition;
        // UpArrow with D for one second must carry the drone more than 50 units forward in z and
        // yaw it between 10 and 180 degrees, while the LX label stays "0".
        Run("press UpArrow\npress D\nwait 1\nrelease UpArrow\nrelease D\nwait 0.5");
        Assert.True(drone._trDrone.localPosition.z > start.z + 50);
        Assert.InRange(drone._trDrone.localEulerAngles.y, 10, 180);
        Assert.Equal("0", sim._lblValueLX.text);

        // Holding Space for 1.1 s starts landing, and six more seconds bring the drone back to
        // READY.
        Run("press Space\nwait 1.1\nrelease Space");
        Assert.Equal(EDroneState.LANDING, drone._eDroneState);
        Run("wait 6");
        Assert.Equal(EDroneState.READY, drone._eDroneState);
    }

    [Fact]
    public void RokitTakesOffAtOnceAndPowerStopsOnDoubleSpace()
    {
        StartSim("Rokit Drone");
        // Unlike the CoDrone II, the Rokit Drone flies after a one-frame LeftShift tap.
        Run("press LeftShift\nwait\nrelease LeftShift\nwait 2");
        Assert.Equal(EDroneState.FLY, drone._eDroneState);
        float start = drone._trDrone.localPosition.z;
        Run("press UpArrow\nwait 1\nrelease UpArrow\nwait 1");
        // rc is the forward distance from one second of UpArrow in the starting RC mode. After
        // Change_RCMode the same input must travel within 5% of it; for example, rc 200 allows 190
        // to 210.
        float rc = drone._trDrone.localPosition.z - start;
        Assert.True(rc > 100);
        start = drone._trDrone.localPosition.z;
        Run("click SimulationManager.Change_RCMode\npress UpArrow\nwait 1\nrelease UpArrow\nwait 1");
        Assert.InRange(drone._trDrone.localPosition.z - start, rc * 0.95f, rc * 1.05f);
        // Two Space taps 0.1 s apart cut power, leaving the drone in STOP with drag 2.
        Run("press Space\nwait\nrelease Space\nwait 0.1\npress Space\nwait\nrelease Space");
        Assert.Equal(EDroneState.STOP, drone._eDroneState);
        Assert.Equal(2f, drone._rbDrone.drag);
    }

    [Fact]
    public void SimulatorSettingsChangeTheFlight()
    {
        StartSim("Rokit Drone");
        // Each key is tapped for one frame. Together they leave the delay label at 7, force at 4,
        // drag at 12 and both offsets at -2.
        Run("press Minus\nwait\nrelease Minus\npress Alpha7\nwait\nrelease Alpha7\npress Alpha9\nwait\nrelease Alpha9\npress J\nwait\nrelease J\npress P\nwait\nrelease P");
        Assert.Equal("7", sim._lblDelay.text);
        Assert.Equal(4, sim._nForce);
        Assert.Equal(12f, drone._rbDrone.drag);
        Assert.Equal(-2, sim._nOffsetX);
        Assert.Equal(-2, sim._nOffsetZ);
        // The three plus buttons raise angular drag to 10 and the delay label from 7 to 8.
        Run("click SimulationManager.Drag_Plus\nclick SimulationManager.Force_Plus\nclick SimulationManager.Delay_Plus");
        Assert.Equal(10f, drone._rbDrone.angularDrag);
        Assert.Equal("8", sim._lblDelay.text);

        // One click each gives control mode "3" and Absolute RC with _bIsRC false. View B also
        // renders the main camera into the sub-view texture, and a second Change_View returns to
        // A.
        Run("click SimulationManager.Change_ControlMode\nclick SimulationManager.Change_RCMode\nclick SimulationManager.Change_View");
        Assert.Equal("3", sim._lblControlModeText.text);
        Assert.Equal("Absolute", sim._lblRCAbsoluteText.text);
        Assert.False(sim._bIsRC);
        Assert.Equal("B", sim._lblViewModeText.text);
        Assert.Equal(sim._renSubView, sim._camMainCam1.targetTexture);
        Run("click SimulationManager.Change_View");
        Assert.Equal("A", sim._lblViewModeText.text);

        // T and G turn on shake and wind. After three seconds the wind vector is nonzero, and a
        // second T puts the X offset back from -2 to 0.
        Run("press T\nwait\nrelease T\npress G\nwait\nrelease G");
        Assert.True(sim._bIsShaky);
        Assert.True(sim._sprCheckWind.enabled);
        Run("wait 3");
        Assert.NotEqual(Vector3.zero, sim._v3WindPower);
        Run("press T\nwait\nrelease T");
        Assert.Equal(0, sim._nOffsetX);

        // Placing the drone at x 520 pushes it back to 490 within one frame, adds one damage point
        // and fades in the right wall marker above 0.9 alpha.
        Run("set SimulationManager._Each_SimDrone1._trDrone.localPosition 520,50,300\nwait");
        Assert.Equal(490, drone._trDrone.localPosition.x);
        Assert.Equal(1, drone._nDamage);
        Assert.True(sim._alpWall_R._spr.alpha > 0.9f);
    }

    [Fact]
    public void TouchingTheTargetCountsAndMovesIt()
    {
        StartSim("CoDrone II");
        Vector3 target = sim._trTargetBall.localPosition;
        Vector3 aim = sim._trAutoPositionBall.localPosition;
        // A contact followed by a part counts one touch and moves both the target ball and the
        // auto-position ball.
        Run("contact SimulationManager._Each_SimDrone1 SimulationManager._goTargetBall\npart SimulationManager._Each_SimDrone1 SimulationManager._goTargetBall");
        Assert.Equal("1", sim._lblCount.text);
        Assert.NotEqual(target, sim._trTargetBall.localPosition);
        Assert.NotEqual(aim, sim._trAutoPositionBall.localPosition);

        // Switching to mode M resets the count to 0.
        Run("click SimulationManager.ChangeTargetMode");
        Assert.Equal("M", sim._lblMode.text);
        Assert.Equal("0", sim._lblCount.text);
        // With the target at 0,500,300 and the aim point 600 units away, one second later the
        // target must be 110 to 121 units from where it was placed.
        Run("set SimulationManager._trTargetBall.localPosition 0,500,300\nset SimulationManager._trAutoPositionBall.localPosition 0,500,900\nwait 1");
        Assert.InRange(Vector3.Distance(new Vector3(0, 500, 300), sim._trTargetBall.localPosition), 110, 121);
        Run("contact SimulationManager._Each_SimDrone1 SimulationManager._goTargetBall");
        Assert.Equal("1", sim._lblCount.text);
        // Switching back to mode S keeps the count of 1 reached in mode M.
        Run("click SimulationManager.ChangeTargetMode");
        Assert.Equal("S", sim._lblMode.text);
        Assert.Equal("1", sim._lblCount.text);
    }

    [Fact]
    public void GameBallsNumbersAndYellowBalls()
    {
        StartSim("Rokit Drone");
        // One F2 press sets background 2. With only this OnOff_Game1 click, GameStartStop leaves
        // game mode off; after a second Game1 click plus Game2 and Game4, it starts.
        Run("press F2\nwait\nrelease F2\nwait 0.1\nclick SimulationManager.OnOff_Game1\nclick SimulationManager.GameStartStop");
        Assert.Equal(2, sim._nBG);
        Assert.False(sim._bGameMode);
        Run("click SimulationManager.OnOff_Game1\nclick SimulationManager.OnOff_Game2\nclick SimulationManager.OnOff_Game4\nclick SimulationManager.GameStartStop\nwait 1");
        Assert.True(sim._bGameMode);
        Assert.InRange(sim._fGameMainTime, 0.9f, 1.1f);
        // Touching all four game-1 balls sets the count to 4, shows the high score equal to the
        // main timer and hides the touched balls.
        for (int i = 0; i < 4; i++) Run("contact SimulationManager._Each_SimDrone1 SimulationManager._goGameBall1[" + i + "]");
        Assert.Equal(4, sim._nGame1Ball);
        Assert.True(sim._goHighScore1.activeSelf);
        Assert.Equal(sim._lblGameMainTime.text, sim._lblHighScore1.text);
        Assert.False(sim._goGameBall1[0].activeSelf);

        // Touching game-2 objects 0 and 2 sets the step to 1999 and lights O in the first UI slot
        // and X in the second.
        Run("contact SimulationManager._Each_SimDrone1 SimulationManager._goGameObj2[0]\ncontact SimulationManager._Each_SimDrone1 SimulationManager._goGameObj2[2]");
        Assert.Equal(1999, sim._nGame2Step);
        Assert.True(sim._sprGame_O_UI[0].enabled);
        Assert.True(sim._sprGame_X_UI[1].enabled);

        // One yellow ball gives "1/20" collected and a high score of 1. After 20 s none is lost
        // and the ball is shown again; after 10 s more the lost count is "1/20".
        Run("contact SimulationManager._Each_SimDrone1 SimulationManager._goYellowBall");
        Assert.Equal("1/20", sim._lblGetYellowBall.text);
        Assert.Equal("1", sim._lblHighScore4.text);
        Run("wait 20");
        Assert.Equal("0/20", sim._lblLoseYellowBall.text);
        Assert.True(sim._goYellowBall.activeSelf);
        Run("wait 10");
        Assert.Equal("1/20", sim._lblLoseYellowBall.text);

        // Stopping the game clears game mode, the game-1 ball count and the main timer label.
        Run("click SimulationManager.GameStartStop");
        Assert.False(sim._bGameMode);
        Assert.Equal(0, sim._nGame1Ball);
        Assert.Equal("00:00:00", sim._lblGameMainTime.text);
    }

    [Fact]
    public void BulletsShootBlackBallsAndABlackBallEndsTheGame()
    {
        StartSim("Rokit Drone");
        Run("press F2\nwait\nrelease F2\nwait 0.1\nclick SimulationManager.OnOff_Game3\nclick SimulationManager.GameStartStop");
        // Touching respawn point 0 hides it and sets the bullet count to 99 within 0.3 s.
        Run("contact SimulationManager._Each_SimDrone1 SimulationManager._scrRespawn[0]\nwait 0.3");
        Assert.False(sim._scrRespawn[0].gameObject.activeSelf);
        Assert.Equal(99, sim._nCurBullet);
        BlackBall ball = NextBlackBall();
        Bullet bullet = Object.FindObjectOfType<Bullet>();
        // Contact is started directly between the found bullet and black ball. Both objects are
        // then destroyed, which Unity's overloaded == reports as null.
        Physics.BeginContact(bullet.gameObject, ball.gameObject);
        Assert.Equal("1", sim._lblGame3GetPoint.text);
        Assert.Equal("1", sim._lblHighScore3.text);
        Assert.True(ball == null);
        Assert.True(bullet == null);

        ball = NextBlackBall();
        // Hitting a black ball with the drone ends game 3 and blackens the drone body. The bullet
        // count must not change for a second, and after 60 s respawn point 0 is shown again.
        Physics.BeginContact(drone.gameObject, ball.gameObject);
        Assert.True(sim._bIsGame3Over);
        Assert.Equal(drone._matDroneBlack, drone._mrDroneBody.material);
        int fired = sim._nCurBullet;
        Run("wait 1");
        Assert.Equal(fired, sim._nCurBullet);
        Run("wait 60");
        Assert.True(sim._scrRespawn[0].gameObject.activeSelf);
    }

    BlackBall NextBlackBall()
    {
        // Waits one step at a time, up to 300 times, for any BlackBall to exist, and returns null
        // if none appears.
        for (int i = 0; i < 300 && Object.FindObjectOfType<BlackBall>() == null; i++) Run("wait");
        return Object.FindObjectOfType<BlackBall>();
    }

    [Fact]
    public void SoccerWithFourDronesCountsGoalsAgainstTheClock()
    {
        StartSim("Rokit Drone");
        // Two F2 presses go from background 1 to 3, the soccer setup with drone 4, the soccer UI
        // and drone 3 at its fixed start position.
        Run("press F2\nwait\nrelease F2\npress F2\nwait\nrelease F2\nwait");
        Assert.Equal(3, sim._nBG);
        Assert.True(sim._Each_SimDrone4.gameObject.activeSelf);
        Assert.True(sim._goSoccerUI.activeSelf);
        Assert.Equal(new Vector3(250, 13.5f, 900), sim._Each_SimDrone3.transform.localPosition);
        // Touching 2A and then 2B scores one point for W.
        Run("contact SimulationManager._Each_SimDrone1 SimulationManager._col2A\nwait\ncontact SimulationManager._Each_SimDrone1 SimulationManager._col2B");
        Assert.Equal("1", sim._lblPointW.text);
        // Connecting board 3 and setting ADC channel 6 to 1000 drives drone 3's right-stick Y
        // above 40.
        Run("click SimulationManager._SimulationConnect_3.Connect_Port\nset RobotConnectorBoard_3._nADC[6] 1000\nwait 1");
        Assert.True(sim._Each_SimDrone3._fJoyYR > 40);
        // The soccer clock counts down: after these waits it reads 168 to 170 s, and the label
        // starts "02:4".
        Run("wait 10");
        Assert.InRange(sim._fSoccerTime, 168f, 170f);
        Assert.StartsWith("02:4", sim._lblSoccerTime.text);
        // Setting 0.5 s left and waiting 0.6 s runs the clock out, ending play and zeroing the
        // label.
        Run("set SimulationManager._fSoccerTime 0.5\nwait 0.6");
        Assert.False(sim._bIsGamePlay);
        Assert.Equal("00:00:00", sim._lblSoccerTime.text);
        // A third F2 press returns to background 1, bringing back the target ball and hiding drone
        // 4.
        Run("press F2\nwait\nrelease F2\nwait");
        Assert.Equal(1, sim._nBG);
        Assert.True(sim._trTargetBall.gameObject.activeSelf);
        Assert.False(sim._Each_SimDrone4.gameObject.activeSelf);
    }

    [Fact]
    public void ControllerBoardConnectsAndFliesWithDeadZones()
    {
        StartSim("CoDrone II");
        SimulationConnect connect = sim._SimulationConnect_1;
        Run("click SimulationManager._SimulationConnect_1.Connect_Port\nwait");
        // After connecting, the disconnect label names the port.
        Assert.Equal("Disconnect /dev/ttyACM0", connect._lblDisconnect.text);
        Assert.True(connect._BtnDisconnect.activeSelf);
        // Board LY 10 falls in the dead zone and gives 0, while RY 60 gives a right-stick value of
        // 30.
        Run("set RobotConnectorBoard_1._LY 10\nset RobotConnectorBoard_1._RY 60\nwait 0.2");
        Assert.Equal(0, drone._fJoyYL);
        Assert.Equal(30, drone._fJoyYR);
        // D sets the left X dead zone to 16, and the box sprite width follows it.
        Run("press D\nwait\nrelease D");
        Assert.Equal(16, sim._nDeadZoneXL);
        Assert.Equal(16, sim._sprDeadZoneBoxL.width);
        // A one-frame trim pulse moves the X offset to -2.
        Run("set RobotConnectorBoard_1._nTrim_L 1\nwait\nset RobotConnectorBoard_1._nTrim_L 0");
        Assert.Equal(-2, sim._nOffsetX);

        // A one-frame L1 pulse starts TAKEOFF_S, which becomes TAKEOFF a second later.
        Run("set RobotConnectorBoard_1._nL1 1\nwait\nset RobotConnectorBoard_1._nL1 0\nwait");
        Assert.Equal(EDroneState.TAKEOFF_S, drone._eDroneState);
        Run("wait 1");
        Assert.Equal(EDroneState.TAKEOFF, drone._eDroneState);

        Run("click SimulationManager._SimulationConnect_1.Disconnect_Port\nwait");
        Assert.True(connect._BtnConnect.activeSelf);
        Assert.False(connect._bIsConnectingBoard);
        // With an empty device port, connecting fails: the label reads "Fail", the fail icon
        // shows, and it hides again after 5.1 s.
        Run("wait 0.5\nset RobotConnectorBoard_1._strDevicePort \"\"\nclick SimulationManager._SimulationConnect_1.Connect_Port");
        Assert.Equal("Fail", connect._lblDisconnect.text);
        Assert.True(connect._iconConnectFail.gameObject.activeSelf);
        Run("click SimulationManager._SimulationConnect_1.Disconnect_Port\nwait");
        Assert.True(connect._BtnConnect.activeSelf);
        Run("wait 5.1");
        Assert.False(connect._iconConnectFail.gameObject.activeSelf);
    }

    [Fact]
    public void RokitBoardStopButtonLands()
    {
        StartSim("Rokit Drone");
        // ADC channel 4 at 900 for two seconds makes the Rokit fly, and 512 is set afterwards to
        // release the stick.
        Run("click SimulationManager._SimulationConnect_1.Connect_Port\nset RobotConnectorBoard_1._nADC[4] 900\nwait 2\nset RobotConnectorBoard_1._nADC[4] 512");
        Assert.Equal(EDroneState.FLY, drone._eDroneState);
        // Port C with its last bit set lands the drone within one frame.
        Run("set RobotConnectorBoard_1._strPortC 00000001\nwait");
        Assert.Equal(EDroneState.LANDING, drone._eDroneState);
    }

    [Fact]
    public void SimulatorRecordsAndPlaysBackIntoTheSimulatedDrone()
    {
        StartSim("CoDrone II");
        SimulationProgramManager program = game._SimulationProgramManager;
        // Recording takeoff, W and Space yields four cells: RESET_YAW, UP, one more and LANDING.
        // The drone ends READY, and nothing is added to the main screen's program list.
        Run("click SimulationProgramManager.REC\npress LeftShift\nwait\nrelease LeftShift\nwait 2\npress W\nwait 1\nrelease W\nwait 0.2\npress Space\nwait\nrelease Space\nclick SimulationProgramManager.REC");
        Assert.Equal(4, program._lstCell.Count);
        Assert.Equal(EMove.RESET_YAW, program._lstCell[0]._eCurMove);
        Assert.Equal(EMove.UP, program._lstCell[1]._eCurMove);
        Assert.Equal(EMove.LANDING, program._lstCell[3]._eCurMove);
        Assert.Equal(EDroneState.READY, drone._eDroneState);
        Assert.False(game._ProgramManager._lstCell.Count > 0);

        // Playback takes off within 0.1 s, holds W by 2.3 s and climbs above 150. About 0.5 s
        // later play has ended, W is released and the drone is landing.
        Run("click SimulationProgramManager.ProgramPlayToggle\nwait 0.1");
        Assert.Equal(EDroneState.TAKEOFF, drone._eDroneState);
        Run("wait 2.2");
        Assert.True(sim._bIsW_Click);
        Run("wait 1");
        float height = drone._trDrone.localPosition.y;
        Assert.True(height > 150);
        Run("wait 0.5");
        Assert.False(program._bIsProgramPlay);
        Assert.False(sim._bIsW_Click);
        Assert.Equal(EDroneState.LANDING, drone._eDroneState);
    }

    [Fact]
    public void SimulatorRecordsLeftAsLeftTurnInModeFour()
    {
        StartSim("CoDrone II");
        // Two control-mode clicks reach mode D, where a recorded LeftArrow tap yields LEFT_TURN in
        // both of the first two cells.
        Run("click SimulationManager.Change_ControlMode\nclick SimulationManager.Change_ControlMode\nclick SimulationProgramManager.REC\npress LeftArrow\nwait\nrelease LeftArrow\nwait\nclick SimulationProgramManager.REC");
        Assert.Equal(EMode.D, sim._eControlMode);
        Assert.Equal(EMove.LEFT_TURN, game._SimulationProgramManager._lstCell[0]._eCurMove);
        Assert.Equal(EMove.LEFT_TURN, game._SimulationProgramManager._lstCell[1]._eCurMove);
    }
}
