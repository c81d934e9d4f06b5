/*
 * Shows either an English or a Chinese object according to the language stored on the scene's main
 * component. Awake finds that component, Start applies its language once, and the public switch
 * methods can be called later; unassigned objects are skipped.
 */
using UnityEngine;

public class Each_Language : MonoBehaviour {
    public main _main;

    public GameObject _goEnglish;
    public GameObject _goChinese;

    // Use this for initialization
    void Awake () {
        // If none is found, Start returns and both objects keep their editor state.
        _main = GameObject.FindObjectOfType<main> ();
    }

    void Start () {
        if (_main == null) {
            return;
        }

        // Other language values leave both objects unchanged.
        if (_main._eCurLanguage == ELanguage.ENGLISH) {
            Language_EN ();
        } else if (_main._eCurLanguage == ELanguage.CHINESE) {
            Language_CN ();
        }
    }

    //==========================================================================================
    //==========================================================================================

    public void Language_EN () {
        if (_goEnglish != null) {
            _goEnglish.gameObject.SetActive (true);
        }

        if (_goChinese != null) {
            _goChinese.gameObject.SetActive (false);
        }
    }

    //--------------------------------------------------------------------------------

    public void Language_CN () {
        if (_goEnglish != null) {
            _goEnglish.gameObject.SetActive (false);
        }

        if (_goChinese != null) {
            _goChinese.gameObject.SetActive (true);
        }
    }
}
