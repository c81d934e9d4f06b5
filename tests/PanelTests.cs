/*
 * Checks the side panels that show and steer each drone: sensor and motor readouts, detail
 * choices, LED colour, height hold, flight counts, the fighter game, group control and twin
 * control. Each test connects, flies or moves the drone where needed, and compares panel widgets
 * with the connector's own values, often building the expected text from the same value in the
 * same format. The sensors and codrone2 helpers read the shared game object again on every access.
 */
using UnityEngine;
using Xunit;

[Collection("scene")]
public class PanelTests : GameTest
{
    const string TakeOff = "press LeftShift\nwait\nrelease LeftShift\nwait 2";

    CoDronSensorManager sensors { get { return game._CoDronSensorManager; } }
    RobotConnector2 codrone2 { get { return game._RobotConnector2[0]; } }

    [Fact]
    public void SensorPanelShowsTheCoDroneTwo()
    {
        // Flying forward makes optical flow Y nonzero, and the flow image moves by minus that
        // value.
        Run("click main.Connect_Port\nwait 0.5\n" + TakeOff + "\npress UpArrow\nwait 1");
        Assert.NotEqual(0, sensors._nFlowY);
        Assert.Equal(-sensors._nFlowY, sensors._trImageFlowY.localPosition.y);
        // The X angle dial shows 360 minus the rounded pitch, so pitch 12.4 gives 348.
        Assert.Equal(360 - Mathf.Round(codrone2.motion.anglePitch), Mathf.Round(sensors._trAngX.localEulerAngles.z));
        Assert.True(sensors._trAccX.localScale.x < 0);
        Assert.Equal("25 ℃", sensors._lblTemperature.text);
        // Pressure is shown as a fraction of 101325 with six decimals, so 101325 reads 1.000000.
        Assert.Equal(string.Format("{0:f6}", codrone2.altitude.pressure / 101325.0f), sensors._lblPressure.text);
        Run("release UpArrow\nwait 1");
        // The left range reads -; front range is scaled by 0.1 to one decimal, so 523 reads 52.3,
        // and the bottom reads 80.0 Cm at takeoff height.
        Assert.Equal("-", sensors._lblLeft.text);
        Assert.Equal(string.Format("{0:f1}", codrone2.range.front * 0.1f), sensors._lblFront.text);
        Assert.True(codrone2.range.front > 0 && codrone2.range.front < 1800);
        Assert.Equal("80.0 Cm", sensors._lblBottom.text);
    }

    [Fact]
    public void MotorPanelShowsTheCoDrone()
    {
        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1");
        // Before takeoff a motor reads 0 and rotation reads -; in flight each motor reads 2000,
        // front-left is CW, front-right CCW, and the back-right rotor spins at -200.
        Assert.Equal("0", sensors._lblMotorFL.text);
        Assert.Equal("-", sensors._lblRotationFR.text);
        Run(TakeOff + "\nwait 1");
        Assert.Equal("2000", sensors._lblMotorBR.text);
        Assert.Equal("CW", sensors._lblRotationFL.text);
        Assert.Equal("CCW", sensors._lblRotationFR.text);
        Assert.Equal(-200, sensors._rotRotorBR._Speed);
        Assert.Equal("80.0 Cm", sensors._lblBottom.text);
    }

    [Fact]
    public void DetailPanelsChooseWhatTheDroneSends()
    {
        // Choosing the image-flow detail turns _bIsAllSensor off on the connector.
        Run("click main.Connect_Port\nwait 0.5\nclick CoDronSensorManager.OnOffDetailImageFlow\nwait");
        Assert.True(sensors._sprDetailImageFlow.enabled);
        Assert.True(codrone2._bIsDetailImageFlow);
        Assert.False(codrone2._bIsAllSensor);
        // While only flow is chosen, RightArrow changes flow X but motion roll stays 0.
        Run(TakeOff + "\npress RightArrow\nwait 0.5");
        Assert.Equal(0, codrone2.motion.angleRoll);
        Assert.NotEqual(0, sensors._nFlowX);

        // The axis detail turns flow off and roll updates again; a second click returns to all
        // sensors.
        Run("click CoDronSensorManager.OnOffDetailAxis\nwait");
        Assert.False(sensors._sprDetailImageFlow.enabled);
        Assert.True(codrone2.motion.angleRoll > 5);
        Run("click CoDronSensorManager.OnOffDetailAxis");
        Assert.True(codrone2._bIsAllSensor);
    }

