/*
 * Keeps a UI marker on the boss's screen position, or pins it to an inset screen edge and points
 * it toward the boss when the boss is off-screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffScreenIndicator : MonoBehaviour {

	private Transform _transform;

	public Transform bossPosition;

	// Use this for initialization
	void Start () {
	
		_transform = transform;
	
	}

	/// <summary>
	/// Running after all Update calls lets the marker follow the boss's position for this frame.
	/// </summary>
	void LateUpdate () {
		currentPositionIndicator();
	} 

	public void currentPositionIndicator(){

		Vector2 bossPos = Camera.main.WorldToScreenPoint(bossPosition.position);
		if(bossPos.x > 0 && bossPos.x < Screen.width && bossPos.y > 0 && bossPos.y < Screen.height)
        {
            // Visible boss: the marker sits one pixel below its screen point.
            _transform.position = bossPos - Vector2.up;
        }
        else
        {
            Vector2 halfScreen = new Vector2(Screen.width, Screen.height) / 2;
            // Screen-centre origin, so the direction can be measured from the middle.
            bossPos -= halfScreen;
            float angle = Mathf.Atan2(bossPos.y, bossPos.x);
            angle -= 90 * Mathf.Deg2Rad;
            float cos = Mathf.Cos(angle);
            float sin = -Mathf.Sin(angle);
            bossPos = halfScreen + new Vector2(sin * 150, cos * 150);
            // Here cos holds the direction's y part and sin its x part, so m is the slope y/x.
            float m = cos / sin;

            Vector2 screenBounds = halfScreen * 0.9f;
            if(cos > 0)
            {
                // Boss above centre: the marker goes on the top edge. For example, bounds (864,
                // 486) and m = 1 give (486, 486).
                bossPos = new Vector2(screenBounds.y / m, screenBounds.y);
            }else
            {
                bossPos = new Vector2(-screenBounds.y / m, -screenBounds.y);

            }
            // Past a side edge, the marker moves onto that side instead, with y = x·m.
            if(bossPos.x > screenBounds.x)
            {
                bossPos = new Vector2(screenBounds.x, screenBounds.x * m);
            }
            else if(bossPos.x < -screenBounds.x)
            {
                bossPos = new Vector2(-screenBounds.x, -screenBounds.x * m);
            }
            bossPos += halfScreen;
            _transform.position = bossPos;
            // The 90° offset turns the marker's up axis toward the boss.
            _transform.localRotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
        }
	}

}
