/*
 * Drives the connect and disconnect flow for each drone type through host commands and checks the
 * UI and connector state left behind. Each test picks a drone in the drone list, or keeps the
 * list's current selection, which opens RobotConnector2. It then clicks Connect_Port, waits, and
 * reads fields on the shared game object. The BLE test also seeds PlayerPrefs, which GameTest
 * points at a fresh file for each test, so the bookmark lasts only for that test.
 */
using UnityEngine;
using Xunit;

[Collection("scene")]
public class ConnectTests : GameTest
{
    [Fact]
    public void RokitConnectsSlidesTheControlsInAndDisconnects()
    {
        // With no port chosen, the group label for slot 0 reads /dev/ttyUSB0 once Rokit connects.
        Run("set main._UIDroneList.value Rokit Drone\nclick main.Connect_Port\nwait 1");
        Assert.Equal("/dev/ttyUSB0", game._GroupControlManager._UILblPortName[0].text);
        Assert.Equal(1, game._RobotConnector[0].ConnectOk);
        Assert.True(game._BtnDisconnect.activeSelf);
        // The control panel sits at the local origin after connect and at x = -780 after
        // disconnect; both are read after a one-second wait.
        Assert.Equal(Vector3.zero, game._autoMoveControl.transform.localPosition);
        Assert.True(game._goGameUIBox.activeSelf);
        Assert.Equal("Reset Yaw", game._lblResetYaw.text);

        Run("click main.Disconnect_Port\nwait 1");
        Assert.False(game._RobotConnector[0]._opened);
        Assert.True(game._BtnConnect.activeSelf);
        Assert.Equal("_", game._GroupControlManager._UILblPortName[0].text);
        Assert.Equal(new Vector3(-780, 0, 0), game._autoMoveControl.transform.localPosition);
    }

    [Fact]
    public void CoDroneConnectsItsLinkBoardAndScans()
    {
        // A plain wait runs one frame, after which the BLE select panel is up and a scan has
        // started.
        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait");
        Assert.True(game._RobotConnector[0]._opened);
        Assert.True(game._goCoDroneUIBox.activeSelf);
        Assert.True(game._goBLESelectSet.activeSelf);
        Assert.Equal(1, game._RobotConnector[0].Scanning);
        Assert.Equal("Take Off", game._lblResetYaw.text);
    }

    [Fact]
    public void CoDroneTwoConnectsWithItsOwnUI()
    {
        // No drone is set, so the list's current selection is used; the asserts show it opens
        // RobotConnector2 slot 0 and its gear, speed and position UI.
        Run("click main.Connect_Port\nwait 1");
        Assert.True(game._RobotConnector2[0]._opened);
        Assert.True(game._trGear.gameObject.activeSelf);
        Assert.True(game._goBtnSpeed.activeSelf);
        Assert.True(game._goPositionXYZ.activeSelf);
        Assert.Equal("     Disconnect", game._lblDisconnect.text);
        Assert.True(game._bIsSetUI);

        Run("click main.Disconnect_Port\nwait 1");
        Assert.False(game._RobotConnector2[0]._opened);
        Assert.False(game._bIsSetUI);
    }

    [Fact]
    public void EmptyPortSearchesThePortsAgain()
    {
        // An empty port value leaves _bIsConnecting false, and the list is filled again with
        // /dev/ttyUSB0.
        Run("set main._UIPortList.value \"\"\nclick main.Connect_Port\nwait 0.5");
        Assert.False(game._bIsConnecting[0]);
        Assert.Equal("/dev/ttyUSB0", game._UIPortList.value);

        // Clearing the first connector's device port makes the next search leave that port out of
        // the list.
        Run("set RobotConnector1._strDevicePort \"\"\nclick main.Search_Ports\nwait 0.5");
        Assert.DoesNotContain("/dev/ttyUSB0", game._UIPortList.items);
    }

    [Fact]
    public void CoDroneTwoThatDoesNotOpenShowsFailForFiveSeconds()
    {
        // With the CoDrone II connector's device port cleared the port does not open, so the label
        // reads Fail and the fail icon fades in.
        Run("set RobotConnector2_1._strDevicePort \"\"\nclick main.Connect_Port\nwait 1");
        Assert.False(game._RobotConnector2[0]._opened);
        Assert.Equal("Fail", game._lblDisconnect.text);
        Assert.True(game._iconConnectFail.gameObject.activeSelf);
        Assert.True(game._iconConnectFail._spr.alpha > 0);
        // At 1 s the icon is up; at 1 + 4.5 = 5.5 s it is hidden.
        Run("wait 4.5");
        Assert.False(game._iconConnectFail.gameObject.activeSelf);
    }

    [Fact]
    public void CoDroneBleScanConnectBookmarkAndReconnect()
    {
        PlayerPrefs.SetString("BookMark", "PETRONE_9F10_B");
        Run("set main._UIDroneList.value CoDrone\nclick main.Connect_Port\nwait 3");
        Assert.True(game._goBLE_Button[1].activeSelf);
        Assert.False(game._goBLE_Button[2].activeSelf);
        Assert.Equal("CODRONE_9F10", game._lblBLE_Name[1].text);
        Assert.Equal("-71", game._lblBLE_Distance[1].text);

        // ConnectBLE2 picks button index 1; 2.1 s later the link is up and the bookmark is
        // rewritten without its suffix.
        Run("click main.ConnectBLE2\nwait 2.1");
        Assert.Equal(1, game._RobotConnector[0].LinkStateConnected);
        Assert.Equal("CODRONE_9F10", game._lblSelectedBLE_Name.text);
        Assert.Equal("PETRONE_9F10", PlayerPrefs.GetString("BookMark"));
        // Five seconds later the selected name gains a version suffix.
        Run("wait 5");
        Assert.Equal("CODRONE_9F10   v3.7", game._lblSelectedBLE_Name.text);

        // After reconnecting, the saved bookmark marks button 1 and fills the my-drone label, so
        // ConnectMyDrone links without picking from the list.
        Run("click main.Disconnect_Port\nwait 1\nclick main.Connect_Port\nwait 3");
        Assert.True(game._sprBookMark[1].enabled);
        Assert.False(game._sprBookMark[0].enabled);
        Assert.Equal("CODRONE_9F10", game._lblMyDrone.text);
        Run("click main.ConnectMyDrone\nwait 2.1");
        Assert.Equal(1, game._RobotConnector[0].LinkStateConnected);

        // Toggling _bInRange off and on shows the red disconnect box; 2.1 s later the link is back
        // and the box is hidden.
        Run("set RobotConnector1._bInRange False\nwait\nset RobotConnector1._bInRange True\nwait");
        Assert.True(game._sprDisconnectRedBox.enabled);
        Run("wait 2.1");
        Assert.Equal(1, game._RobotConnector[0].LinkStateConnected);
        Assert.False(game._sprDisconnectRedBox.enabled);
    }
}
