/*
 * A lock-picking minigame built from a row of UI locks, each with a target strip and a sliding
 * zone. Initialize must run first: it registers this object with UI_element and binds each Locks
 * entry to a child of that component's locks container. Start_unlock(true) shows the panel and
 * makes only lock 0 active. Comparison slides the active zone back and forth, and each Unlock call
 * tests it against its target, moving one lock forward on a hit or back on a miss, until the last
 * lock succeeds and sets isFinish.
 */
using UnityEngine;

[System.Serializable]
public class Mission_Hacking {
    UI_element scr_UI_element;

    public Locks[] locks;
    public bool isFinish;

    public void Initialize()
    {
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_UI_element.lock_object = this;

        // Only the first childCount - 1 children are bound, so the container's last child is never
        // used. Entries past the array length are skipped.
        for (int i = 0; i < scr_UI_element.locks.childCount - 1; i++) // без той хуйни что снизу лок дает итогого лок детей 5...
        {
            if (locks.Length > i)
            {
                locks[i].locks = scr_UI_element.locks.GetChild(i).GetComponent<RectTransform>();
                locks[i].lock_targets = locks[i].locks.GetChild(0).GetComponent<RectTransform>();
                locks[i].lock_zone = locks[i].locks.GetChild(1).GetComponent<RectTransform>();
                // startPos is recorded here, so Start_unlock resets zones to where they were when
                // Initialize ran.
                locks[i].startPos = locks[i].lock_zone.anchoredPosition;
            }
        }
    }

    public void Start_unlock(bool isStart) {
        if (isStart)
        {
            // The panel is the grandparent of lock 0's zone, so every lock must sit under that
            // same panel.
            locks[0].lock_zone.transform.parent.parent.gameObject.SetActive(true);
            for (int i = 0; i < locks.Length; i++)
            {
                locks[i].lock_zone.anchoredPosition = locks[i].startPos;
            }
            locks[0].isActive = true;
            isFinish = false;

            Camera.main.GetComponent<select_control>().button_control_player.SetActive(false);
        }
        else {
            locks[0].lock_zone.transform.parent.parent.gameObject.SetActive(false);
            for (int i = 0; i < locks.Length; i++)
            {
                locks[i].lock_zone.anchoredPosition = locks[i].startPos;
                locks[i].isActive = false;
            }

            Camera.main.GetComponent<select_control>().button_control_player.SetActive(true);
        }
    }

    public void Unlock() {
        for (int i = 0; i < locks.Length; i++)
        {
            if (locks[i].isActive)
            {
                // A hit means the zone lies wholly inside the target, that is the center offset is
                // at most half of (target width - zone width). Example: target at x 0 and 100
                // wide, zone 20 wide: the zone's x must lie between -40 and 40.
                if (locks[i].lock_zone.anchoredPosition.x <= locks[i].lock_targets.anchoredPosition.x + locks[i].lock_targets.rect.width * 0.5f - locks[i].lock_zone.rect.width * 0.5f & locks[i].lock_zone.anchoredPosition.x >= locks[i].lock_targets.anchoredPosition.x - locks[i].lock_targets.rect.width * 0.5f + locks[i].lock_zone.rect.width * 0.5f)
                {
                    locks[i].isActive = false;
                    if (i < locks.Length - 1)
                    {
                        locks[i + 1].isActive = true;
                    }
                    else {
                        Start_unlock(false);
                        isFinish = true;
                    }
                    // Only the first active lock is tested on each call.
                    break;
                }
                else {
                    // A miss on lock 0 keeps it active, so the player can retry without going
                    // further back.
                    if (i > 0)
                    {
                        locks[i].isActive = false;
                        locks[i - 1].isActive = true;
                    }
                    break;
                }
            }
        }
    }

    public void Comparison() {
        for (int i = 0; i < locks.Length; i++)
        {
            if (locks[i].isActive)
            {
                if (locks[i].isMoveLeft)
                {
                    // Lerp halfway toward x - lock_speed moves the zone by lock_speed / 2 on each
                    // call, with no frame-time scaling.
                    locks[i].lock_zone.anchoredPosition = new Vector2(Mathf.Lerp(locks[i].lock_zone.anchoredPosition.x, locks[i].lock_zone.anchoredPosition.x - locks[i].lock_speed, 0.5f), locks[i].lock_zone.anchoredPosition.y);
                    // The zone turns around only once it has fully passed the container's edge.
                    // Example: container 300 wide and zone 20 wide: it turns at x -160 and at x
                    // 160.
                    if (locks[i].lock_zone.anchoredPosition.x <= -locks[i].locks.rect.width * 0.5f - locks[i].lock_zone.rect.width * 0.5f)
                    {
                        locks[i].isMoveLeft = false;
                    }
                }
                else
                {
                    locks[i].lock_zone.anchoredPosition = new Vector2(Mathf.Lerp(locks[i].lock_zone.anchoredPosition.x, locks[i].lock_zone.anchoredPosition.x + locks[i].lock_speed, 0.5f), locks[i].lock_zone.anchoredPosition.y);
                    if (locks[i].lock_zone.anchoredPosition.x >= locks[i].locks.rect.width * 0.5f + locks[i].lock_zone.rect.width * 0.5f)
                    {
                        locks[i].isMoveLeft = true;
                    }
                }
            }
        }
    }
}
