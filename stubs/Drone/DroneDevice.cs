// Stand-in for a drone itself (Rokit Drone Fighter, CoDrone, CoDrone II): the device behind the
// connector stand-ins. It flies plainly from the commands and sticks it receives: take off to
// hover height, land, stop, climb with throttle, tilt with roll/pitch and drift that way, turn
// with yaw, flip, drain its battery in flight, and keep trims, speed, LED colour and flight counts.
// With its motors off it takes the tilt of the hand that holds it (set through the host).
// Modes use the CoDrone II values. Distances are metres, angles degrees, controls -100..100.
using System;

public class DroneDevice
{
    public const int READY = 16, TAKEOFF = 18, FLIGHT = 19, LANDING = 20;
    const float ROOM = 2f; // the walls stand ROOM metres from the take-off point

    public int mode = READY;
    public int roll, pitch, yaw, throttle;
    public int trimRoll, trimPitch, trimYaw, trimThrottle;
    public int controlSpeed = 3;
    public float angleRoll, anglePitch, angleYaw, gyroRoll, gyroPitch, gyroYaw, gyroBias = 2f;
    public float x, y, height, vx, vy;
    public float tiltRoll, tiltPitch; // how a person holds the drone in the hand, motors off
    public float battery = 100, temperature = 25;
    public float flowX, flowY;
    public float flightTime;
    public int takeOffs, landings, accidents;
    public int ledRed, ledGreen, ledBlue;
    float _fFlipRoll, _fFlipPitch;

    public bool MotorsOn { get { return mode != READY; } }
    public int MotorSpeed { get { return MotorsOn ? (int)Math.Max(0, 2000 + throttle * 10) : 0; } }
    public float Pressure { get { return 101325f - height * 12f; } }

    /// <summary>Starts the motors: a CoDrone climbs to hover height (TAKEOFF), a Rokit flies at once (FLIGHT).</summary>
    public void TakeOff(int toMode = TAKEOFF)
    {
        if (mode != READY || battery <= 0) return;
        mode = toMode;
        takeOffs++;
    }

    public void Land()
    {
        if (mode == TAKEOFF || mode == FLIGHT) mode = LANDING;
    }

    public void Stop()
    {
        if (mode == READY) return;
        if (height > 0.1f) accidents++;
        mode = READY;
        height = 0;
        vx = vy = 0;
    }

    public void Flip(float dRoll, float dPitch)
    {
        if (mode != FLIGHT || _fFlipRoll != 0 || _fFlipPitch != 0) return;
        _fFlipRoll += dRoll;
        _fFlipPitch += dPitch;
    }

    public void Step(float dt)
    {
        float oldRoll = angleRoll, oldPitch = anglePitch, oldYaw = angleYaw;
        float scale = controlSpeed == 1 ? 0.3f : controlSpeed == 2 ? 0.7f : 1f;
        if (mode == TAKEOFF)
        {
            height = Math.Min(0.8f, height + 0.5f * dt);
            if (height >= 0.8f) mode = FLIGHT;
        }
        else if (mode == LANDING)
        {
            height -= 0.4f * dt;
            if (height <= 0)
            {
                height = 0;
                mode = READY;
                landings++;
            }
        }
        else if (mode == FLIGHT)
        {
            height = Math.Max(0.05f, Math.Min(2.5f, height + (throttle + trimThrottle * 0.1f) * scale * 0.01f * dt));
            angleYaw = (angleYaw + (yaw + trimYaw * 0.1f) * scale * 1.8f * dt + 360) % 360;
        }
        bool flying = mode == TAKEOFF || mode == FLIGHT;
        float targetRoll = flying ? (roll + trimRoll * 0.1f) * scale * 0.3f : MotorsOn ? 0 : tiltRoll;
        float targetPitch = flying ? (pitch + trimPitch * 0.1f) * scale * 0.3f : MotorsOn ? 0 : tiltPitch;
        angleRoll += (targetRoll - angleRoll) * Math.Min(1, dt * 8);
        anglePitch += (targetPitch - anglePitch) * Math.Min(1, dt * 8);
        Turn(ref _fFlipRoll, ref angleRoll, dt);
        Turn(ref _fFlipPitch, ref anglePitch, dt);
        if (flying)
        {
            double h = angleYaw * Math.PI / 180;
            float fwd = anglePitch * 0.02f, right = angleRoll * 0.02f;
            vx = (float)(fwd * Math.Cos(h) - right * Math.Sin(h));
            vy = (float)(fwd * Math.Sin(h) + right * Math.Cos(h));
            x = Math.Max(-ROOM, Math.Min(ROOM, x + vx * dt));
            y = Math.Max(-ROOM, Math.Min(ROOM, y + vy * dt));
            flowX += fwd * dt * 1000;
            flowY += right * dt * 1000;
            flightTime += dt;
            battery = Math.Max(0, battery - dt * 0.1f);
            if (battery <= 0) Land();
        }
        gyroRoll = (angleRoll - oldRoll) / dt + gyroBias;
        gyroPitch = (anglePitch - oldPitch) / dt + gyroBias;
        gyroYaw = (((angleYaw - oldYaw + 540) % 360) - 180) / dt + gyroBias;
    }

    static void Turn(ref float remaining, ref float angle, float dt)
    {
        if (remaining == 0) return;
        float turn = Math.Sign(remaining) * Math.Min(Math.Abs(remaining), 720 * dt);
        remaining -= turn;
        angle = (angle + turn + 540) % 360 - 180;
    }

    /// <summary>Distance in mm to the wall in a direction (degrees from the heading), 0 past 1.8 m.</summary>
    public int Range(float direction)
    {
        double h = (angleYaw + direction) * Math.PI / 180;
        double dx = Math.Cos(h), dy = Math.Sin(h);
        double tx = dx > 1e-6 ? (ROOM - x) / dx : dx < -1e-6 ? (-ROOM - x) / dx : double.MaxValue;
        double ty = dy > 1e-6 ? (ROOM - y) / dy : dy < -1e-6 ? (-ROOM - y) / dy : double.MaxValue;
        double d = Math.Min(tx, ty);
        return d > 1.8 ? 0 : (int)(d * 1000);
    }
}
