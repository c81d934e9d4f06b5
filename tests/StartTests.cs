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
        Assert.Equal(game._RobotConnector[0].portNames[0], game._UIPortList.value);
        Assert.Equal("2", game._lblControlModeText.text);
        Assert.True(game._sprLogo_Tortetix.enabled);
        Assert.Equal(1, game._autoAlphaLogo._spr.alpha);
        Assert.Equal("CoDrone DIY", game._UIDroneList.value);
        Assert.Equal(EDroneType.CODRONE2, game._eCurDroneType[0]);
    }
}
