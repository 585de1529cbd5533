using UnityEngine;

/// <summary>
/// Support helicopter: comes down from above the player, drops the trooper it carries, then flies
/// off and is destroyed. The trooper lands and waits, like a prisoner, for the player to pick it up.
/// </summary>
public class HelicopterSupport : MonoBehaviour
{
    public GameObject trooper;
    public float speed = 20f;
    public float dropHeight = 3f;

    Vector3 dropPosition;
    bool dropped;

    void Start()
    {
        dropPosition = new Vector3(transform.position.x, dropHeight, transform.position.z);
    }

    void Update()
    {
        if (!dropped)
        {
            transform.position = Vector3.MoveTowards(transform.position, dropPosition, speed * Time.deltaTime);
            if (transform.position == dropPosition) DropTrooper();
        }
        else
        {
            transform.position += Vector3.up * speed * Time.deltaTime;
        }
    }

    void DropTrooper()
    {
        dropped = true;

        GameObject mob = Instantiate(trooper, transform.position, transform.rotation);
        // The trooper jumps down and falls to the ground (MobController.Landing).
        mob.GetComponent<MobController>().landing = true;

        Destroy(gameObject, 5f);
    }
}
