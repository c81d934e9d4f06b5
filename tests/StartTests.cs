/*
 * Checks the connect screen the scene starts on, and what the drone list, the F1 and F2 keys and
 * the device-manager reset change there. Tests read fields of game right after Run scripts, and
 * sharing the "scene" collection keeps them serial with the simulator tests.
 */
using UnityEngine;
using Xunit;

[Collection("scene")]
public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheConnectScreen()
    {
        Assert.Equal(1024, Screen.width);
        Assert.Equal(600, Screen.height);
        Assert.True(game._BtnConnect.activeSelf);
        Assert.False(game._BtnDisconnect.activeSelf);
        // The port list starts on the first port name of connector 0.
        Assert.Equal(game._RobotConnector[0].portNames[0], game._UIPortList.value);
        Assert.Equal("2", game._lblControlModeText.text);
        Assert.True(game._sprLogo_Tortetix.enabled);
        Assert.Equal(1, game._autoAlphaLogo._spr.alpha);
        Assert.Equal("CoDrone DIY", game._UIDroneList.value);
        Assert.Equal(EDroneType.CODRONE2, game._eCurDroneType[0]);
    }

    [Fact]
    public void ChoosingADroneSetsItsTypeBaudRateAndSendInterval()
    {
        // Picking a drone sets type, baud rate and send interval. Rokit gives DRONE_FIGHTER at
        // 57600, CoDrone 115200 with 0.04 s, the BT entry 0.02 s, and MINI reuses CODRONE2 with
        // its own flag.
        Run("set main._UIDroneList.value Rokit Drone");
        Assert.Equal(EDroneType.DRONE_FIGHTER, game._eCurDroneType[0]);
        Assert.Equal(57600, game._RobotConnector[0].baudrate);

        Run("set main._UIDroneList.value CoDrone");
        Assert.Equal(EDroneType.CODRONE, game._RobotConnector[0]._eCurDroneType);
        Assert.Equal(115200, game._RobotConnector[0].baudrate);
        Assert.Equal(0.04f, game._fSandInterval);

        Run("set main._UIDroneList.value CoDrone (BT)");
        Assert.Equal(0.02f, game._fSandInterval);

        Run("set main._UIDroneList.value CoDrone MINI");
        Assert.Equal(EDroneType.CODRONE2, game._eCurDroneType[0]);
        Assert.True(game._bCoDroneMINI);
        Assert.False(game._bCoDroneDIY);
    }

    [Fact]
    public void LanguageKeySwitchesEveryLabelAndCell()
    {
        // A cell is added first so the language switch has a cell to update. Each F1 tap toggles
        // between Chinese sprites and English labels.
        Run("click ProgramManager.Add_Cell\npress F1\nwait\nrelease F1");
        Each_Language pair = game._arrEach_language[0];
        Assert.NotEmpty(game._arrEach_language);
        Assert.True(pair._goChinese.activeSelf);
        Assert.False(pair._goEnglish.activeSelf);
        Each_Cell cell = game._ProgramManager._lstCell[0];
        Assert.True(cell._sprCN_ResetYaw.gameObject.activeSelf);
        Assert.False(cell._lblMoveName.gameObject.activeSelf);
        Assert.True(cell._sprCN_ArrowName.gameObject.activeSelf);

        Run("press F1\nwait\nrelease F1");
        Assert.True(pair._goEnglish.activeSelf);
        Assert.False(cell._sprCN_ResetYaw.gameObject.activeSelf);
        Assert.True(cell._lblOnOff.gameObject.activeSelf);
        Assert.False(cell._sprCN_OnOff.gameObject.activeSelf);
        Assert.Equal(ELanguage.ENGLISH, game._eCurLanguage);
    }

    [Fact]
    public void F2OnTheConnectScreenShowsTheExtraBoardConnects()
    {
        // Each F2 press toggles the logo between y 390 and the origin.
        Run("press F2\nwait 1\nrelease F2");
        Assert.Equal(new Vector3(0, 390, 0), game._autoMove_Logo_Connect.transform.localPosition);
        Run("press F2\nwait 1\nrelease F2");
        Assert.Equal(Vector3.zero, game._autoMove_Logo_Connect.transform.localPosition);
    }

    [Fact]
    public void DeviceManagerButtonIsMovedAsideOnLinux()
    {
        Assert.Equal(new Vector3(152, 50, 0), game._BtnDeviceManager.transform.localPosition);
        // Resetting the device manager button leaves it at 152,50.
        Run("click main.UI_Reset_DeviceManager");
        Assert.Equal(new Vector3(152, 50, 0), game._BtnDeviceManager.transform.localPosition);
    }
}
