/*
 * Scrolls a menu vertically so the cursor stays within deadZone of the menu's position. Menus with
 * fewer than minItems entries never move.
 */
using UnityEngine;

public class ScrollingMenu : MonoBehaviour
{
    public Transform cursor;
    public float deadZone;
    public float scrollSpeed;
    public TextMenu menu;
    public int minItems;

    void Update()
    {
        if (menu.items.Length < minItems)
        {
            return;
        }
        float sp = scrollSpeed;
        if (Time.timeSinceLevelLoad <= 0.1f)
        {
            // Snaps into place during the first 0.1 seconds after a load.
            sp = 9999f;
        }
        Vector3 pos = transform.position;
        float cY = cursor.position.y;
        // Aims for the nearest position that puts the cursor back in the band: with the menu at 0,
        // the cursor at 5 and deadZone 2, the target is 3.
        float targetY = Mathf.Clamp(pos.y, cY - deadZone, cY + deadZone);
        pos.y = Mathf.MoveTowards(pos.y, targetY, sp * Time.deltaTime);
        transform.position = pos;
    }
}
