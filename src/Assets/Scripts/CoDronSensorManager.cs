/*
 * Drives a drone sensor dashboard and relays a few UI controls to the connected drone. Each frame,
 * Update reads trim, optical flow, motor, motion, temperature, pressure and range values from one
 * of two connectors, chosen by _main._eCurDroneType[0], and writes them to labels, sprites and
 * transforms. The four detail toggles are mutually exclusive, and ChangeDetailSensor copies their
 * state onto the sprites and _RobotConnector20. LED sliders are sent a short delay after release.
 * The bottom-sensor box converts between the averaged bottom range and a 10–150 cm altitude
 * slider.
 */
using UnityEngine;

public class CoDronSensorManager : MonoBehaviour {

    public main _main;

    public MiniGameManager _MiniGameManager;

    public RobotConnector _RobotConnector0;
    public RobotConnector2 _RobotConnector20;

    public UILabel _lblTrim_Roll, _lblTrim_Pitch, _lblTrim_Yaw, _lblTrim_Throttle;

    public UISlider _slRed, _slGreen, _slBlue;

    public UILabel _lblMotorFL, _lblMotorFR, _lblMotorBL, _lblMotorBR;
    public UILabel _lblRotationFL, _lblRotationFR, _lblRotationBL, _lblRotationBR;
    public AutoRotate _rotRotorFL, _rotRotorFR, _rotRotorBL, _rotRotorBR;

    public Transform _trImageFlow, _trImageFlowX, _trImageFlowY;
    public int _nFlowX, _nFlowY;

    public Transform _trAccX, _trAccY, _trAccZ;
    public Transform _trAngX, _trAngY, _trAngZ;
    public Transform _trGyrX, _trGyrY, _trGyrZ;

    public UISprite _sprWarningBatt;
    public UILabel _lblTemperature;
    public UILabel _lblPressure;
    public UILabel _lblBottom;
    public UILabel _lblFront;
    public UILabel _lblLeft;
    public UILabel _lblRight;
    public UISprite _sprFront, _sprLeft, _sprRight;

    /// <summary>
    /// Ring buffer of the last 40 bottom-range samples, written at _nRangeBottomCount; it starts as
    /// zeros, so the average ramps up over the first 40 frames.
    /// </summary>
    public int[] _nRangeBottom = new int[40];
    /// <summary>
    /// Rounded mean of every slot in _nRangeBottom, recomputed each frame by Update_ShowPressure
    /// and read by On_BottomSensorBox.
    /// </summary>
    public int _nTotalRangeBottom;
    public int _nRangeBottomCount = 0;
    /// <summary>
    /// How many adjacent pairs in _nRangeBottom were equal on the last check; 39 means all 40
    /// samples are identical.
    /// </summary>
    public int _nChangeCheckCount = 0;

    public bool _bIsBottomSensor;

    public GameObject _goBottomSensorBox;

    public bool _bIsBottomSensorControll;

    public UIScrollBar _scrAltSlide;
    public UILabel _lblAlt;
    /// <summary>
    /// Target altitude in whole centimetres, taken from the slider by ChangeAltSlide.
    /// </summary>
    public int _nTargetAlt;

    /// <summary>
    /// True when no detail view is open; the flow display only updates for CODRONE2 when this or
    /// _bIsDetailImageFlow is set.
    /// </summary>
    public bool _bIsAllSensor = true;

    public bool _bIsDetailImageFlow;
    public bool _bIsDetailRange;
    public bool _bIsDetailAxis;
    public bool _bIsDetailSensor;

    public UISprite _sprDetailImageFlow;
    public UISprite _sprDetailDetailRange;
    public UISprite _sprDetailDetailAxis;
    public UISprite _sprDetailDetailSensor;

    // Use this for initialization
    void Start () {
        // The box is hidden at start, and ChangeDetailSensor pushes the initial flags to the
        // sprites and connector so both start in step.
        _goBottomSensorBox.SetActive(false);

        ChangeDetailSensor();
    }

