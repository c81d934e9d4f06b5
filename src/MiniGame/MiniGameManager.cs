/*
 * Runs three sensor-driven mini games (ball, wall and car) that fade in over the main view and
 * take drone attitude or acceleration from _RobotConnector2 when the first drone is CODRONE2,
 * otherwise from _RobotConnector. MiniGame_OnOff and MiniGame_Off request a fade; Update_OnOff
 * moves _fAlpha and, at either end, flips _bIsMiniGame and notifies _RobotConnector. The
 * Reset*Game methods switch _eCurGame and the visible objects, and each frame only the matching
 * Update_Game* does any work. The trigger scripts report hits back through Change_BallPos,
 * GetPoint_Wall and GetPoint_Car, which all score into the shared _nPoint.
 */
using UnityEngine;

public class MiniGameManager : MonoBehaviour {

	public main					_main;
	public CoDronSensorManager	_CoDronSensorManager;

	public bool					_bIsMiniGame;

	public GameObject			_goMiniGame;
	public UISprite				_sprMainGame;
	/// <summary>
	/// Fade level copied into _sprMainGame.alpha each fading frame; it can step slightly past 0 or
	/// 1 on the last frame of a fade.
	/// </summary>
	private float				_fAlpha = 0;
	/// <summary>
	/// True while fading in; MiniGame_OnOff sets it only after its checks pass.
	/// </summary>
	private bool				_bIsOn;
	/// <summary>
	/// True while fading out; cleared once _fAlpha reaches 0.
	/// </summary>
	private bool				_bIsOff;


	public GameObject			_grpMiniGame;

	/// <summary>
	/// Starts as BALL, so the first ResetBallGame call returns at once and the ball objects stay as
	/// the scene set them.
	/// </summary>
	private EMiniGame		_eCurGame = EMiniGame.BALL;

	public RobotConnector		_RobotConnector;
	public RobotConnector2		_RobotConnector2;

	//common
	public Transform			_trCam;
	public UILabel				_lblPointBall;
	public int					_nPoint;


	//ball
	public Transform			_trBall;
	public GameObject			_goBar;
	public GameObject			_goBall;

	//cube
	public GameObject			_goCube;
	public Transform			_trCube;
	public GameObject			_goWall;
	public Transform			_trWall;
	public Transform			_trShape;

	//car
	public GameObject			_goCar;
	public Transform			_trCar;
	public GameObject			_goBG;
	public GameObject			_goCarBall;
	public Transform			_trWheelFL;
	public Transform			_trWheelFR;
	/// <summary>
	/// Accumulated car yaw in degrees; ResetCarGame zeroes it.
	/// </summary>
	public float				_fCarRotate;
	public Transform			_trTracePoint;
	public Transform			_trCarBall;



	/// <summary>
	/// Hides the wall and car objects and disables this component, so Update stays off until
	/// MiniGame_OnOff or MiniGame_Off re-enables it.
	/// </summary>
	void Start () {
		_sprMainGame.alpha = 0;
		_goMiniGame.SetActive (false);
		_grpMiniGame.SetActive (false);
		enabled = false;

		_goCube.SetActive (false);
		_goWall.SetActive (false);

		_goCar.SetActive (false);
		_goBG.SetActive (false);
		_goCarBall.SetActive (false);
	}

	void Update () {
		Update_OnOff ();

		Update_GameBall ();
		Update_GameWall ();
		Update_GameCar ();
	}



	private void Update_OnOff(){
		// With neither flag set there is no fade, and the sprite alpha is left untouched.
		if(!_bIsOn && !_bIsOff)
			return;

		if(_bIsOn){
			// At 2 per second a full fade takes about 0.5 s; at 60 fps each frame adds about
			// 0.033.
			if(_fAlpha < 1)
				_fAlpha += Time.deltaTime * 2;

			if(_fAlpha >= 1){
				_bIsOn = false;
				_bIsMiniGame = true;
				_RobotConnector.MiniGameOn ();
			}
		}

		if(_bIsOff){
			if(_fAlpha > 0)
				_fAlpha -= Time.deltaTime * 2;

			// At the end of a fade-out the component disables itself, so none of the game updates
			// run until the next request.
			if(_fAlpha <= 0){
				_bIsOff = false;
				_bIsMiniGame = false;
				_goMiniGame.SetActive (false);
				enabled = false;
				_RobotConnector.MiniGameOff ();
				_grpMiniGame.SetActive (false);
			}
		}

		_sprMainGame.alpha = _fAlpha;
	}


