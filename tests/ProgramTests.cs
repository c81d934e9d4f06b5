/*
 * Checks the move program: cells built by hand or by recording keys, played back on the drone,
 * saved and loaded through the platform file dialogs, plus the mini games. Edits go to the
 * selected cell, and each new cell takes the selection. Times are entered in hundredths of a
 * second. The file tests start a background script that waits for the dialog window and types into
 * it, then click the button that opens the dialog.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class ProgramTests : GameTest
{
    ProgramManager program { get { return game._ProgramManager; } }

    [Fact]
    public void CellsAreAddedEditedAndDeleted()
    {
        // Insert adds a cell like Add_Cell does, giving three; a new cell starts as Up and takes
        // the selection from the one before.
        Run("press Insert\nwait\nrelease Insert\nclick ProgramManager.Add_Cell\nclick ProgramManager.Add_Cell");
        Assert.Equal(3, program._lstCell.Count);
        Assert.Equal("Up", program._lstCell[2]._lblMoveName.text);
        Assert.True(program._lstCell[2]._sprArrow_U.enabled);
        Assert.False(program._lstCell[2]._sprArrow_D.enabled);
        Assert.True(program._lstCell[2]._sprSelectMark.enabled);
        Assert.False(program._lstCell[1]._sprSelectMark.enabled);
        // Time box 150 shows 1.50; Set_OnOff switches the cell to Release.
        Run("click ProgramManager.SetMoveArrow_RightTurn\nset ProgramManager._lblTimeBox.text 150\nclick ProgramManager.Set_Time\nclick ProgramManager.Set_OnOff");
        Each_Cell cell = program._lstCell[2];
        Assert.Equal(EMove.RIGHT_TURN, cell._eCurMove);
        Assert.Equal("Right\nTurn", cell._lblMoveName.text);
        Assert.Equal("1.50", cell._lblTime.text);
        Assert.Equal("Release", cell._lblOnOff.text);
        // An empty time box sets time 0, and a Landing cell hides its on/off group.
        Run("set ProgramManager._lblTimeBox.text \"\"\nclick ProgramManager.Set_Time\nclick ProgramManager.SetMoveArrow_Landing");
        Assert.Equal(0, cell._nTime);
        Assert.False(cell._goGrpOnOffSet.activeSelf);

        // Delete removes the selected first cell; the rest renumber, so the old third cell reads
        // 2, and the edit panel closes.
        Run("click ProgramManager._lstCell[0].SelectMark\npress Delete\nwait\nrelease Delete");
        Assert.Equal(2, program._lstCell.Count);
        Assert.Equal("2", cell._lblNumber.text);
        Assert.False(program._goCellEdit.activeSelf);
        // Delete_Cell with nothing selected leaves the list unchanged.
        Run("click ProgramManager.Delete_Cell");
        Assert.Equal(2, program._lstCell.Count);

        // The list was Landing after one other cell; adding Forward and deleting the first leaves
        // Landing then Forward.
        Run("wait\nclick ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_Forward\nclick ProgramManager._lstCell[0].SelectMark\nclick ProgramManager.Delete_Cell\nwait");
        Assert.Equal(new[] { EMove.LANDING, EMove.FORWARD }, program._lstCell.Select(c => c._eCurMove).ToArray());

        // On Rokit, picking Left after ResetYaw shows the arrow name sprite and hides the
        // reset-yaw one.
        Run("set main._UIDroneList.value Rokit Drone\nclick ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_ResetYaw\nclick ProgramManager.SetMoveArrow_Left");
        Assert.True(program._lstCell[2]._sprCN_ArrowName.enabled);
        Assert.False(program._lstCell[2]._sprCN_ResetYaw.enabled);
    }

    [Fact]
    public void RecordingTurnsKeysIntoTimedCells()
    {
        // W's press and release become an on cell and an off cell, each timed by the gap before
        // it: 0.3 s gives Up at about 30, and the 0.5 s hold gives about 50. LeftShift adds Reset
        // Yaw, and stopping REC shows the play button.
        Run("click ProgramManager.REC\nwait 0.3\npress W\nwait 0.5\nrelease W\nwait 0.2\npress LeftShift\nwait\nrelease LeftShift\nclick ProgramManager.REC");
        Assert.Equal(3, program._lstCell.Count);
        Assert.Equal(EMove.UP, program._lstCell[0]._eCurMove);
        Assert.Equal("Up", program._lstCell[0]._lblMoveName.text);
        Assert.True(program._lstCell[0]._bIsOn);
        Assert.InRange(program._lstCell[0]._nTime, 28, 32);
        Assert.False(program._lstCell[1]._bIsOn);
        Assert.InRange(program._lstCell[1]._nTime, 48, 52);
        Assert.Equal(EMove.RESET_YAW, program._lstCell[2]._eCurMove);
        Assert.True(game._goBtn_Play.activeSelf);
    }

    [Fact]
    public void PlayingDrivesTheControlsInOrderThenStops()
    {
        Run("click main.Connect_Port\nwait 0.5");
        // The program is Reset Yaw, Forward for 2.00 s, then a cell with Forward clicked twice and
        // 1.00 s.
        Run("click ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_ResetYaw");
        Run("click ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_Forward\nset ProgramManager._lblTimeBox.text 200\nclick ProgramManager.Set_Time");
        Run("click ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_Forward\nclick ProgramManager.SetMoveArrow_Forward\nset ProgramManager._lblTimeBox.text 100\nclick ProgramManager.Set_Time");
        // Play starts with takeoff; 2 s in, Up is pressed, pitch is 60 and the gauge is between
        // 0.6 and 0.8; a second later play has ended and the record button is back.
        Run("click ProgramManager.ProgramPlayToggle\nwait 0.1");
        Assert.True(program._bIsProgramPlay);
        Assert.Equal(DroneDevice.TAKEOFF, game._RobotConnector2[0].state.modeFlight);
        Run("wait 2");
        Assert.True(game._bIsUp_Click);
        Assert.Equal(60, game._RobotConnector2[0].quad8.pitch);
        Assert.InRange(program._trGauge.localScale.x, 0.6f, 0.8f);
        Run("wait 1");
        Assert.False(game._bIsUp_Click);
        Assert.False(program._bIsProgramPlay);
        Assert.True(game._goBtn_Record.activeSelf);
    }

    [Fact]
    public void LandingEndsPlayAndRecordingWaitsForPlayAndTwin()
    {
        // A 5 s Left cell keeps play running while Landing ends it.
        Run("click ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_Left\nset ProgramManager._lblTimeBox.text 500\nclick ProgramManager.Set_Time");
        Run("click ProgramManager.ProgramPlayToggle\nwait 0.2\nclick main.Landing");
        Assert.False(program._bIsProgramPlay);
        // While playing, REC and Insert do nothing: no cell is added and recording stays off.
        Run("click ProgramManager.ProgramPlayToggle\nclick ProgramManager.REC\npress Insert\nwait\nrelease Insert");
        Assert.True(program._bIsProgramPlay);
        Assert.Single(program._lstCell);
        Assert.False(program._bIsREC);
        // In twin mode both REC and play are refused.
        Run("click GroupControlManager.Mode_Twin\nclick ProgramManager.REC\nclick ProgramManager.ProgramPlayToggle");
        Assert.False(program._bIsProgramPlay);
        Assert.False(program._bIsREC);
    }

    /// <summary>
    /// Starts a bash script without waiting for it: it polls up to 150 times, 0.2 s apart, for a
    /// visible window named Save or Open, then after a second focuses it and runs the given xdotool
    /// keys. It is started before the click that opens the dialog, so it is already polling.
    /// </summary>
    static void AnswerFileDialog(string keys)
    {
        string script = Path.GetTempFileName();
        File.WriteAllText(script, "for i in $(seq 1 150); do w=$(xdotool search --onlyvisible --name 'Save|Open' | head -1); [ -n \"$w\" ] && break; sleep 0.2; done\n"
            + "sleep 1; xdotool windowactivate --sync $w; xdotool windowfocus $w; " + keys + "\n");
        Process.Start(new ProcessStartInfo("bash", script) { UseShellExecute = false });
    }

    [Fact]
    public void ProgramsAreSavedAndLoadedThroughTheFileDialogs()
    {
        string file = Path.Combine(Path.GetTempPath(), "program-" + System.Guid.NewGuid().ToString("N") + ".txt");
        Run("click ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_Backward\nset ProgramManager._lblTimeBox.text 120\nclick ProgramManager.Set_Time");
        Run("click ProgramManager.Add_Cell\nclick ProgramManager.SetMoveArrow_Landing");
        AnswerFileDialog("xdotool type --delay 20 '" + file + "'; xdotool key Return");
        Run("click IOManager.SaveFile");
        // The file is UTF-16: each cell is time, move and on flag, and cells are joined by @,
        // giving 120 BACKWARD 1, then 0 LANDING 1.
        Assert.Equal("120 BACKWARD 1@0 LANDING 1", File.ReadAllText(file, Encoding.Unicode).Trim());

        // The list is changed first, so the asserts show that the load replaced it.
        Run("click ProgramManager.Delete_Cell\nclick ProgramManager._lstCell[0].SelectMark\nclick ProgramManager.SetMoveArrow_Up");
        AnswerFileDialog("xdotool type --delay 20 '" + file + "'; xdotool key Return");
        Run("click IOManager.LoadFile\nwait 0.5");
        Assert.Equal(2, program._lstCell.Count);
        Assert.Equal(EMove.BACKWARD, program._lstCell[0]._eCurMove);
        Assert.Equal(120, program._lstCell[0]._nTime);
        Assert.Equal(EMove.LANDING, program._lstCell[1]._eCurMove);
        Assert.True(program._lstCell[0]._colCell.enabled);

        // A file with the move JUMP loads nothing, and the list stays as it was.
        File.WriteAllText(file, "100 UP 1@50 JUMP 1", Encoding.Unicode);
        AnswerFileDialog("xdotool type --delay 20 '" + file + "'; xdotool key Return");
        Run("click IOManager.LoadFile\nwait 0.5");
        Assert.Equal(2, program._lstCell.Count);
        Assert.Equal(EMove.BACKWARD, program._lstCell[0]._eCurMove);

        // Escape cancels the save, so the file keeps the text written above.
        AnswerFileDialog("xdotool key Escape");
        Run("click IOManager.SaveFile");
        Assert.Equal("100 UP 1@50 JUMP 1", File.ReadAllText(file, Encoding.Unicode));
        File.Delete(file);
    }

    [Fact]
    public void MiniGamesFollowTheDroneAndScore()
    {
        Run("click main.Connect_Port\nwait 0.5\nclick MiniGameManager.MiniGame_OnOff\nwait 1");
        MiniGameManager mini = game._MiniGameManager;
        Assert.True(mini._bIsMiniGame);
        Assert.True(mini._goMiniGame.activeSelf);
        Assert.Equal(1, mini._sprMainGame.alpha);
        // Device tilt pitch 20 turns the camera to 20 degrees on x.
        Run("set main._RobotConnector2[0]._Device.tiltPitch 20\nwait 1");
        Assert.Equal(20, mini._trCam.localEulerAngles.x, 0);
        // A bar–ball contact scores one point.
        Run("contact MiniGameManager._goBar MiniGameManager._goBall\nwait\npart MiniGameManager._goBar MiniGameManager._goBall");
        Assert.Equal("1", mini._lblPointBall.text);

        // The wall game starts with the wall below z 200 and the cube at the drone's tilt; a
        // cube–wall contact shows 1.
        Run("click MiniGameManager.ResetWallGame\nwait 0.1");
        Assert.True(mini._trWall.localPosition.z < 200);
        Assert.Equal(20, mini._trCube.localEulerAngles.x, 0);
        Run("contact MiniGameManager._goCube MiniGameManager._goWall");
        Assert.Equal("1", mini._lblPointBall.text);

        // In the car game, tilt roll 30 turns the car past 10 degrees; a car–ball contact shows 1.
        Run("click MiniGameManager.ResetCarGame\nset main._RobotConnector2[0]._Device.tiltRoll 30\nwait 1");
        Assert.True(mini._trCar.localEulerAngles.y > 10);
        Run("contact MiniGameManager._goCar MiniGameManager._goCarBall");
        Assert.Equal("1", mini._lblPointBall.text);

        // A second of throttle closes the mini game.
        Run("press W\nwait 1\nrelease W");
        Assert.False(mini._bIsMiniGame);
        Assert.False(mini._goMiniGame.activeSelf);
    }

    [Fact]
    public void MiniGameIsRefusedWhileFlyingOrWithMotorsTurning()
    {
        // The mini game is refused while CoDrone II flies and while CoDrone is up after takeoff;
        // three seconds after landing it opens.
        Run("click main.Connect_Port\nwait 0.5\npress LeftShift\nwait\nrelease LeftShift\nwait 2\nclick MiniGameManager.MiniGame_OnOff\nwait 1");
        Assert.False(game._MiniGameManager._bIsMiniGame);
        Run("press Space\nwait\nrelease Space\nwait 3\nclick main.Disconnect_Port\nwait 1\nset main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3\nclick main.ConnectBLE1\nwait 2.1");
        Run("press LeftShift\nwait\nrelease LeftShift\nwait 2\nclick MiniGameManager.MiniGame_OnOff\nwait 1");
        Assert.False(game._MiniGameManager._bIsMiniGame);
        Assert.False(game._MiniGameManager._goMiniGame.activeSelf);
        Run("press Space\nwait\nrelease Space\nwait 3\nclick MiniGameManager.MiniGame_OnOff\nwait 1");
        Assert.True(game._MiniGameManager._bIsMiniGame);
    }
}
