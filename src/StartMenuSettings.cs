/*
 * Drives a start-menu settings screen. When enabled it copies the saved records and option toggles
 * from DataManager.gameData into the UI, and when disabled it writes the toggles back and saves.
 * Each toggle callback pushes its change straight into GameManager statics, and the sound and
 * music callbacks also adjust audio sources or restart music. A three-way control selector,
 * initialised in Awake from GameManager.control, keeps the chosen scheme locked on and saves any
 * change at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class StartMenuSettings : MonoBehaviour
{


    public Text score;
    public Text maxKills;

    public GameObject sound;
    public GameObject music;
    public GameObject mainCamera;
    public GameObject hardMode;

    public GameObject resetPanel;
    public GameObject controlPanel;
    /// <summary>
    /// Control scheme toggles by index: 0 is Swipe, 1 is PadLeft and 2 is PadRight. Awake and
    /// ControlChange both use this mapping, so the array needs at least three entries.
    /// </summary>
    public GameObject[] controls;



    /// <summary>
    /// Holds the single live instance; a second copy destroys its GameObject in Awake.
    /// </summary>
    public static StartMenuSettings instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != null)
            Destroy(gameObject);

        // Sets the toggle for the current scheme on and non-interactable, and the other two off
        // and clickable, so the player can only switch by picking another option. For example,
        // PadLeft leaves controls[1] on and locked. If control matches none of the three, the
        // toggles keep their scene state.
        if (GameManager.control == GameManager.GameControl.Swipe)
        {

            controls[0].GetComponent<Toggle>().isOn = true;
            controls[0].GetComponent<Toggle>().interactable = false;

            controls[1].GetComponent<Toggle>().isOn = false;
            controls[1].GetComponent<Toggle>().interactable = true;

            controls[2].GetComponent<Toggle>().isOn = false;
            controls[2].GetComponent<Toggle>().interactable = true;



        }

        if (GameManager.control == GameManager.GameControl.PadLeft)
        {

            controls[0].GetComponent<Toggle>().isOn = false;
            controls[0].GetComponent<Toggle>().interactable = true;

            controls[1].GetComponent<Toggle>().isOn = true;
            controls[1].GetComponent<Toggle>().interactable = false;

            controls[2].GetComponent<Toggle>().isOn = false;
            controls[2].GetComponent<Toggle>().interactable = true;


        }

        if (GameManager.control == GameManager.GameControl.PadRight)
        {

            controls[0].GetComponent<Toggle>().isOn = false;
            controls[0].GetComponent<Toggle>().interactable = true;

            controls[1].GetComponent<Toggle>().isOn = false;
            controls[1].GetComponent<Toggle>().interactable = true;

            controls[2].GetComponent<Toggle>().isOn = true;
            controls[2].GetComponent<Toggle>().interactable = false;


        }


    }



    void OnEnable()
    {


        // This runs on every enable, not just once, so values saved since the last visit appear
        // each time the menu reopens.
        score.text = "" + DataManager.gameData.recordScore;
        maxKills.text = "" + DataManager.gameData.recordKills;

        sound.GetComponent<Toggle>().isOn = DataManager.gameData.sfxVolume;
        music.GetComponent<Toggle>().isOn = DataManager.gameData.musicVolume;
        mainCamera.GetComponent<Toggle>().isOn = DataManager.gameData.cameraOrto;
        hardMode.GetComponent<Toggle>().isOn = DataManager.gameData.hardMode;






    }

    void OnDisable()
    {

        // The toggles must be copied back before SaveData, or their latest states would not be
        // written.
        DataManager.gameData.sfxVolume = sound.GetComponent<Toggle>().isOn;
        DataManager.gameData.musicVolume = music.GetComponent<Toggle>().isOn;
        DataManager.gameData.cameraOrto = mainCamera.GetComponent<Toggle>().isOn;
        DataManager.gameData.hardMode = hardMode.GetComponent<Toggle>().isOn;


        DataManager.SaveData();

    }

    /// <summary>
    /// Both branches restart the music; StartMusic reads globalMusic, so globalMusic has
    /// to be set before the call.
    /// </summary>
    public void ChangeValueMusic()
    {

        // The two branches differ only in globalMusic, which is 1 when the toggle is on and 0 when
        // off.
        bool isOn = music.GetComponent<Toggle>().isOn;
        if (isOn)
        {
            GameManager.globalMusic = 1;
            StartCoroutine(SoundManager.instance.StartMusic());

        }
        else
        {
            GameManager.globalMusic = 0;
            StartCoroutine(SoundManager.instance.StartMusic());

        }


    }

    public void ChangeValueSfx()
    {
        // Audio sources are found across the scene at the moment of the call, so sources created
        // later are not adjusted. In both branches the source tagged SoundManager is skipped.
        bool isOn = sound.GetComponent<Toggle>().isOn;
        if (isOn)
        {
            GameManager.globalSound = 1;

            AudioSource[] sources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
            foreach (AudioSource t in sources)
            {

                if (t.gameObject.tag != "SoundManager")
                {
                    // Turning sound on sets full volume 1 rather than restoring any earlier level.
                    t.volume = 1;


                }
            }
        }
        else
        {
            GameManager.globalSound = 0;

            AudioSource[] sources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
            foreach (AudioSource t in sources)
            {

                if (t.gameObject.tag != "SoundManager")
                {
                    // globalSound was just set to 0, so this multiplies each volume by 0; for
                    // example, 0.7 becomes 0.
                    t.volume = t.volume * GameManager.globalSound;


                }
            }

        }


    }


    public void ChangeCamera()
    {
        // Only the live GameManager flag changes here; the saved copy is written in OnDisable.
        bool isOn = mainCamera.GetComponent<Toggle>().isOn;
        if (isOn)
        {
            GameManager.cameraOrto = true;

        }
        else { GameManager.cameraOrto = false; }





    }
    public void ChangeMode()
    {
        // As in ChangeCamera, the live flag changes now and the saved hardMode value is written in
        // OnDisable.
        bool isOn = hardMode.GetComponent<Toggle>().isOn;
        if (isOn)
        {
            GameManager.hardMode = true;

        }
        else { GameManager.hardMode = false; }





    }

    public void ResetPanelON()
    {
        resetPanel.SetActive(true);
    }

    public void ResetPanelOFF()
    {
        resetPanel.SetActive(false);
    }

    public void ResetStage()
    {
        // Sets the starting stage back to 2 and also makes it the next stage. It saves at once
        // rather than waiting for OnDisable, then hides the reset panel.
        GameManager.startStage = 2;
        GameManager.nextStage = GameManager.startStage;
        DataManager.gameData.startStage = GameManager.startStage;
        DataManager.SaveData();
        ResetPanelOFF();
    }


    public void ControlPanelON()
    {
        controlPanel.SetActive(true);
    }

    public void ControlPanelOFF()
    {
        controlPanel.SetActive(false);
    }


    public void ControlChange(GameObject go)
    {
        // Only a toggle that has turned on acts here; off events are ignored.
        bool isOn = go.GetComponent<Toggle>().isOn;
            if (isOn)
        {

            foreach (GameObject gameObject in controls)
            {


                // Every other toggle is cleared and made clickable again so it can be chosen
                // later.
                if (gameObject != go)
                {
                    gameObject.GetComponent<Toggle>().isOn = false;

                    gameObject.GetComponent<Toggle>().interactable = true;

                }

                else if (gameObject == go)
                {
                    gameObject.GetComponent<Toggle>().isOn = true;
                    // Locking the chosen toggle stops the player from unticking it and leaving no
                    // scheme selected.
                    gameObject.GetComponent<Toggle>().interactable = false;

                    // The scheme is picked by the toggle's index in controls, then copied into the
                    // saved data and saved straight away.
                    if (gameObject == controls[0])
                    { GameManager.control = GameManager.GameControl.Swipe; }

                    if (gameObject == controls[1])
                    { GameManager.control = GameManager.GameControl.PadLeft; }

                    if (gameObject == controls[2])
                    { GameManager.control = GameManager.GameControl.PadRight; }

                    DataManager.gameData.control = GameManager.control;
                    DataManager.SaveData();

                }




            }


        }




    }


}