    [Fact]
    public void LedColourFromTheSlidersReachesTheDrone()
    {
        // Red slider 1 and blue slider 0.5 become 255 and 127, since 0.5 × 255 = 127.5 is cut to
        // 127.
        Run("click main.Connect_Port\nwait 0.5\nset CoDronSensorManager._slRed.value 1\nset CoDronSensorManager._slBlue.value 0.5");
        // A ReleaseLED with no press before it, then a PressLED, leave red at 0; the ReleaseLED
        // after the press sends the colour.
        Run("click CoDronSensorManager.ReleaseLED\nclick CoDronSensorManager.PressLED\nwait 0.2");
        Assert.Equal(0, codrone2._Device.ledRed);
        Run("click CoDronSensorManager.ReleaseLED\nwait 0.2");
        Assert.Equal(255, codrone2._Device.ledRed);
        Assert.Equal(127, codrone2._Device.ledBlue);
        Run("click main.Disconnect_Port\nwait 1\nset main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1");
        // CoDrone takes the colour on ChangeLED with no wait.
        Run("set CoDronSensorManager._slGreen.value 1\nclick CoDronSensorManager.ChangeLED");
        Assert.Equal(255, game._RobotConnector[0]._Device.ledGreen);
    }

    [Fact]
    public void BottomSensorHoldsTheChosenHeight()
    {
        // Opening the box after takeoff shows 80 Cm as the hold height; two seconds later height
        // is within 5 cm of 0.8 m.
        Run("click main.Connect_Port\nwait 0.5\n" + TakeOff + "\nwait 1\nclick CoDronSensorManager.OnOff_BottomSensorBox");
        Assert.True(sensors._goBottomSensorBox.activeSelf);
        Assert.Equal("80 Cm", sensors._lblAlt.text);
        Run("wait 2");
        Assert.InRange(codrone2._Device.height, 0.75f, 0.85f);
        // Slider 1 maps to 150 Cm; throttle goes to 30 and five seconds later height is above 1.4
        // m.
        Run("set CoDronSensorManager._scrAltSlide.value 1\nwait 0.1");
        Assert.Equal("150 Cm", sensors._lblAlt.text);
        Assert.Equal(30, codrone2.quad8.throttle);
        Run("wait 5");
        Assert.True(codrone2._Device.height > 1.4f);
        // Closing the box sets throttle back to 0.
        Run("click CoDronSensorManager.OnOff_BottomSensorBox\nwait 0.1");
        Assert.Equal(0, codrone2.quad8.throttle);

        // With CoDrone MINI selected the box does not open.
        Run("set main._UIDroneList.value CoDrone MINI\nclick CoDronSensorManager.OnOff_BottomSensorBox");
        Assert.False(sensors._goBottomSensorBox.activeSelf);
    }

    [Fact]
    public void F9ShowsTheFlightCounts()
    {
        Run("click main.Connect_Port\nwait 0.5\n" + TakeOff + "\npress Space\nwait\nrelease Space\nwait 3\npress F9\nwait\nrelease F9\nwait 0.1");
        // After one takeoff and one landing the counts read T. 1 and L. 1; F. shows whole flight
        // seconds in two digits, so 2.7 s gives 00:02.
        Assert.Equal(string.Format("F. 00:{0:d2}     T. 1     L. 1     A. 0", (int)codrone2._Device.flightTime), game._lblCount.text);
        Assert.True(codrone2._Device.flightTime > 2);
    }

    [Fact]
    public void DroneFighterGameSendsItemsAndShowsTheDrone()
    {
        // Return fires: the missile count goes to 9, icon 9 goes dark and icon 8 stays lit.
        Run("set main._UIDroneList.value Rokit Drone\nclick main.Connect_Port\nwait 0.5\npress W\nwait 0.5\nrelease W");
        Run("press Return\nwait\nrelease Return\nwait 0.1");
        Assert.Equal(9, game._RobotConnector[0]._nMissile);
        Assert.False(game._GameManager._sprMissile[9].enabled);
        Assert.True(game._GameManager._sprMissile[8].enabled);
        Assert.True(game._GameManager._UISprGameUI[0].enabled);
        // Key 3 picks item 19 and its UI and hides UI 0; Game_HeadingLock sends item 21.
        Run("press Alpha3\nwait\nrelease Alpha3");
        Assert.Equal(19, game._RobotConnector[0]._nItem);
        Assert.True(game._GameManager._UISprGameUI[3].enabled);
        Assert.False(game._GameManager._UISprGameUI[0].enabled);
        Assert.True(game._GameManager._scrGameItem._spr.alpha > 0);
        Run("click GameManager.Game_HeadingLock\nwait");
        Assert.Equal(21, game._RobotConnector[0]._nItem);

        // Energy 2 lights icon 1 but not icon 2.
        Run("set RobotConnector1._nEnergy 2\nwait");
        Assert.True(game._GameManager._sprEnergy[1].enabled);
        Assert.False(game._GameManager._sprEnergy[2].enabled);
        // ChangeTeam toggles: the first click gives team 1 with blue text and bar, the second
        // gives red again.
        Run("click GameManager.ChangeTeam\nwait 0.1");
        Assert.Equal(1, game._RobotConnector[0]._nTeam);
        Assert.Equal("Team\nBlue", game._GameManager._lblTeamColorText.text);
        Assert.Equal("Img_Bar_Blue", game._GameManager._sprTeamColor.spriteName);
        Run("click GameManager.ChangeTeam\nwait 0.1");
        Assert.Equal("Team\nRed", game._GameManager._lblTeamColorText.text);

        // Four seconds after Space the game is no longer flying and energy icon 0 is off.
        Run("press Space\nwait\nrelease Space\nwait 4");
        Assert.False(game._GameManager._bIsFlying);
        Assert.False(game._GameManager._sprEnergy[0].enabled);
    }

