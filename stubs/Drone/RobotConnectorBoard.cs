// Stand-in for the RobotConnectorBoard library: the USB link to the controller board that a
// person holds. Its readings (sticks _LX/_LY/_RX/_RY and _nADC, buttons, RF counters of the
// remotes it hears, port C bits) are what the person does with the physical sticks and
// buttons, so the host sets them; they come through while the board is connected and in
// monitoring mode (Send_DummyCode), else they read centred and released.
using UnityEngine;

public class RobotConnectorBoard : SerialLink
{
    public bool _bIsMonitoring;

    public int _LX, _LY, _RX, _RY;
    public int _nL1, _nHome, _nPower, _nTrim_U, _nTrim_D, _nTrim_L, _nTrim_R;
    public float _fRFCounter_TakeOff, _fRFCounter_PowerLanding;
    public float _fCon1Count, _fCon2Count, _fCon3Count;
    public string _strPortC = "00000000";
    public int[] _nADC = { 512, 512, 512, 512, 512, 512, 512, 512 };

    protected override void Closed()
    {
        _bIsMonitoring = false;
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