	private void Update_GameBall(){
		if(_eCurGame != EMiniGame.BALL)
			return;

		//1. Camera Rotation
		if(_main._eCurDroneType[0] == EDroneType.CODRONE2){
			// Offsets : y=x, z=-y, x=-z
			_trCam.localEulerAngles = new Vector3(_RobotConnector2.motion.anglePitch, -_RobotConnector2.motion.angleYaw, -_RobotConnector2.motion.angleRoll);
		}else{
			// Non-CODRONE2 drones use AnglePitch and AngleYaw as they are and negate only
			// AngleRoll.
			_trCam.localEulerAngles = new Vector3(_RobotConnector.AnglePitch, _RobotConnector.AngleYaw, -_RobotConnector.AngleRoll);
		}
	}

	private void Update_GameWall(){
		if(_eCurGame != EMiniGame.WALL)
			return;

		//1. Camera Rotation
	if(_main._eCurDroneType[0] == EDroneType.CODRONE2){
		// Offsets : y=x, z=-y, x=-z
		_trCube.localEulerAngles = new Vector3(_RobotConnector2.motion.anglePitch, -_RobotConnector2.motion.angleYaw, -_RobotConnector2.motion.angleRoll);
	}else{
		_trCube.localEulerAngles = new Vector3(_RobotConnector.AnglePitch, _RobotConnector.AngleYaw, -_RobotConnector.AngleRoll);
	}

		// The wall approaches at 100 units per second from z 200, so one pass takes about 2 s; at
		// z 3 or less it jumps back to 200 and the shape gets a new random roll.
		if(_trWall.localPosition.z > 3){
			_trWall.localPosition = new Vector3(0, -5, _trWall.localPosition.z - Time.deltaTime * 100f);
		}else{
			_trWall.localPosition = new Vector3(0, -5, 200);
			_trShape.localEulerAngles = new Vector3(0, 0, Random.Range(0f,360f));
		}
	}

	private void Update_GameCar(){
		if(_eCurGame != EMiniGame.CAR)
			return;


		// CODRONE2 steers from accY (wheels at 0.5 per unit, yaw at 1 degree per second per unit);
		// for example, AccX 100 on other drones gives 3 degree wheels and 7 degrees per second of
		// yaw.
		if(_main._eCurDroneType[0] == EDroneType.CODRONE2){
			_trWheelFL.localEulerAngles = new Vector3(0, _RobotConnector2.motion.accY * 0.5f, 90);
			_trWheelFR.localEulerAngles = new Vector3(0, _RobotConnector2.motion.accY * 0.5f, 90);

			_fCarRotate += _RobotConnector2.motion.accY * Time.deltaTime * 1f;

			
		} else{
			_trWheelFL.localEulerAngles = new Vector3(0, _RobotConnector.AccX * 0.03f, 90);
			_trWheelFR.localEulerAngles = new Vector3(0, _RobotConnector.AccX * 0.03f, 90);
			
			_fCarRotate += _RobotConnector.AccX * Time.deltaTime * 0.07f;
		}

		_trCar.localEulerAngles = new Vector3(0, _fCarRotate, 0);
		// Translate moves the car along its own forward axis, so the heading set just above
		// decides the direction.
		_trCar.Translate (0, 0, Time.deltaTime * 0.03f);

		// Keeps the car inside a square of ±48 on x and z; every clamp also forces y back to -60.
		if(_trCar.localPosition.x > 48)
			_trCar.localPosition = new Vector3(48f, -60f, _trCar.localPosition.z);
		else if(_trCar.localPosition.x < -48)
			_trCar.localPosition = new Vector3(-48f, -60f, _trCar.localPosition.z);

		if(_trCar.localPosition.z > 48)
			_trCar.localPosition = new Vector3(_trCar.localPosition.x, -60f, 48f);
		else if(_trCar.localPosition.z < -48)
			_trCar.localPosition = new Vector3(_trCar.localPosition.x, -60f, -48f);


		// The camera closes deltaTime*10 of the gap to the trace point each frame (about 17% at 60
		// fps) and swings halfway to the car's yaw, with pitch and roll held at zero.
		_trCam.position = _trCam.position + (_trTracePoint.position - _trCam.position) * Time.deltaTime * 10f;
		_trCam.eulerAngles = new Vector3(0, Mathf.LerpAngle(_trCam.eulerAngles.y, _trCar.eulerAngles.y, 0.5f),0);
	}




