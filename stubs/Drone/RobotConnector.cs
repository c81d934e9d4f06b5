// Stand-in for the RobotConnector library: the USB serial link to a Rokit Drone Fighter (its
// control packets carry game, trim and mode events) and to the CoDrone BLE link board, together
// with the devices behind them (a DroneDevice, the board's BLE scan of the CoDrones nearby).
// The device answers what the game sends; what no code produces (where the device is plugged in,
// the drones in radio range, a drone leaving range) is set through the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RobotConnector : SerialLink
{
    public class MotorData { public int forward; public int reverse; }
    public class StateData { public int battery; public int modePetrone = 16; }
    public class DeviceData { public string DeviceName = ""; public int Rssi; public int DeviceNumber = 255; }

    // the USB link
    public int baudrate = 115200;
    public int ConnectOk;
    public EDroneType _eCurDroneType;

    // Rokit Drone Fighter
    public DroneDevice _Device = new DroneDevice();
    public int _nBattery, _nEnergy = 6, _nMissile = 10, _nFlightStatus, _nTeam;
    public int _nLastEvent, _nItem, _nHeadMode = 224, _nSkill = 208;

    // CoDrone over the BLE link board
    public List<string> _lstNearbyDrone = new List<string> { "PETRONE_5A3C -58", "PETRONE_9F10 -71" };
    public bool _bInRange = true;
    public DeviceData[] Devices = new DeviceData[6];
    public int Scanning, ScanStop, LinkStateConnected, LinkStateDisconnect;
    public int FirmwareMainVersion = 3, FirmwareSubVersion = 7;
    public StateData State = new StateData();
    public MotorData[] Motor = new MotorData[4];
    public int AngleRoll, AnglePitch, AngleYaw, AccX, AccY, AccZ, GyroRoll, GyroPitch, GyroYaw;
    public int RangeBottom, Pressure, PressureTemperature, FlowX, FlowY;
    public int TrimRoll, TrimPitch, TrimYaw, TrimThrottle;
    public int TrimRollSet, TrimPitchSet, TrimYawSet, TrimThrottleSet, TrimSet, initTrim;
    float _fScanTime;
    bool _bIsMiniGame;

    void Awake()
    {
        for (int i = 0; i < Devices.Length; i++) Devices[i] = new DeviceData();
        for (int i = 0; i < Motor.Length; i++) Motor[i] = new MotorData();
    }

    // every port where a drone is plugged in, as the serial port list of the PC shows them
    protected override List<string> ListPorts()
    {
        return FindObjectsOfType(typeof(RobotConnector)).Cast<RobotConnector>()
            .Select(c => c._strDevicePort).Where(p => p != "").Distinct().OrderBy(p => p).ToList();
    }

    protected override void Opened()
    {
        ConnectOk = _eCurDroneType == EDroneType.DRONE_FIGHTER ? 1 : 0;
    }

    protected override void Closed()
    {
        ConnectOk = 0;
        LinkStateConnected = 0;
        Scanning = 0;
    }

    // Rokit control packet: sticks and one event byte; the drone answers with its status.
    public void SerialWrite(int roll, int pitch, int yaw, int throttle, byte gameEvent)
    {
        if (!_opened) return;
        SetControl(roll, pitch, yaw, throttle);
        if (throttle > 0) _Device.TakeOff(DroneDevice.FLIGHT);
        if (gameEvent != 0 && gameEvent != _nLastEvent) ApplyEvent(gameEvent);
        _nLastEvent = gameEvent;
        _nBattery = (int)(_Device.battery * 2);
        _nFlightStatus = _Device.MotorsOn ? 1 : 0;
        ReadImu();
    }

    void ApplyEvent(byte gameEvent)
    {
        switch (gameEvent)
        {
            case 16: if (_nMissile > 0) _nMissile--; _nItem = gameEvent; break;
            case 17: case 18: case 19: case 20: case 21: _nItem = gameEvent; break;
            case 161: _Device.Land(); break;
            case 177: _Device.angleYaw = 0; break;
            case 129: _Device.trimPitch--; break;
            case 130: _Device.trimPitch++; break;
            case 131: _Device.trimYaw++; break;
            case 132: _Device.trimYaw--; break;
            case 133: _Device.trimRoll--; break;
            case 134: _Device.trimRoll++; break;
            case 192: _nTeam = 0; break;
            case 193: _nTeam = 1; break;
            case 208: case 209: _nSkill = gameEvent; break;
            case 224: case 225: _nHeadMode = gameEvent; break;
        }
        ReadTrim();
    }

    void SetControl(int roll, int pitch, int yaw, int throttle)
    {
        _Device.roll = Math.Max(-100, Math.Min(100, roll));
        _Device.pitch = Math.Max(-100, Math.Min(100, pitch));
        _Device.yaw = Math.Max(-100, Math.Min(100, yaw));
        _Device.throttle = Math.Max(-100, Math.Min(100, throttle));
    }

    // CoDrone: the link board scans for drones in range, then links to one of them.
    public void BleDiscovery()
    {
        if (!_opened || Scanning == 1) return;
        Scanning = 1;
        ScanStop = 0;
        _fScanTime = 0;
        foreach (DeviceData d in Devices)
        {
            d.DeviceName = "";
            d.DeviceNumber = 255;
        }
    }

    public void BleConnect(int index)
    {
        if (!_opened || Devices[index].DeviceNumber == 255 || !_bInRange) return;
        LinkStateConnected = 1;
        LinkStateDisconnect = 0;
        ConnectOk = 1;
        TrimRollSet = _Device.trimRoll;
        TrimPitchSet = _Device.trimPitch;
        TrimYawSet = _Device.trimYaw;
        TrimThrottleSet = _Device.trimThrottle;
        initTrim = 1;
        TrimSet = 1;
        ReadTrim();
    }

    public void BleDisconnect()
    {
        if (LinkStateConnected == 0) return;
        _Device.Stop();
        LinkStateConnected = 0;
        ConnectOk = 0;
        TrimSet = 0;
    }

    public void SerialWriteBle(int roll, int pitch, int yaw, int throttle)
    {
        if (LinkStateConnected == 1) SetControl(roll, pitch, yaw, throttle);
    }

    public void TakeOff() { if (LinkStateConnected == 1) _Device.TakeOff(); }
    public void Landing() { if (LinkStateConnected == 1) _Device.Land(); }
    public void Stop() { if (LinkStateConnected == 1) _Device.Stop(); }
    public void Abort_TakeOff() { if (_Device.mode == DroneDevice.TAKEOFF) _Device.Stop(); }
    public void SetPetroneMode(int mode) { if (LinkStateConnected == 1) State.modePetrone = mode; }
    public void SetGyro() { if (LinkStateConnected == 1) _Device.gyroBias = 0; }
    public void MiniGameOn() { _bIsMiniGame = true; }
    public void MiniGameOff() { _bIsMiniGame = false; }

    public void SetLedAll(int mode, int red, int green, int blue, int interval, int mode2, int red2, int green2, int blue2, int interval2)
    {
        if (LinkStateConnected == 0) return;
        _Device.ledRed = red;
        _Device.ledGreen = green;
        _Device.ledBlue = blue;
    }

    public void SetTrim(int roll, int pitch, int yaw, int throttle)
    {
        if (LinkStateConnected == 0) return;
        _Device.trimRoll = roll;
        _Device.trimPitch = pitch;
        _Device.trimYaw = yaw;
        _Device.trimThrottle = throttle;
        ReadTrim();
    }

    // requests: the drone answers with the asked data (9 state, 14 motors, 20 range and pressure)
    public void GetFlow()
    {
        FlowX = (int)_Device.flowX;
        FlowY = (int)_Device.flowY;
    }

    public void GetImu() { ReadImu(); }

    public void send(int request)
    {
        if (request == 9)
        {
            State.battery = (int)_Device.battery;
            ReadTrim();
        }
        else if (request == 14)
        {
            ReadMotor();
        }
        else if (request == 20)
        {
            ReadImu();
            RangeBottom = (int)(_Device.height * 1000);
            Pressure = (int)((101325f - _Device.Pressure) / 12f * 1000);
            PressureTemperature = (int)(_Device.temperature * 100);
        }
    }

    void ReadImu()
    {
        AngleRoll = (int)_Device.angleRoll;
        AnglePitch = (int)_Device.anglePitch;
        AngleYaw = (int)_Device.angleYaw;
        AccX = (int)(-_Device.anglePitch * 70);
        AccY = (int)(_Device.angleRoll * 70);
        AccZ = 4096;
        GyroRoll = (int)(_Device.gyroRoll * 182.044f);
        GyroPitch = (int)(_Device.gyroPitch * 182.044f);
        GyroYaw = (int)(_Device.gyroYaw * 182.044f);
    }

    void ReadMotor()
    {
        foreach (MotorData m in Motor) m.forward = _Device.MotorSpeed;
    }

    void ReadTrim()
    {
        TrimRoll = _Device.trimRoll;
        TrimPitch = _Device.trimPitch;
        TrimYaw = _Device.trimYaw;
        TrimThrottle = _Device.trimThrottle;
    }

    void Update()
    {
        if (!_opened) return;
        if (Scanning == 1)
        {
            _fScanTime += Time.deltaTime;
            if (_fScanTime >= 2f) FinishScan();
        }
        if (LinkStateConnected == 1 && !_bInRange)
        {
            _Device.Stop();
            LinkStateConnected = 0;
            LinkStateDisconnect = 1;
            ConnectOk = 0;
        }
        if (_eCurDroneType == EDroneType.DRONE_FIGHTER || LinkStateConnected == 1) _Device.Step(Time.deltaTime);
        if (LinkStateConnected == 1) ReadMotor(); // a linked CoDrone keeps reporting its motors
        if (_bIsMiniGame) ReadImu();
    }

    void FinishScan()
    {
        Scanning = 0;
        ScanStop = 1;
        for (int i = 0; i < _lstNearbyDrone.Count && i < Devices.Length; i++)
        {
            string[] drone = _lstNearbyDrone[i].Split(' ');
            Devices[i].DeviceName = drone[0];
            Devices[i].Rssi = (int.Parse(drone[1]) + 65536) % 65536;
            Devices[i].DeviceNumber = i;
        }
    }
}
