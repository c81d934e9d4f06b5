// Stand-in for the USB serial link shared by the RobotConnector libraries: the ports found, the
// one chosen, opening it when a device sits there and closing it, with their events: every
// Disconnect is answered with OnDisconnected, as the library's callers rely on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SerialLink : MonoBehaviour
{
    public event EventHandler OnConnected;
    public event EventHandler OnConnectionFailed;
    public event EventHandler OnDisconnected;
    public event EventHandler OnSearchCompleted;

    public string _strDevicePort = "";
    public string portName = "";
    public List<string> portNames = new List<string>();
    public bool _opened;

    public void PortSearch()
    {
        portNames = ListPorts();
        if (OnSearchCompleted != null) OnSearchCompleted(this, EventArgs.Empty);
    }

    protected virtual List<string> ListPorts()
    {
        List<string> ports = new List<string>();
        if (_strDevicePort != "") ports.Add(_strDevicePort);
        return ports;
    }

    public void Connect()
    {
        _opened = portName != "" && portName == _strDevicePort;
        if (_opened) Opened();
        EventHandler handler = _opened ? OnConnected : OnConnectionFailed;
        if (handler != null) handler(this, EventArgs.Empty);
    }

    public void Disconnect()
    {
        if (_opened) Closed();
        _opened = false;
        if (OnDisconnected != null) OnDisconnected(this, EventArgs.Empty);
    }

    protected virtual void Opened() { }
    protected virtual void Closed() { }
}
