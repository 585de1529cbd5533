/*
 * Inspector data for one support entry: unlock stage, description, cost and status images.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportInfo : MonoBehaviour
{

    public string openedAfterStage;
    public string discription;
    public Image lockImage;
    public Image succesImage;
    public Image tokensImage;

    string descriptionText;
    public int cost;

}
