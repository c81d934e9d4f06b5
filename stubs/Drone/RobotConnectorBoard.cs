// Stand-in for the RobotConnectorBoard library: the USB link to the controller board that a
// person holds. Its readings (sticks _LX/_LY/_RX/_RY and _nADC, buttons, RF counters of the
// remotes it hears, port C bits) are what the person does with the physical sticks and
// buttons, so the host sets them; they come through while the board is connected and in
// monitoring mode (Send_DummyCode), else they read centred and released.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RobotConnectorBoard : MonoBehaviour
{
    public event EventHandler OnConnected;
    public event EventHandler OnConnectionFailed;
    public event EventHandler OnDisconnected;
    public event EventHandler OnSearchCompleted;

    public string _strDevicePort = "/dev/ttyACM0";
    public string portName = "";
    public List<string> portNames = new List<string>();
    public bool _opened;
    public bool _bIsMonitoring;

    public int _LX, _LY, _RX, _RY;
    public int _nL1, _nHome, _nPower, _nTrim_U, _nTrim_D, _nTrim_L, _nTrim_R;
    public float _fRFCounter_TakeOff, _fRFCounter_PowerLanding;
    public float _fCon1Count, _fCon2Count, _fCon3Count;
    public string _strPortC = "00000000";
    public int[] _nADC = { 512, 512, 512, 512, 512, 512, 512, 512 };

    public void PortSearch()
    {
        portNames = new List<string>();
        if (_strDevicePort != "") portNames.Add(_strDevicePort);
        if (OnSearchCompleted != null) OnSearchCompleted(this, EventArgs.Empty);
    }

    public void Connect()
    {
        _opened = portName != "" && portName == _strDevicePort;
        if (_opened && OnConnected != null) OnConnected(this, EventArgs.Empty);
        if (!_opened && OnConnectionFailed != null) OnConnectionFailed(this, EventArgs.Empty);
    }

    public void Disconnect()
    {
        if (!_opened) return;
        _opened = false;
        _bIsMonitoring = false;
        if (OnDisconnected != null) OnDisconnected(this, EventArgs.Empty);
    }

    public void Send_DummyCode()
    {
        _bIsMonitoring = _opened;
    }

    void Update()
    {
        if (_opened && _bIsMonitoring) return;
        _LX = _LY = _RX = _RY = 0;
        _nL1 = _nHome = _nPower = _nTrim_U = _nTrim_D = _nTrim_L = _nTrim_R = 0;
        _fRFCounter_TakeOff = _fRFCounter_PowerLanding = 0;
        _fCon1Count = _fCon2Count = _fCon3Count = 0;
        _strPortC = "00000000";
        for (int i = 0; i < _nADC.Length; i++) _nADC[i] = 512;
    }
}
