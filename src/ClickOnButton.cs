using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Script for Pad buttons. Call UIcontrol's pad method with button's order id for synthezise movement buttons control
public class ClickOnButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public int direction;
    public GameObject ui;
    private UIcontrol uiControl;
    
    // Use this for initialization
    void Start()
    {
        // ui must be set in the inspector and hold a UIcontrol, or Pad calls fail.
        uiControl = ui.GetComponent<UIcontrol>();
    }

    /// <summary>
    /// Only the press is sent; release does nothing, so Pad must handle a single press event.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        uiControl.Pad(direction);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
