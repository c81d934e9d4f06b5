/*
 * Drives a Unity connection panel for a RobotConnectorBoard. It subscribes to the board's events,
 * runs a port search on start, fills a popup list with the ports found and switches between
 * connect and disconnect buttons. A flag blocks connecting while a search is running and is
 * cleared 0.1 s after the results arrive. Disconnecting, or the board reporting a disconnect,
 * schedules a new search 0.2 s later.
 */
using System;
using UnityEngine;

/// <summary>
/// 程式連接硬體晶片模擬版
/// </summary>
public class SimulationConnect : MonoBehaviour
{
    public main _main;
    public RobotConnectorBoard _RobotConnectorBoard;
    public UIPopupList _UIPortList;
    public UISprite _UISprConnectBtn;
    public GameObject _BtnConnect;
    public GameObject _BtnDisconnect;
    public UILabel _lblDisconnect;
    public UISprite _sprDisconnect;
    /// <summary>
    /// Set by Search_Ports and cleared only by Clear_ProhibitionTime after a search completes;
    /// while it is true, Connect_Port returns at once.
    /// </summary>
    bool _bProhibitionTime; /*搜尋Port期間禁止連線*/
    public bool _bIsConnectingBoard;
    public AutoFlicker _iconConnectFail;

    // Use this for initialization
    void Start()
    {
        _RobotConnectorBoard.OnConnected += new EventHandler(OnConnected);
        _RobotConnectorBoard.OnConnectionFailed += new EventHandler(OnConnectionFailed);
        _RobotConnectorBoard.OnDisconnected += new EventHandler(OnDisconnected);
        _RobotConnectorBoard.OnSearchCompleted += new EventHandler(OnSearchCompleted);
        Search_Ports();
        ToggleConnectingUI(true);
        _iconConnectFail.gameObject.SetActive(false);
    }

    /// <summary>
    /// 搜尋可以連線的Port
    /// </summary>
    public void Search_Ports()
    {
        _bProhibitionTime = true; /*搜尋PORT時，一定要暫時封鎖切換Port，以免被通知盤非同步更新影響*/
        _RobotConnectorBoard.PortSearch();
    }

    /// <summary>
    /// 搜尋結束禁用時間
    /// </summary>
    void Clear_ProhibitionTime()
    {
        _bProhibitionTime = false;
    }

    /// <summary>
    /// 照指定的Port連線
    /// </summary>
    public void Connect_Port()
    {
        if (_bProhibitionTime)
            return;
        _RobotConnectorBoard.portName = _UIPortList.value;

        // An empty value means the last search found no ports, since OnSearchCompleted then
        // selects a single empty entry, so a new search is started instead of a connect.
        if (_RobotConnectorBoard.portName == "")
        {
            Search_Ports();
            return;
        }

        _RobotConnectorBoard.Connect();
        ToggleConnectingUI(false);
        _bIsConnectingBoard = true;


        {
            // If the port is not open right after Connect returns, the fail label and icon are
            // shown. The icon's alpha and radian are reset so the flicker restarts, and
            // CancelInvoke restarts the 5 s hide timer so repeated failures don't hide it early.
            if (!_RobotConnectorBoard._opened)
            {
                _lblDisconnect.text = "Fail";
                _sprDisconnect.spriteName = "CN_Fail";
                _iconConnectFail._spr.alpha = 0f;
                _iconConnectFail._fRadian = 0f;
                _iconConnectFail.gameObject.SetActive(true);
                CancelInvoke("HideConnectFail");
                Invoke("HideConnectFail", 5f);
                return;
            }
        }

    }

    /// <summary>
    /// 中斷Port
    /// </summary>
    public void Disconnect_Port()
    {
        _RobotConnectorBoard.Disconnect();
        Invoke("Search_Ports", 0.2f);
        _bIsConnectingBoard = false;
    }

    /// <summary>
    /// 顯示連線按鈕或中斷按鈕
    /// </summary>
    /// <param name="p_Con"></param>
    void ToggleConnectingUI(bool p_Con)
    {
        _BtnConnect.SetActive(p_Con);
        _BtnDisconnect.SetActive(!p_Con);
    }

    public void HideConnectFail()
    {
        _iconConnectFail.gameObject.SetActive(false);
    }

    //連線成功
    void OnConnected(object sender, EventArgs e)
    {

        if (_UIPortList.value == null)
        {/*有時候會在新選擇沒有連線的時候出Bug，雖然不造成程式錯誤，但會LOG*/
            return;
        }

        // Strips "COM" from the selected name, so "COM3" gives "Disconnect 3".
        _lblDisconnect.text = "Disconnect " + _UIPortList.value.Replace("COM", ""); //依搜尋出來的Port改文字
        _sprDisconnect.spriteName = "CN_Disconnect";

        //由於通知盤進入UpDate看板模式中，開啟連線後要重新開啟監測模式
        _RobotConnectorBoard.Send_DummyCode();
    }

    //連線失敗
    void OnConnectionFailed(object sender, EventArgs e)
    {
    }

    //結束連線
    void OnDisconnected(object sender, EventArgs e)
    {
        ToggleConnectingUI(true);
        Invoke("Search_Ports", 0.2f);
    }

    //搜尋結束
    void OnSearchCompleted(object sender, EventArgs e)
    {
        // Rebuilds the list from scratch: with ports found, the first one is selected; with none,
        // one empty entry is added and selected.
        _UIPortList.items.Clear();

        if (_RobotConnectorBoard.portNames.Count > 0)
        {
            for (int i = 0; i < _RobotConnectorBoard.portNames.Count; i++)
            {
                _UIPortList.items.Add(_RobotConnectorBoard.portNames[i]);
            }
            _UIPortList.value = _UIPortList.items[0];
        }
        else if (_RobotConnectorBoard.portNames.Count == 0)
        {
            _UIPortList.items.Add("");
            _UIPortList.value = "";
        }

        // Connecting is allowed again 0.1 s after the list is filled.
        Invoke("Clear_ProhibitionTime", 0.1f);
    }
}
