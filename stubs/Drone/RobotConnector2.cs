// Stand-in for the RobotConnector2 library: the USB serial link to a CoDrone II / DIY / MINI
// together with the drone behind it (a DroneDevice). Command fields set to 3 by the game are
// sent once a frame and counted down; the drone applies each command when it first arrives.
// The sticks (quad8) go out every frame; the drone answers with the packets the game asks
// for (state, trims and count always; motion, flow, range, altitude as the sensor panels
// choose), and each packet received turns the game's gear (main.ReceivePacket).
using UnityEngine;

public class RobotConnector2 : SerialLink
{
    public class Quad8 { public sbyte roll, pitch, yaw, throttle; }
    public class State { public int battery; public int controlSpeed = 3; public int modeFlight = DroneDevice.READY; }
    public class Trim { public int roll, pitch, yaw, throttle; }
    public class Motion { public float accX, accY, accZ, angleRoll, anglePitch, angleYaw, gyroRoll, gyroPitch, gyroYaw; }
    public class Altitude { public float temperature, pressure, altitude, rangeHeight; }
    public class Range { public int front, left, right; }
    public class Flow { public float x, y; }

    public main _main;
    public DroneDevice _Device = new DroneDevice();

    public int takeoffPressed, landingPressed, stopPressed, trimPressed, clearbiasPressed, SpeedPressed, lightSend, Count;
    public int Flip_Front, Flip_Back, Flip_Left, Flip_Right;
    public int trimRoll, trimPitch, trimYaw, trimThrottle, _nSpeed = 3;
    public byte lightRed, lightGreen, lightBlue;
    public bool _bIsAllSensor = true, _bIsDetailImageFlow, _bIsDetailRange, _bIsDetailAxis, _bIsDetailSensor;

    public Quad8 quad8 = new Quad8();
    public State state = new State();
    public Trim trim = new Trim();
    public Motion motion = new Motion();
    public Altitude altitude = new Altitude();
    public Range range = new Range();
    public Flow flow = new Flow();
    public Vector3 position;
    float _fOldFlowX, _fOldFlowY;

    // a command field counts down each frame it is sent; the drone acts on the first one
    bool Sent(ref int command)
    {
        if (command <= 0) return false;
        command--;
        return command == 2;
    }

    void Update()
    {
        if (!_opened) return;

        if (Sent(ref takeoffPressed)) _Device.TakeOff();
        if (Sent(ref landingPressed)) _Device.Land();
        if (Sent(ref stopPressed)) _Device.Stop();
        if (Sent(ref clearbiasPressed)) _Device.gyroBias = 0;
        if (Sent(ref SpeedPressed)) _Device.controlSpeed = _nSpeed;
        if (Sent(ref trimPressed))
        {
            _Device.trimRoll = trimRoll;
            _Device.trimPitch = trimPitch;
            _Device.trimYaw = trimYaw;
            _Device.trimThrottle = trimThrottle;
        }
        if (Sent(ref lightSend))
        {
            _Device.ledRed = lightRed;
            _Device.ledGreen = lightGreen;
            _Device.ledBlue = lightBlue;
        }
        if (Sent(ref Flip_Front)) _Device.Flip(0, 360);
        if (Sent(ref Flip_Back)) _Device.Flip(0, -360);
        if (Sent(ref Flip_Left)) _Device.Flip(-360, 0);
        if (Sent(ref Flip_Right)) _Device.Flip(360, 0);
        bool bIsCount = Sent(ref Count);

        _Device.roll = quad8.roll;
        _Device.pitch = quad8.pitch;
        _Device.yaw = quad8.yaw;
        _Device.throttle = quad8.throttle;
        _Device.Step(Time.deltaTime);

        Receive_State();
        if (bIsCount)
        {
            _main._CoDronSensorManager.Show_Count((uint)Time.time, (uint)_Device.flightTime, _Device.takeOffs, _Device.landings, _Device.accidents);
            _main.ReceivePacket();
        }
        if (_bIsAllSensor || _bIsDetailAxis) Receive_Motion();
        if (_bIsAllSensor || _bIsDetailImageFlow) Receive_Flow();
        if (_bIsAllSensor || _bIsDetailRange) Receive_Range();
        if (_bIsAllSensor || _bIsDetailSensor) Receive_Altitude();
    }

    void Receive_State()
    {
        state.battery = (int)_Device.battery;
        state.controlSpeed = _Device.controlSpeed;
        state.modeFlight = _Device.mode;
        trim.roll = _Device.trimRoll;
        trim.pitch = _Device.trimPitch;
        trim.yaw = _Device.trimYaw;
        trim.throttle = _Device.trimThrottle;
        position = new Vector3(_Device.x, _Device.y, _Device.height);
        _main.ReceivePacket();
    }

    void Receive_Motion()
    {
        motion.angleRoll = _Device.angleRoll;
        motion.anglePitch = _Device.anglePitch;
        motion.angleYaw = _Device.angleYaw;
        motion.accX = -_Device.anglePitch * 2;
        motion.accY = _Device.angleRoll * 2;
        motion.accZ = 100;
        motion.gyroRoll = _Device.gyroRoll * 10;
        motion.gyroPitch = _Device.gyroPitch * 10;
        motion.gyroYaw = _Device.gyroYaw * 10;
        _main.ReceivePacket();
    }

    void Receive_Flow()
    {
        flow.x = _Device.flowX - _fOldFlowX;
        flow.y = _Device.flowY - _fOldFlowY;
        _fOldFlowX = _Device.flowX;
        _fOldFlowY = _Device.flowY;
        _main.ReceivePacket();
    }

    void Receive_Range()
    {
        range.front = _Device.Range(0);
        range.left = _Device.Range(-90);
        range.right = _Device.Range(90);
        _main.ReceivePacket();
    }

    void Receive_Altitude()
    {
        altitude.temperature = _Device.temperature;
        altitude.pressure = _Device.Pressure;
        altitude.altitude = _Device.height;
        altitude.rangeHeight = _Device.height;
        _main.ReceivePacket();
    }
}
