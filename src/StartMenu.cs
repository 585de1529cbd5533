/*
 * Handles the main-menu buttons: the settings toggle, quit, and starting the main game or the
 * arena. Starting sets GameManager.gameMode before calling GameManager.instance.StartGame.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour
{
    public GameObject settingsPanel;
    public GameObject warningPanel;
    public GameObject warningArenaPanel;

	void Start()
    {
        // The settings panel always starts hidden, whatever its state in the scene.
        settingsPanel.SetActive(false);
	}

	public void QuitGame()
    {
        Application.Quit();
    }

    public void SettingsON()
    {
        settingsPanel.SetActive(true);
    }

    public void SettingsOFF()
    {
        settingsPanel.SetActive(false);
    }

    public void MainGameStart()
    {
        GameManager.gameMode = GameManager.GameMode.MainGameMode;

        GameManager.instance.StartGame();
    }

    public void ArenaGameStart()
    {
        // The arena needs at least two entries in openedSlots; with fewer, only the warning panel
        // opens.
        if (GameManager.openedSlots.Count >= 2)
        {
            GameManager.gameMode = GameManager.GameMode.ArenaMode;

            GameManager.instance.StartGame();
        }
        else {
            WarningArenaON();
        }
    }

    /// <summary>
    /// Starts nothing; it only opens the warning panel.
    /// </summary>
    public void ZGameStart()
    {
        WarningON();
    }

    public void WarningON()
    {
        warningPanel.SetActive(true);
    }

    public void WarningOFF()
    {
        warningPanel.SetActive(false);
    }

    public void WarningArenaON()
    {
        warningArenaPanel.SetActive(true);
    }

    public void WarningArenaOFF()
    {
        warningArenaPanel.SetActive(false);
    }
}
