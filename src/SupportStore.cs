/*
 * Drives a support purchase screen. When enabled, it looks up each child of panel by name in
 * GameManager.updateSupport and shows that child as buyable or already bought. Clicking a support
 * opens either a locked-info dialog or a purchase dialog. The purchase dialog stores the chosen
 * object in currentSupport so YesBuySupport can charge its cost. A successful purchase deducts
 * tokens, marks the entry "succes", refreshes the upgrade panel's token display and saves through
 * DataManager, while a shortfall opens panelInfo instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportStore : MonoBehaviour
{
    public GameObject panel;
    public GameObject panelInfo;
    public GameObject panelUpgrade;
    public GameObject buySupportPanel;
    public GameObject infoLockedPanel;
    public GameObject currentSupport;

    public Text infoLockedPanelText;
    public Text buySupportPanelText;

    public Image trooper;
    public Image medic;
    public Image tokens;
    public Image airstrike;
    public Image robot;
    public Image helicopter;

    /// <summary>
    /// Children whose name is absent from updateSupport, or whose value is neither "unlocked" nor
    /// "succes", keep whatever image and button state they already have.
    /// </summary>
    private void OnEnable()
    {
        foreach (Transform s in panel.transform)
        {
            if(GameManager.updateSupport.ContainsKey(s.name))
            {
                SupportInfo info = s.gameObject.GetComponent<SupportInfo>();
                string value = GameManager.updateSupport[s.name];
                
                if(value == "unlocked")
                {
                    info.lockImage.gameObject.SetActive(false);
                    info.tokensImage.gameObject.SetActive(true);
                    info.succesImage.gameObject.SetActive(false);

                    s.gameObject.GetComponent<Button>().interactable = true;
                }
                else if(value == "succes")
                {
                    // Turning off the Button component stops clicks on a bought support without
                    // touching its interactable flag.
                    s.gameObject.GetComponent<Button>().enabled = false;

                    info.lockImage.gameObject.SetActive(false);
                    info.tokensImage.gameObject.SetActive(false);
                    info.succesImage.gameObject.SetActive(true);
                }
            }
        }
    }

    private void OnDisable()
    {
        // Runs whenever the store is hidden, including through ClosePanel, so tutorial images come
        // back each time.
        TutorialManager.instance.AllImageON();
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }

    public void OpenInfoLockedPanel(GameObject _support)
    {
        infoLockedPanel.SetActive(true);

        SupportInfo info = _support.GetComponent<SupportInfo>();
        // For example, an openedAfterStage of 3 produces "available after 3 stage".
        string stage = info.openedAfterStage + " stage";

        infoLockedPanelText.text = info.discription + ".\nThis support will be available after " + stage;
    }

    public void CloseInfoLockedPanel()
    {
        infoLockedPanel.SetActive(false);
    }

    public void OpenBuySupportPanel(GameObject _support)
    {
        buySupportPanel.SetActive(true);

        SupportInfo info = _support.GetComponent<SupportInfo>();
        buySupportPanelText.text = info.discription + ".\nPurchase the support for " + info.cost + " tokens?";

        // YesBuySupport reads this field, so this method must run before the purchase is
        // confirmed.
        currentSupport = _support;
    }

    public void YesBuySupport()
    {
        SupportInfo info = currentSupport.GetComponent<SupportInfo>();

        // An equal balance is enough: 50 tokens buys a 50-cost support and leaves 0.
        if (info.cost <= GameManager.currentTokens)
        {
            GameManager.currentTokens -= info.cost;

            DataManager.gameData.tokens = GameManager.currentTokens;
            GameManager.updateSupport[currentSupport.name] = "succes";

            info.tokensImage.gameObject.SetActive(false);
            info.succesImage.gameObject.SetActive(true);
            info.GetComponent<Button>().enabled = false;

            panelUpgrade.GetComponent<UpgradePanel>().SyncTokens();

            // The whole dictionary, now holding the "succes" entry, is copied into gameData before
            // saving.
            DataManager.gameData.updateSupport = GameManager.updateSupport;
            DataManager.SaveData();

            buySupportPanel.SetActive(false);

            // The tutorial highlight on the support element is shown only while its name is not
            // yet in TutorialManager.tutorial.
            if (!TutorialManager.tutorial.Contains(TutorialManager.instance.support.name))
            {
                TutorialManager.instance.ImageON(TutorialManager.instance.support.gameObject);
            }
        }
        else
        {
            panelInfo.SetActive(true);
        }
    }

    public void CloseBuySupportPanel()
    {
        buySupportPanel.SetActive(false);
    }
}
