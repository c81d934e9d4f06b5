/*
 * Each frame, unless group control is active, copies the robot's energy, missile count, flight
 * status and team from _RobotConnector into the HUD sprites, and turns key presses into control
 * codes sent through _main.Send_Control. Cached fields (_nEnergy, _nMissileQuantity, _bIsFlying,
 * _bIsRedTeam) are compared with the connector's values, so the HUD is redrawn only when something
 * changes. Each item action sends its code and then lights one matching icon. A team change swaps
 * sprite names and fades a blue background in or out through two self-rescheduling Invoke loops
 * that share _fBlueAlpha.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public main _main;
    public RobotConnector _RobotConnector;
    public GroupControlManager _GroupControlManager;

    public bool _bIsRedTeam = true;
    public bool _bIsFlying = true;

    public UISprite _sprTeamColor;
    public UISprite _sprTeamColor2;
    public UISprite _sprTeamColor2m;
    public UILabel _lblTeamColorText;
    public UISprite _sprCN_TeamColor;

    /// <summary>
    /// Shared fade level for Blue_Up and Blue_Down. It starts at 0, so the blue background begins
    /// invisible.
    /// </summary>
    private float _fBlueAlpha = 0.0f;




    /// <summary>
    /// Cached energy level compared against the connector each frame. A value of 6 or more lights
    /// all bars, and 0 or less lights none.
    /// </summary>
    public int _nEnergy  = 6;
    /// <summary>
    /// ShowEnergy and HideEnergy index all six elements, so each one must be assigned.
    /// </summary>
    public UISprite[] _sprEnergy = new UISprite[6];
    public Transform _trBatteryBar;
    public UISprite _UISprBatteryEF;

    public int _nMissileQuantity = 10;
    /// <summary>
    /// MissileQuantity indexes all ten elements, so each one must be assigned.
    /// </summary>
    public UISprite[] _sprMissile = new UISprite [10];


    /// <summary>
    /// One icon per item action, indexed by Show_GameUI: 0 missile, 1 shield, 2 demon, 3 water
    /// bomb, 4 booster, 5 heading lock.
    /// </summary>
    public UISprite[] _UISprGameUI = new UISprite[6];

    public UISprite _sprBackSpace;
    public UISprite _sprEnterBtn;
    public UISprite _spr1Btn;
    public UISprite _spr2Btn;
    public UISprite _spr3Btn;
    public UISprite _spr4Btn;
    public UISprite _spr5Btn;


    public AutoAlpha _scrGameItem;

    /// <summary>
    /// Draws the gauges from the default values 6 and 10 before the first Update syncs them with
    /// the connector.
    /// </summary>
    void Start()
    {
        ShowEnergy();
        MissileQuantity();
    }

    public void Capture()
    {

    }

    /// <summary>
    /// Codes 16 to 21 map in order to the six item actions and to icons 0 to 5.
    /// </summary>
    public void Fire_Missile()
    {
        
        _main.Send_Control(16);
        Show_GameUI(0);
    }

    public void Game_Shild()
    {
        
        _main.Send_Control(17);
        Show_GameUI(1);
    }

    public void Game_Demon()
    {
        
        _main.Send_Control(18);
        Show_GameUI(2);
    }

    public void Game_WaterBomb()
    {
       
        _main.Send_Control(19);
        Show_GameUI(3);
    }

    public void Game_Booster()
    {
        _main.Send_Control(20);
        Show_GameUI(4);
    }

    public void Game_HeadingLock()
    {
        _main.Send_Control(21);
        Show_GameUI(5);
    }

    /// <summary>
    /// Hides every icon and then enables only p_Num, so at most one item icon shows at a time
    /// before the flash.
    /// </summary>
    void Show_GameUI(int p_Num)
    {
        foreach (UISprite _spr in _UISprGameUI)
            _spr.enabled = false;

        if (_UISprGameUI[p_Num] != null)
            _UISprGameUI[p_Num].enabled = true;

        _scrGameItem.FlashIcon();
    }

    /// <summary>
    /// Lights the first _nMissileQuantity of the ten icons. For example, 3 turns on indices 0 to 2
    /// and turns off 3 to 9.
    /// </summary>
    public void MissileQuantity()
    {
        for(int i =0; i < 10; i++)
        {
            if (i >= _nMissileQuantity)
            {
                _sprMissile[i].enabled = false;
            }
            else 
            {
                _sprMissile[i].enabled = true;
            }

        }
    }

    /// <summary>
    /// Same scheme for energy. For example, 4 lights bars 0 to 3 and hides 4 and 5.
    /// </summary>
    public void ShowEnergy()
    {
        for (int i = 0; i < 6; i++)
        {
           
            if (i >= _nEnergy)
            {
                _sprEnergy[i].enabled = false;
            }
            else
            {
                _sprEnergy[i].enabled = true;
            }
            
        }
    }

    /// <summary>
    /// Leaves _nEnergy unchanged, so a later ShowEnergy restores the bars from the cached level.
    /// </summary>
    public void HideEnergy()
    {
        for (int i = 0; i < 6; i++)
        {
            _sprEnergy[i].enabled = false;
        }
    }



    /// <summary>
    /// Sends 193 while red and 192 while blue. _bIsRedTeam and the HUD change only when
    /// Update_TeamCheck later sees the connector report the new team.
    /// </summary>
    public void ChangeTeam()
    {
        if (_bIsRedTeam == true) 
            _main.Send_Control(193);
        else
            _main.Send_Control(192);

    }




    /// <summary>
    /// Applies the current alpha, then, while it is below 1, raises it by half the frame delta and
    /// calls itself again 0.01 s later. Fading from 0 to 1 therefore takes about two seconds of
    /// accumulated frame time.
    /// </summary>
    void Blue_Up()
    {
        _main._texBG_Blue.color = new Color(1, 1, 1, _fBlueAlpha);

        if (_fBlueAlpha < 1)
        {
            _fBlueAlpha += Time.deltaTime / 2;
            Invoke("Blue_Up", 0.01f);
        }
    }

    /// <summary>
    /// Mirror of Blue_Up: lowers the alpha by half the frame delta per call until it reaches 0 or
    /// below.
    /// </summary>
    void Blue_Down()
    {
        _main._texBG_Blue.color = new Color(1, 1, 1, _fBlueAlpha);

        if (_fBlueAlpha > 0)
        {
            _fBlueAlpha -= Time.deltaTime / 2;
            Invoke("Blue_Down", 0.01f);
        }
    }
    /// <summary>
    /// While group control is on, this whole block is skipped, so the HUD stops syncing and keys
    /// are ignored. Robot state is synced before the keys are read.
    /// </summary>
    void Update()
    {
        if (_GroupControlManager._bIsGroupControl == true)
            return;

        Update_EnergyCheck();
        Update_MissileCheck();
        Update_Key_BackSpace();
        Update_Key_Enter();
        Update_Key1();
        Update_Key2();
        Update_Key3();
        Update_Key4();
        Update_Key5();
        Update_FlightStateCheck();
        Update_TeamCheck();
    }
    void Update_EnergyCheck()
    {
        if (_nEnergy != _RobotConnector._nEnergy) 
        {
            _nEnergy = _RobotConnector._nEnergy;

            ShowEnergy();
        }
    }

    void Update_MissileCheck()
    {
        if (_nMissileQuantity != _RobotConnector._nMissile)
        {
            _nMissileQuantity = _RobotConnector._nMissile;

            MissileQuantity();
        }
    }

    /// <summary>
    /// GetKeyDown calls Capture once per press. GetKey keeps the highlight lit for as long as the
    /// key is held.
    /// </summary>
    void Update_Key_BackSpace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace) == true)
        {
            Capture();
        }

        if (Input.GetKey(KeyCode.Backspace) == true)
        {
            _sprBackSpace.enabled = true;

        }
        else
        {
            _sprBackSpace.enabled = false;

        }
    }

    /// <summary>
    /// Return and keypad Enter both fire a missile, and both light the same highlight.
    /// </summary>
    void Update_Key_Enter()
    {
        if (Input.GetKeyDown(KeyCode.Return) == true || Input.GetKeyDown(KeyCode.KeypadEnter) == true)
        {
            Fire_Missile();
        }

        if (Input.GetKey(KeyCode.Return) == true || Input.GetKey(KeyCode.KeypadEnter) == true)
        {
            _sprEnterBtn.enabled = true;

        }
        else
        {
            _sprEnterBtn.enabled = false;

        }
    }

    /// <summary>
    /// Keys 1 to 5 on the top row or the keypad map in order to shield, demon, water bomb, booster
    /// and heading lock.
    /// </summary>
    void Update_Key1()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1) == true || Input.GetKeyDown(KeyCode.Keypad1) == true)
        {
            Game_Shild();
            
        }

        if (Input.GetKey(KeyCode.Alpha1) == true || Input.GetKey(KeyCode.Keypad1) == true)
        {
            _spr1Btn.enabled = true;

        }
        else
        {
            _spr1Btn.enabled = false;

        }
    }

    void Update_Key2()
    {
        if (Input.GetKeyDown(KeyCode.Alpha2) == true || Input.GetKeyDown(KeyCode.Keypad2) == true)
        {
            Game_Demon();
            
        }

        if (Input.GetKey(KeyCode.Alpha2) == true || Input.GetKey(KeyCode.Keypad2) == true)
        {
            _spr2Btn.enabled = true;

        }
        else
        {
            _spr2Btn.enabled = false;

        }
    }

    void Update_Key3()
    {
        if (Input.GetKeyDown(KeyCode.Alpha3) == true || Input.GetKeyDown(KeyCode.Keypad3) == true)
        {
            Game_WaterBomb();
            
        }

        if (Input.GetKey(KeyCode.Alpha3) == true || Input.GetKey(KeyCode.Keypad3) == true)
        {
            _spr3Btn.enabled = true;

        }
        else
        {
            _spr3Btn.enabled = false;

        }
    }

    void Update_Key4()
    {
        if (Input.GetKeyDown(KeyCode.Alpha4) == true || Input.GetKeyDown(KeyCode.Keypad4) == true)
        {
            Game_Booster();
            
        }

        if (Input.GetKey(KeyCode.Alpha4) == true || Input.GetKey(KeyCode.Keypad4) == true)
        {
            _spr4Btn.enabled = true;

        }
        else
        {
            _spr4Btn.enabled = false;

        }
    }

    void Update_Key5()
    {
        if (Input.GetKeyDown(KeyCode.Alpha5) == true || Input.GetKeyDown(KeyCode.Keypad5) == true)
        {
            Game_HeadingLock();
            
        }

        if (Input.GetKey(KeyCode.Alpha5) == true || Input.GetKey(KeyCode.Keypad5) == true)
        {
            _spr5Btn.enabled = true;

        }
        else
        {
            _spr5Btn.enabled = false;

        }
    }


    /// <summary>
    /// Status 1 means flying. Any other value goes to the landed branch, but only 0 takes the early
    /// return when already landed.
    /// </summary>
    void Update_FlightStateCheck()
    {
        if (_bIsFlying == true && _RobotConnector._nFlightStatus == 1)
            return;

        if (_bIsFlying == false && _RobotConnector._nFlightStatus == 0)
            return;

        if (_RobotConnector._nFlightStatus == 1)
        {
            _bIsFlying = true;
            ShowEnergy();
        }
        else
        {
            _bIsFlying = false;

            // Collapses the battery bar to zero width on landing.
            _trBatteryBar.localScale = new Vector3(0, 1, 1);

            HideEnergy();
        }

    }


    /// <summary>
    /// Team 0 is red and any other value is blue. The early returns skip the work while the cached
    /// team already matches.
    /// </summary>
    void Update_TeamCheck()
    {
        if (_bIsRedTeam == true && _RobotConnector._nTeam == 0)
            return;

        if (_bIsRedTeam == false && _RobotConnector._nTeam == 1)
            return;

        if (_RobotConnector._nTeam == 0)
        {
            _bIsRedTeam = true;

            _sprTeamColor.spriteName = "Img_Bar_Red";
            _sprTeamColor2.spriteName = "Img_Bar_Red";
            _sprTeamColor2m.spriteName = "Img_Bar_Red";
            _lblTeamColorText.text = "Team\nRed";
            _sprCN_TeamColor.spriteName = "CN_Team Red";

            // Cancels the opposite fade first so two loops never step _fBlueAlpha against each
            // other. The new fade starts from the current alpha, so a reversal mid-fade continues
            // smoothly.
            CancelInvoke("Blue_Up");
            Blue_Down();
        }
        else
        {
            _bIsRedTeam = false;

            _sprTeamColor.spriteName = "Img_Bar_Blue";
            _sprTeamColor2.spriteName = "Img_Bar_Blue";
            _sprTeamColor2m.spriteName = "Img_Bar_Blue";
            _lblTeamColorText.text = "Team\nBlue";
            _sprCN_TeamColor.spriteName = "CN_Team Blue";

            CancelInvoke("Blue_Down");
            Blue_Up();
        }
    }
  
}
