/*
 * Saves and loads a program as a list of cells, each holding a time, a move and an on flag.
 * SaveFile gets a target from FileProcess, flattens _ProgramManager._lstCell into one text record
 * and writes it as UTF-16. LoadFile gets a source, reads the whole text and parses it into
 * _lstLoadData. Only if every cell parses does it replace the program manager's cells.
 */
using UnityEngine;
using System.Collections.Generic; //리스트 추가구문
using System.IO;
using OpenSaveWinForm;

/// <summary>
/// _bIsOn defaults to true, and Set_CellData keeps that value when the flag character is neither 1
/// nor 0.
/// </summary>
public class CellData
{
    public int _nTime;
    public EMove _eCurMove;
    public bool _bIsOn = true;
}

public class IOManager : MonoBehaviour {

    public ProgramManager _ProgramManager;


    /// <summary>
    /// 파일 I/O 코드 분석---------------------------------------------------------------
    /// 
    /// 1) 파일 열기
    /// FileProcess fp = new FileProcess();
    /// string[] strtemp = fp.OpenFileProcess();
    /// 
    /// string 배열에 파일의 경로, 이름, 확장자가 받아진다.
    /// 
    /// 
    /// 2)파일 쓰기
    /// FileProcess fp = new FileProcess();
    /// string[] strtemp = fp.SaveFileProcess();
	/// </summary>
    public string _strIOData;
    FileStream _fsSave;
    StreamWriter _swSave;
    StreamReader _srLoad;
    /// <summary>
    /// Replaced by the FileProcess call's result; index 0 being null makes both operations return
    /// without touching a file, index 1 is used as the path, and index 3 picks the file mode in
    /// SaveFile.
    /// </summary>
    public string[] _strIOFileInfo = new string[254];
    FileProcess _fpIO;

    public string[] _strCellDatas;
    private int _nCellCounter;

    public List<CellData> _lstLoadData = new List<CellData>();

    public void SaveFile()
    {
        _fpIO = new FileProcess();
        _strIOFileInfo = _fpIO.SaveFileProcess();

        if (_strIOFileInfo[0] == null)
        {
            return;
        }

        Convert_String();

        // FileMode.CreateNew throws an IOException if the file already exists; it is used when
        // index 3 is null, and any other value uses Create, which overwrites.
        if (_strIOFileInfo[3] == null)
        {
            _fsSave = new FileStream(_strIOFileInfo[1], FileMode.CreateNew, FileAccess.Write);
        }
        else
        {
            _fsSave = new FileStream(_strIOFileInfo[1], FileMode.Create, FileAccess.Write);
        }
        
        // Encoding.Unicode writes UTF-16 with a byte order mark, which the StreamReader in
        // LoadFile detects when reading back.
        _swSave = new StreamWriter(_fsSave, System.Text.Encoding.Unicode);
        
        _swSave.WriteLine(_strIOData);
        _swSave.Close();
    }

    void Convert_String()
    {
        _strIOData = string.Empty;

        foreach (Each_Cell scrCell in _ProgramManager._lstCell)
        {
            // Each cell becomes "time move flag" with the enum name as text, followed by @. Two
            // cells give "10 UP 1@5 LANDING 0@" before the last @ is cut off.
            _strIOData += scrCell._nTime + " " + scrCell._eCurMove + " " + (scrCell._bIsOn == true ? "1" : "0") + "@";
        }

        if (_strIOData.Length > 1)
        {
            _strIOData = _strIOData.Substring(0, _strIOData.Length - 1);
        }
    }

    public void LoadFile()
    {
        _fpIO = new FileProcess();
        _strIOFileInfo = _fpIO.OpenFileProcess();

        if (_strIOFileInfo[0] == null)
        {
            return;
        }

        _srLoad = new StreamReader(_strIOFileInfo[1]);
        // The text still ends with the line break WriteLine added, which is why Set_CellData
        // compares only the first character of the last field.
        _strIOData = _srLoad.ReadToEnd();

        _srLoad.Close();

        Set_CellData();

    }

    void Set_CellData()
    {
        bool bIsInputError = false;

        _nCellCounter = 0;

        _lstLoadData.Clear();

        // The list is pre-filled with one CellData per @ segment so int.TryParse can write
        // straight into each element's _nTime.
        _strCellDatas = _strIOData.Split(new char[] { '@' });

        for (int i = 0; i < _strCellDatas.Length; ++i)
        {
            _lstLoadData.Add(new CellData());
        }

        for (int i = 0; i < _strCellDatas.Length; ++i)
        {
            string[] _strData = _strCellDatas[i].Split(new char[] { ' ' });

            // A segment without exactly three space-separated fields, a non-integer time or an
            // unknown move name stops parsing. The program's cells are then left unchanged, though
            // _lstLoadData keeps the partly filled entries. An empty file yields one empty segment
            // and fails here.
            if (_strData.Length != 3)
            {
                bIsInputError = true;
                break;
            }

            if (!int.TryParse(_strData[0], out _lstLoadData[i]._nTime))
            {
                bIsInputError = true;
                break;
            }

            switch (_strData[1])
            {
                case "UP":
                    _lstLoadData[i]._eCurMove = EMove.UP;
                    break;
                case "DOWN":
                    _lstLoadData[i]._eCurMove = EMove.DOWN;
                    break;
                case "LEFT":
                    _lstLoadData[i]._eCurMove = EMove.LEFT;
                    break;
                case "RIGHT":
                    _lstLoadData[i]._eCurMove = EMove.RIGHT;
                    break;
                case "FORWARD":
                    _lstLoadData[i]._eCurMove = EMove.FORWARD;
                    break;
                case "BACKWARD":
                    _lstLoadData[i]._eCurMove = EMove.BACKWARD;
                    break;
                case "LEFT_TURN":
                    _lstLoadData[i]._eCurMove = EMove.LEFT_TURN;
                    break;
                case "RIGHT_TURN":
                    _lstLoadData[i]._eCurMove = EMove.RIGHT_TURN;
                    break;
                case "RESET_YAW":
                    _lstLoadData[i]._eCurMove = EMove.RESET_YAW;
                    break;
                case "LANDING":
                    _lstLoadData[i]._eCurMove = EMove.LANDING;
                    break;
                default:
                    bIsInputError = true;
                    break;
            }

            if (bIsInputError) break;




            // A flag that starts with neither 1 nor 0 is only logged, and _bIsOn keeps its default
            // of true.
            if (_strData[2].Substring(0, 1) == "1")
            {
                _lstLoadData[i]._bIsOn = true;
            }
            else if (_strData[2].Substring(0, 1) == "0")
            {
                _lstLoadData[i]._bIsOn = false;
            }
            else
            {
                Debug.Log("ERROR!!!!!!!!!!!!!!!!!!! " + _strData[2]);
            }
        }

        if (bIsInputError)
        {
            Debug.Log("Error");
            return;
        }

        Set_CellDataSequence();
    }

    void Set_CellDataSequence()
    {
        // Clears the existing cells first, then adds the loaded cells in file order before
        // EnableCell.
        _ProgramManager.Delete_AllCells();
        

        foreach (CellData data in _lstLoadData)
        {
            Debug.Log(data._nTime + "   " + data._eCurMove + "   " + data._bIsOn);
            _ProgramManager.Set_CellData(data._nTime, data._eCurMove, data._bIsOn);
           
        }

		_ProgramManager.EnableCell ();
    }
}