    [Fact]
    public void GroupControlSendsOnlyToChosenDrones()
    {
        // Group mode puts Rokit in slot 1; after Select_ConnectDron_2 a second Rokit on
        // /dev/ttyUSB1 shows in slot 2's label.
        Run("click GroupControlManager.Mode_GroupControl\nset main._UIDroneList.value Rokit Drone\nclick main.Connect_Port");
        Run("click GroupControlManager.Select_ConnectDron_2\nset main._UIPortList.value /dev/ttyUSB1\nclick main.Connect_Port\nwait 0.5");
        Assert.Equal("/dev/ttyUSB1", game._GroupControlManager._UILblPortName[1].text);
        // Key 2 adds drone 2 and Toggle_Drone_3 leaves drone 3 out, so throttle 100 reaches
        // connector 1 and connector 0 stays at 0.
        Run("press Alpha2\nwait\nrelease Alpha2\nclick GroupControlManager.Toggle_Drone_3\npress W\nwait 0.5\nrelease W");
        Assert.True(game._GroupControlManager._bIsUseDrone[1]);
        Assert.False(game._GroupControlManager._bIsUseDrone[2]);
        Assert.Equal(100, game._RobotConnector[1]._Device.throttle);
        Assert.Equal(0, game._RobotConnector[0]._Device.throttle);

        // The back-quote key adds drone 1, which then also gets throttle 100.
        Run("press BackQuote\nwait\nrelease BackQuote\npress W\nwait 0.5\nrelease W");
        Assert.True(game._GroupControlManager._bIsUseDrone[0]);
        Assert.Equal(100, game._RobotConnector[0]._Device.throttle);

        // Slot 3 holds a CoDrone II, so its stick lands on RobotConnector2[2] at 60.
        Run("click GroupControlManager.Select_ConnectDron_3\nset main._UIDroneList.value CoDrone II\nset main._UIPortList.value /dev/ttyUSB2\nclick main.Connect_Port");
        Run("press Alpha3\nwait\nrelease Alpha3\npress W\nwait 0.5");
        Assert.Equal(60, game._RobotConnector2[2].quad8.throttle);
        // Back in normal mode the group panel returns to the origin.
        Run("release W\nclick GroupControlManager.Mode_normal\nwait 1");
        Assert.Equal(new Vector3(0, 0, 0), game._GroupControlManager._autoMoveGame.transform.localPosition);
    }

    [Fact]
    public void TwinControlFliesEachDroneWithItsOwnStick()
    {
        // In twin mode a second CoDrone II goes on /dev/ttyUSB1 and the mode label reads T.
        Run("click GroupControlManager.Mode_Twin\nclick main.Connect_Port\nclick GroupControlManager.Select_ConnectDron_2_Twin");
        Run("set main._UIDroneList.value CoDrone II\nset main._UIPortList.value /dev/ttyUSB1\nclick main.Connect_Port\nwait 0.5");
        Assert.Equal("T", game._lblControlModeText.text);
        Assert.True(game._RobotConnector2[1]._opened);
        // W pitches drone 1 only and RightArrow rolls drone 2 only, each at 60.
        Run("press W\npress RightArrow\nwait 0.2");
        Assert.Equal(60, game._RobotConnector2[0].quad8.pitch);
        Assert.Equal(0, game._RobotConnector2[1].quad8.pitch);
        Assert.Equal(60, game._RobotConnector2[1].quad8.roll);
        Run("release W\nrelease RightArrow\n" + TakeOff);
        Assert.Equal("80.0", game._GroupControlManager._lblHight_D1.text);
        Assert.Equal("80.0", game._GroupControlManager._lblHight_D2.text);

        // C turns height sync on; with drone 2 set down to 0.5 m it gets throttle 20 to 30 and
        // climbs, while drone 1 keeps throttle 0.
        Run("press C\nwait\nrelease C");
        Assert.Equal(1, game._GroupControlManager._nTwinSync);
        Assert.True(game._GroupControlManager._sprTwinSynk_L.enabled);
        Run("set main._RobotConnector2[1]._Device.height 0.5\nwait 0.1");
        Assert.InRange(game._RobotConnector2[1].quad8.throttle, 20, 30);
        Assert.Equal(0, game._RobotConnector2[0].quad8.throttle);
        Assert.True(game._RobotConnector2[1]._Device.height > 0.5f);
        // Two more C taps bring sync back to 0.
        Run("press C\nwait\nrelease C\npress C\nwait\nrelease C");
        Assert.Equal(0, game._GroupControlManager._nTwinSync);
    }
}
