/*
 * In-game state of one support button: unlocked flag, spent flag, lock image and spent label.
 */
using UnityEngine;
using UnityEngine.UI;


public class SupportInfoInGame: MonoBehaviour {

    public bool succes;
    public bool spent;
    public Image lockImage;
    public Text spentText;
}