    /// <summary>
    /// Slider values 0–1 become 0–255 by flooring, e.g. 0.5 gives 127. CODRONE2 takes the colour
    /// through fields on _RobotConnector20 with lightSend set to 3; other types get one SetLedAll
    /// call that repeats the same RGB twice among fixed arguments.
    /// </summary>
    public void ChangeLED () {
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            _RobotConnector20.lightSend = 3;
            _RobotConnector20.lightRed = (byte)Mathf.Floor (_slRed.value * 255);
            _RobotConnector20.lightGreen = (byte)Mathf.Floor (_slGreen.value * 255);
            _RobotConnector20.lightBlue = (byte)Mathf.Floor (_slBlue.value * 255);
        }
        else
        {
            _RobotConnector0.SetLedAll (17, (int)Mathf.Floor (_slRed.value * 255), (int)Mathf.Floor (_slGreen.value * 255), (int)Mathf.Floor (_slBlue.value * 255), 255, 65, (int)Mathf.Floor (_slRed.value * 255), (int)Mathf.Floor (_slGreen.value * 255), (int)Mathf.Floor (_slBlue.value * 255), 255);
        }
    }

    public void PressLED () {
        // Cancels any send scheduled by ReleaseLED, so a press within 0.1 s of the last release
        // drops that pending update.
        CancelInvoke ("ChangeLED");
    }

    public void ReleaseLED () {
        // Sends the colour 0.1 s after the slider is released rather than on every drag step.
        Invoke ("ChangeLED", 0.1f);
    }

    /// <summary>
    /// Each detail toggle follows the same pattern: turning one on clears the other three and
    /// _bIsAllSensor, and turning it off restores _bIsAllSensor. ChangeDetailSensor must run last
    /// so the sprites and connector see the final flags.
    /// </summary>
    public void OnOffDetailImageFlow () {
        _bIsDetailImageFlow = !_bIsDetailImageFlow;

        if (_bIsDetailImageFlow == true)
        {
            _bIsAllSensor = false;

            _bIsDetailRange = false;
            _bIsDetailAxis = false;
            _bIsDetailSensor = false;

            _MiniGameManager.MiniGame_Off ();
        }
        else
        {
            _bIsAllSensor = true;
        }

        ChangeDetailSensor();
    }

    public void OnOffDetailRange () {
        _bIsDetailRange = !_bIsDetailRange;

        if (_bIsDetailRange == true)
        {
            _bIsAllSensor = false;

            _bIsDetailImageFlow = false;
            _bIsDetailAxis = false;
            _bIsDetailSensor = false;

            _MiniGameManager.MiniGame_Off ();
        }
        else
        {
            _bIsAllSensor = true;
        }

        ChangeDetailSensor();
    }

    public void OnOffDetailAxis () {
        _bIsDetailAxis = !_bIsDetailAxis;

        if (_bIsDetailAxis == true)
        {
            _bIsAllSensor = false;

            _bIsDetailImageFlow = false;
            _bIsDetailRange = false;
            _bIsDetailSensor = false;
        }
        else
        {
            _bIsAllSensor = true;
        }

        ChangeDetailSensor();
    }

    public void OnOffDetailSensor () {
        _bIsDetailSensor = !_bIsDetailSensor;

        if (_bIsDetailSensor == true)
        {
            _bIsAllSensor = false;

            _bIsDetailImageFlow = false;
            _bIsDetailRange = false;
            _bIsDetailAxis = false;

            _MiniGameManager.MiniGame_Off ();
        }
        else
        {
            _bIsAllSensor = true;
        }

        ChangeDetailSensor();
    }

    /// <summary>
    /// Writes the flags to _RobotConnector20 whatever the drone type, so that connector always
    /// mirrors the current view.
    /// </summary>
    private void ChangeDetailSensor () {
        _sprDetailImageFlow.enabled = _bIsDetailImageFlow;
        _sprDetailDetailRange.enabled = _bIsDetailRange;
        _sprDetailDetailAxis.enabled = _bIsDetailAxis;
        _sprDetailDetailSensor.enabled = _bIsDetailSensor;

        _RobotConnector20._bIsDetailImageFlow = _bIsDetailImageFlow;
        _RobotConnector20._bIsDetailRange = _bIsDetailRange;
        _RobotConnector20._bIsDetailAxis = _bIsDetailAxis;
        _RobotConnector20._bIsDetailSensor = _bIsDetailSensor;

        _RobotConnector20._bIsAllSensor = _bIsAllSensor;
    }

    /// <summary>
    /// Display steps run in a fixed order; Update_ShowPressure also refills the range buffer and
    /// schedules or cancels NoBottomSensor.
    /// </summary>
    void Update () {
        Update_ShowTrim ();

        Update_ShowImageFlow ();

        Update_ShowMotorSensor ();

        Update_ShowMeasurement ();

        Update_ShowPressure ();

        Update_Key_Func ();
    }

    public void Update_ShowTrim ()
    {
        // CODRONE2 reads a trim struct; any other type reads flat Trim properties on
        // _RobotConnector0.
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            _lblTrim_Roll.text = _RobotConnector20.trim.roll.ToString ();
            _lblTrim_Pitch.text = _RobotConnector20.trim.pitch.ToString ();
            _lblTrim_Yaw.text = _RobotConnector20.trim.yaw.ToString ();
            _lblTrim_Throttle.text = _RobotConnector20.trim.throttle.ToString ();
        }
        else
        {
            _lblTrim_Roll.text = _RobotConnector0.TrimRoll.ToString ();
            _lblTrim_Pitch.text = _RobotConnector0.TrimPitch.ToString ();
            _lblTrim_Yaw.text = _RobotConnector0.TrimYaw.ToString ();
            _lblTrim_Throttle.text = _RobotConnector0.TrimThrottle.ToString ();
        }
    }

    // 하부 이미지 센서
    // 코드론 2.0
    private void Update_ShowImageFlow () {
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            // CODRONE2 flow is accumulated: a tenth of each reading, rounded, is subtracted, with
            // flow.x moving Y and flow.y moving X. Values leaving -48..50 wrap by 100, e.g. 45
            // minus round(-8) is 53, which becomes -47.
            if (_bIsDetailImageFlow || _bIsAllSensor)
            {
                _nFlowY = _nFlowY - (int)Mathf.Round (_RobotConnector20.flow.x * 0.1f);
                _nFlowX = _nFlowX - (int)Mathf.Round (_RobotConnector20.flow.y * 0.1f);
                if (_nFlowX < -48)
                {
                    _nFlowX = _nFlowX + 100;
                }
                else if (_nFlowX > 50)
                {
                    _nFlowX = _nFlowX - 100;
                }

                if (_nFlowY < -48)
                {
                    _nFlowY = _nFlowY + 100;
                }
                else if (_nFlowY > 50)
                {
                    _nFlowY = _nFlowY - 100;
                }
            }
        }

        // 코드론 1.0
        if (_main._eCurDroneType[0] != EDroneType.CODRONE2)
        {
            // Older drones give an absolute flow, reduced modulo 100 and shifted by 50 toward
            // zero. FlowX 230 gives 30, then -20; FlowX -30 gives 20. A zero remainder gives -50,
            // clamped to -48 to match the wrap limit above.
            _nFlowX = (int)Mathf.Round (_RobotConnector0.FlowX % 100);
            _nFlowY = (int)Mathf.Round (_RobotConnector0.FlowY % 100);

            if (_nFlowX < 0)
            {
                _nFlowX += 50;
            }
            else
            {
                _nFlowX -= 50;
            }
            if (_nFlowX == -50)
            {
                _nFlowX = -48;
            }

            if (_nFlowY < 0)
            {
                _nFlowY += 50;
            }
            else
            {
                _nFlowY -= 50;
            }
            if (_nFlowY == -50)
            {
                _nFlowY = -48;
            }
        }

        // Both markers move opposite to the flow value: the X marker slides along y=50 and the Y
        // marker along x=-50.
        _trImageFlowX.localPosition = new Vector3 (-_nFlowX, 50, 0);
        _trImageFlowY.localPosition = new Vector3 (-50, -_nFlowY, 0);
    }

    private void Update_ShowMotorSensor () {
        // Always reads _RobotConnector0 whatever the drone type. Index 0 is front-left, 1
        // front-right, 3 back-left and 2 back-right, and each label shows forward plus reverse.
        _lblMotorFL.text = (_RobotConnector0.Motor[0].forward + _RobotConnector0.Motor[0].reverse).ToString ();
        _lblMotorFR.text = (_RobotConnector0.Motor[1].forward + _RobotConnector0.Motor[1].reverse).ToString ();
        _lblMotorBL.text = (_RobotConnector0.Motor[3].forward + _RobotConnector0.Motor[3].reverse).ToString ();
        _lblMotorBR.text = (_RobotConnector0.Motor[2].forward + _RobotConnector0.Motor[2].reverse).ToString ();

        // FL  정/정
        // CW
        if (_RobotConnector0.Motor[0].forward > _RobotConnector0.Motor[0].reverse)
        {
            _lblRotationFL.text = "CW";
            _rotRotorFL._Speed = -200;
        }
        // CCW
        else if (_RobotConnector0.Motor[0].forward < _RobotConnector0.Motor[0].reverse)
        {
            _lblRotationFL.text = "CCW";
            _rotRotorFL._Speed = 200;
        }
        // -
        else if (_RobotConnector0.Motor[0].forward == _RobotConnector0.Motor[0].reverse)
        {
            _lblRotationFL.text = "-";
            _rotRotorFL._Speed = 0;
        }

        // FR  정/정
        // CCW
        if (_RobotConnector0.Motor[1].forward > _RobotConnector0.Motor[1].reverse)
        {
            _lblRotationFR.text = "CCW";
            _rotRotorFR._Speed = 200;
        }
        // CW
        else if (_RobotConnector0.Motor[1].forward < _RobotConnector0.Motor[1].reverse)
        {
            _lblRotationFR.text = "CW";
            _rotRotorFR._Speed = -200;
        }
        // -
        else if (_RobotConnector0.Motor[1].forward == _RobotConnector0.Motor[1].reverse)
        {
            _lblRotationFR.text = "-";
            _rotRotorFR._Speed = 0;
        }

        // BL  역/역
        // CCW
        if (_RobotConnector0.Motor[3].forward > _RobotConnector0.Motor[3].reverse)
        {
            _lblRotationBL.text = "CCW";
            _rotRotorBL._Speed = 200;
        }
        // CW
        else if (_RobotConnector0.Motor[3].forward < _RobotConnector0.Motor[3].reverse)
        {
            _lblRotationBL.text = "CW";
            _rotRotorBL._Speed = -200;
        }
        // -
        else if (_RobotConnector0.Motor[3].forward == _RobotConnector0.Motor[3].reverse)
        {
            _lblRotationBL.text = "-";
            _rotRotorBL._Speed = 0;
        }

        // BR  역/역
        // CW
        if (_RobotConnector0.Motor[2].forward > _RobotConnector0.Motor[2].reverse)
        {
            _lblRotationBR.text = "CW";
            _rotRotorBR._Speed = -200;
        }
        // CCW
        else if (_RobotConnector0.Motor[2].forward < _RobotConnector0.Motor[2].reverse)
        {
            _lblRotationBR.text = "CCW";
            _rotRotorBR._Speed = 200;
        }
        // -
        else if (_RobotConnector0.Motor[2].forward == _RobotConnector0.Motor[2].reverse)
        {
            _lblRotationBR.text = "-";
            _rotRotorBR._Speed = 0;
        }
    }

    // 가속도 각도 자이로
    private void Update_ShowMeasurement () {
        float fX;
        float fY;
        float fZ;

        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            // Acceleration becomes an x-scale clamped to ±0.5, so CODRONE2 readings saturate at
            // ±100. The bar flips direction for negative values.
            fX = _RobotConnector20.motion.accX * 0.005f;
            fY = _RobotConnector20.motion.accY * 0.005f;
            fZ = _RobotConnector20.motion.accZ * 0.005f;
            if (fX > 0.5f)
            {
                fX = 0.5f;
            }
            else if (fX < -0.5f)
            {
                fX = -0.5f;
            }
            if (fY > 0.5f)
            {
                fY = 0.5f;
            }
            else if (fY < -0.5f)
            {
                fY = -0.5f;
            }
            if (fZ > 0.5f)
            {
                fZ = 0.5f;
            }
            else if (fZ < -0.5f)
            {
                fZ = -0.5f;
            }
            _trAccX.localScale = new Vector3 (fX, 1, 1);
            _trAccY.localScale = new Vector3 (fY, 1, 1);
            _trAccZ.localScale = new Vector3 (fZ, 1, 1);
            _trAngX.localEulerAngles = new Vector3 (0, 0, -_RobotConnector20.motion.anglePitch);
            _trAngY.localEulerAngles = new Vector3 (0, 0, -_RobotConnector20.motion.angleRoll);
            _trAngZ.localEulerAngles = new Vector3 (0, 0, _RobotConnector20.motion.angleYaw);
            // Gyro rates are divided by -10 to get a needle angle; the yaw line negates again, so
            // yaw keeps the sign of the reading.
            _trGyrX.localEulerAngles = new Vector3 (0, 0, _RobotConnector20.motion.gyroPitch / -10.0f);
            _trGyrY.localEulerAngles = new Vector3 (0, 0, _RobotConnector20.motion.gyroRoll / -10.0f);
            _trGyrZ.localEulerAngles = new Vector3 (0, 0, -_RobotConnector20.motion.gyroYaw / -10.0f);
        }
        else
        {
            // Older drones use a smaller factor, saturating at ±2000 raw, and every angle, yaw
            // included, is negated.
            fX = _RobotConnector0.AccX * 0.00025f;
            fY = _RobotConnector0.AccY * 0.00025f;
            fZ = _RobotConnector0.AccZ * 0.00025f;
            if (fX > 0.5f)
            {
                fX = 0.5f;
            }
            else if (fX < -0.5f)
            {
                fX = -0.5f;
            }
            if (fY > 0.5f)
            {
                fY = 0.5f;
            }
            else if (fY < -0.5f)
            {
                fY = -0.5f;
            }
            if (fZ > 0.5f)
            {
                fZ = 0.5f;
            }
            else if (fZ < -0.5f)
            {
                fZ = -0.5f;
            }
            _trAccX.localScale = new Vector3 (fX, 1, 1);
            _trAccY.localScale = new Vector3 (fY, 1, 1);
            _trAccZ.localScale = new Vector3 (fZ, 1, 1);
            _trAngX.localEulerAngles = new Vector3 (0, 0, -_RobotConnector0.AnglePitch);
            _trAngY.localEulerAngles = new Vector3 (0, 0, -_RobotConnector0.AngleRoll);
            _trAngZ.localEulerAngles = new Vector3 (0, 0, -_RobotConnector0.AngleYaw);
            _trGyrX.localEulerAngles = new Vector3 (0, 0, _RobotConnector0.GyroPitch / -182.044f);
            _trGyrY.localEulerAngles = new Vector3 (0, 0, _RobotConnector0.GyroRoll / -182.044f);
            _trGyrZ.localEulerAngles = new Vector3 (0, 0, _RobotConnector0.GyroYaw / -182.044f);
        }
    }

    // 기압, 하부 거리, 전후좌우 거리 센서
    private void Update_ShowPressure () {
        if (_main._eCurDroneType[0] == EDroneType.CODRONE2)
        {
            _lblTemperature.text = ((int)_RobotConnector20.altitude.temperature).ToString () + " ℃";
            // Pressure divided by 101325 (one standard atmosphere in pascals) is shown with six
            // decimals.
            _lblPressure.text = string.Format ("{0:f6}", _RobotConnector20.altitude.pressure / 101325.0f);
            // The buffer takes rangeHeight when it is non-zero or the drone is a DIY build,
            // otherwise altitude, both times 1000. A rangeHeight of 0.5 stores 500; a buffer full
            // of 500 averages to 500 and shows "50.0 Cm".
            if (_RobotConnector20.altitude.rangeHeight != 0 || _main._bCoDroneDIY == true)
            {
                _nRangeBottom[_nRangeBottomCount] = (int)(_RobotConnector20.altitude.rangeHeight * 1000.0f);
            }
            else
            {
                _nRangeBottom[_nRangeBottomCount] = (int)(_RobotConnector20.altitude.altitude * 1000.0f);
            }
            _nTotalRangeBottom = 0;
            foreach (int i in _nRangeBottom)
            {
                _nTotalRangeBottom += i;
            }
            _nTotalRangeBottom = (int)Mathf.Round ((float)_nTotalRangeBottom / _nRangeBottom.Length);
            // Advances the ring index, wrapping after slot 39 so the oldest sample is overwritten
            // next.
            _nRangeBottomCount++;
            if (_nRangeBottomCount >= 40)
            {
                _nRangeBottomCount = 0;
            }
            // The unit follows the current reading, not the stored samples: the averaged altitude
            // path shows metres at 0.001, e.g. 1500 gives "1.50 m".
            if (_RobotConnector20.altitude.rangeHeight != 0 || _main._bCoDroneDIY == true)
            {
                _lblBottom.text = string.Format ("{0:f1}", _nTotalRangeBottom * 0.1f) + " Cm";
            }
            else
            {
                _lblBottom.text = string.Format ("{0:f2}", _nTotalRangeBottom * 0.001f) + " m";
            }
            
            _lblFront.text = string.Format ("{0:f1}", _RobotConnector20.range.front * 0.1f);
            _lblLeft.text = string.Format ("{0:f1}", _RobotConnector20.range.left * 0.1f);
            _lblRight.text = string.Format ("{0:f1}", _RobotConnector20.range.right * 0.1f);

            // A range of zero or below shows "-" with a full gauge; otherwise the gauge is
            // range/1800, so 900 fills half.
            if (_RobotConnector20.range.front <= 0)
            {
                _sprFront.fillAmount = 1;
                _lblFront.text = "-";
            }
            else
            {
                _sprFront.fillAmount = _RobotConnector20.range.front / 1800.0f;
            }
            if (_RobotConnector20.range.left <= 0)
            {
                _sprLeft.fillAmount = 1;
                _lblLeft.text = "-";
            }
            else
            {
                _sprLeft.fillAmount = _RobotConnector20.range.left / 1800.0f;
            }
            if (_RobotConnector20.range.right <= 0)
            {
                _sprRight.fillAmount = 1;
                _lblRight.text = "-";
            }
            else
            {
                _sprRight.fillAmount = _RobotConnector20.range.right / 1800.0f;
            }
        }
        else
        {
            // Readings above 100 are taken as hundredths of a degree, e.g. 2534 shows "25.34 ℃";
            // smaller readings are printed as they are.
            if (_RobotConnector0.PressureTemperature > 100)
            {
                _lblTemperature.text = string.Format ("{0:f2}", _RobotConnector0.PressureTemperature * 0.01f) + " ℃";
            }
            else
            {
                _lblTemperature.text = _RobotConnector0.PressureTemperature.ToString () + " ℃";
            }
            _lblPressure.text = string.Format ("{0:f2}", _RobotConnector0.Pressure * 0.001f) + " m";

            // Same 40-sample average as above, from RangeBottom, always shown in centimetres at
            // 0.1 per unit.
            _nRangeBottom[_nRangeBottomCount] = _RobotConnector0.RangeBottom;
            _nTotalRangeBottom = 0;
            foreach (int i in _nRangeBottom)
            {
                _nTotalRangeBottom += i;
            }
            _nTotalRangeBottom = (int)Mathf.Round ((float)_nTotalRangeBottom / _nRangeBottom.Length);
            _nRangeBottomCount++;
            if (_nRangeBottomCount >= 40)
            {
                _nRangeBottomCount = 0;
            }

            _lblBottom.text = string.Format ("{0:f1}", _nTotalRangeBottom * 0.1f) + " Cm";
        }

        // _bIsBottomSensor is set true each frame; it only goes false when a scheduled
        // NoBottomSensor fires.
        _nChangeCheckCount = 0;
        _bIsBottomSensor = true;
        // Counts equal neighbours across slots 0–39. A count of 39 means every sample is the same,
        // and NoBottomSensor is scheduled 2 s later. Any differing pair cancels all pending calls.
        for (int i = 0; i < 39; i++)
        {
            if (_nRangeBottom[i] == _nRangeBottom[i + 1])
            {
                _nChangeCheckCount++;
                continue;
            }
        }
        if (_nChangeCheckCount == 39)
        {
            Invoke ("NoBottomSensor", 2.0f);
        }
        else
        {
            CancelInvoke ("NoBottomSensor");
        }
    }

    /// <summary>
    /// Runs by Invoke once the bottom range has stopped changing and marks the sensor as absent.
    /// </summary>
    public void NoBottomSensor () {
        _nChangeCheckCount = 0;
        _bIsBottomSensor = false;
    }

    public void OnOff_BottomSensorBox () {
        // Only a CODRONE2 that is not a MINI can open the box; anything else returns with no
        // change.
        if (_main._eCurDroneType[0] != EDroneType.CODRONE2)
        {
            return;
        }
        if (_main._bCoDroneMINI == true)
        {
            return;
        }

        if (_goBottomSensorBox.activeSelf == true)
        {
            Off_BottomSensorBox ();
        }
        else
        {
            On_BottomSensorBox ();
        }
    }

    public void On_BottomSensorBox () {
        // Clearing the flag first makes OnOffDetailSensor toggle it on, which turns off the other
        // views, stops the mini game and refreshes the connector.
        _bIsDetailSensor = false;
        OnOffDetailSensor ();

        _goBottomSensorBox.SetActive (true);
        _bIsBottomSensorControll = true;

        // Maps the averaged range in centimetres onto the slider: 800 units is 80 cm, giving
        // (80−10)/140 = 0.5. The slider therefore covers 10–150 cm.
        _scrAltSlide.value = (_nTotalRangeBottom * 0.1f - 10.0f) / 140.0f;
    }

    public void Off_BottomSensorBox () {
        _goBottomSensorBox.SetActive (false);
        _bIsBottomSensorControll = false;
    }

    public void ChangeAltSlide () {
        // Inverse of the mapping in On_BottomSensorBox: 0.5 gives floor(70+10) = 80 cm; the ends
        // give 10 and 150.
        _nTargetAlt = (int)Mathf.Floor (_scrAltSlide.value * 140.0f + 10.0f);

        _lblAlt.text = _nTargetAlt.ToString () + " Cm";
    }

    private void Update_Key_Func () {
        if (Input.GetKeyDown (KeyCode.F9))
        {
            // Pressing F9 sets Count on _RobotConnector20 to 3.
            _RobotConnector20.Count = 3;
        }
    }

    /// <summary>
    /// Formats the flight time p_Time, in seconds, as mm:ss, e.g. 125 becomes "02:05". It adds
    /// take-off, landing and accident counts to the shared count label on _main.
    /// </summary>
    public void Show_Count (uint p_System, uint p_Time, int p_TakeOff, int p_Landing, int p_Accident) {
        float time = p_Time;
        string M = string.Format ("{0:d2}", (int)Mathf.Floor (time / 60.0f));
        string S = string.Format ("{0:d2}", (int)Mathf.Floor (time - (Mathf.Floor (time / 60.0f) * 60.0f)));
        _main._lblCount.text = "F. " + M + ":" + S + "     T. " + p_TakeOff.ToString () + "     L. " + p_Landing.ToString () + "     A. " + p_Accident.ToString ();
    }
}