	/// <summary>
	/// Works as a toggle: when a game is on it starts the fade-out, otherwise it tries to start the
	/// fade-in.
	/// </summary>
	public void MiniGame_OnOff(){
		if(_bIsMiniGame){
			enabled = true;
			_bIsOff = true;
		}else{
			// The detail axis is switched off before the checks below, so it is off even when the
			// start is refused.
			_CoDronSensorManager._bIsDetailAxis = false;
			_CoDronSensorManager.OnOffDetailAxis ();

			//not activated
			if(_RobotConnector2.state.modeFlight == 18 ||
				_RobotConnector2.state.modeFlight == 19 ||
				_RobotConnector2.state.modeFlight == 20)
				return;

			// Starts only when each of the four motors has equal forward and reverse values.
			if(_RobotConnector.Motor[0].forward != _RobotConnector.Motor[0].reverse ||
				_RobotConnector.Motor[1].forward != _RobotConnector.Motor[1].reverse ||
				_RobotConnector.Motor[2].forward != _RobotConnector.Motor[2].reverse ||
				_RobotConnector.Motor[3].forward != _RobotConnector.Motor[3].reverse)
				return;

			enabled = true;
			_goMiniGame.SetActive (true);
			_grpMiniGame.SetActive (true);
			_bIsOn = true;
		}
	}

	public void MiniGame_Off(){
		// Fade-out starts only once a game is fully on; calls during a fade-in are ignored.
		if(!_bIsMiniGame)
			return;

		enabled = true;
		_bIsOff = true;
	}

	public void Change_BallPos(int p_GetPoint){
	
		// A value of 1 scores; any other value only re-aims the ball, with pitch in ±10 and yaw in
		// ±30 degrees.
		if(p_GetPoint == 1){
			_nPoint++;			
			_lblPointBall.text = _nPoint.ToString();
		}

		_trBall.localEulerAngles = new Vector3(Random.Range(-10f,10f),Random.Range(-30f,30f), 0);
	}

	public void ResetBallGame(){
		// Switching to the game already running returns at once and keeps the current score.
		if(_eCurGame == EMiniGame.BALL)
			return;

		_eCurGame = EMiniGame.BALL;

		_goBar.SetActive (true);
		// The ball is turned on by the delayed BugFix call 0.1 s later, not in this frame.
		Invoke ("BugFix", 0.1f);

		_goCube.SetActive (false);
		_goWall.SetActive (false);

		_goCar.SetActive (false);
		_goBG.SetActive (false);
		_goCarBall.SetActive (false);

		_nPoint = 0;
		_lblPointBall.text = _nPoint.ToString();

		// Resets the camera's local pose, which the car game moves in world space.
		_trCam.localPosition = Vector3.zero;
		_trCam.localEulerAngles = Vector3.zero;
	}

	void BugFix(){
		_goBall.SetActive (true);
	}


	public void GetPoint_Wall(){
		_nPoint++;			
		_lblPointBall.text = _nPoint.ToString();
	}

	public void ResetWallGame(){
		// A repeat call returns at once; a switch places the wall at z 200 and zeroes the score.
		if(_eCurGame == EMiniGame.WALL)
			return;
		
		_eCurGame = EMiniGame.WALL;
		
		_goBar.SetActive (false);
		_goBall.SetActive (false);

		_goCube.SetActive (true);
		_goWall.SetActive (true);
		_trWall.localPosition = new Vector3(0, -5, 200);

		_goCar.SetActive (false);
		_goBG.SetActive (false);
		_goCarBall.SetActive (false);

		_nPoint = 0;
		_lblPointBall.text = _nPoint.ToString();
		
		_trCam.localPosition = Vector3.zero;
		_trCam.localEulerAngles = Vector3.zero;
	}


	public void GetPoint_Car(){
		_nPoint++;			
		_lblPointBall.text = _nPoint.ToString();

		// Moves the ball to a random spot in the same ±48 square the car is clamped to, at y
		// -58.5.
		_trCarBall.localPosition = new Vector3(Random.Range(-48f, 48f),-58.5f, Random.Range(-48f, 48f));
	}

	public void ResetCarGame(){
		// A repeat call returns at once; a switch centres the car with zero yaw and snaps the
		// camera to the trace point, which Update_GameCar then follows.
		if(_eCurGame == EMiniGame.CAR)
			return;
		
		_eCurGame = EMiniGame.CAR;
		
		_goBar.SetActive (false);
		_goBall.SetActive (false);

		_goCube.SetActive (false);
		_goWall.SetActive (false);

		_goCar.SetActive (true);
		_goBG.SetActive (true);
		_goCarBall.SetActive (true);

		_trCar.localPosition = new Vector3(0, -60f, 0);
		_fCarRotate = 0;
		_trCar.localEulerAngles = Vector3.zero;


		_nPoint = 0;
		_lblPointBall.text = _nPoint.ToString();

		_trCam.position = _trTracePoint.position;
		_trCam.eulerAngles = _trTracePoint.eulerAngles;



		_trCarBall.localPosition =  new Vector3(0, -58.5f, 25f);
	}
}
