/*
 * Holds a store entry's count and cost texts, product ID and ADS flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreImageController : MonoBehaviour
{
    public Text count;
    public Text cost;
    public string ID_product;
    public bool ADS;
}
