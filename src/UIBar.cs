/*
 * Draws a segmented bar for health, heat, stamina or a boss, with one sprite segment per unit.
 * Each bar registers itself in a static field for its type. Other code sets CurrentValue, which
 * clamps the value and redraws the bar. Any value above barSize becomes ExtendedValue, which
 * rebuilds a longer row of segments drawn with the extended sprite. When the value drops and a
 * reduction sprite is set, the lost segments show that sprite for reductionShowTime before they
 * turn empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBar : MonoBehaviour
{
    public enum Bar
    {
        Health, Heat, Stamina, Boss
    }
    public Bar barType;

    public Sprite fullBar, emptyBar, reductionBar, flashRedBar, extendedBar;
    public float reductionShowTime;

    public int barSize;
    /// <summary>
    /// previousValue is the level the reduction sprite reaches up to; it catches up to currentValue
    /// after the delay, or at once when there is no reduction sprite.
    /// </summary>
    float currentValue;
    float previousValue;
    float extendedValue;

    public GameObject segmentObject;
    public Transform rightEnd;
    public Vector3 rightEndOrigin;

    SpriteRenderer[] segments;

    public static UIBar health, heat, stamina, boss;
    /// <summary>
    /// The stamina bar updates this while a drop is being shown, backdating it by staminaWaitTime
    /// when staminaDontWait is set.
    /// </summary>
    public static float staminaRestartTime;
    public static float staminaWaitTime = 0.75f;
    public static bool staminaDontWait;

    public float CurrentValue {
        get { return currentValue; }
        set { 
        if(currentValue != value)
        {
            currentValue = value;
            UpdateBar();
        }
    }}

    public float ExtendedValue
    {
        get { return extendedValue; }
        set
        {
            if(extendedValue != value)
            {
                extendedValue = value;
                BuildBar();
                UpdateBar();
            }
        }
    }

    void Awake()
    {
        rightEndOrigin = rightEnd.localPosition;

        // The bar starts full.
        currentValue = barSize + extendedValue;
        BuildBar();
        UpdateBar();

        if(barType == Bar.Health)
            health = this;
        else if(barType == Bar.Heat)
            heat = this;
        else if(barType == Bar.Stamina)
            stamina = this;
        else if(barType == Bar.Boss)
        {
            boss = this;
            // The boss bar starts hidden.
            gameObject.SetActive(false);
        }

        previousValue = currentValue;

        // Frenzy and shmup modes hide only the heat and stamina bars.
        if(GameControl.frenzyMode || Player.instance.GetComponent<PlayerMovement>().shmupMode)
        {
            if(barType == Bar.Stamina || barType == Bar.Heat)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void BuildBar()
    {
        if(extendedValue > 0)
        {
            // An extended bar is refilled to its new full length when it is rebuilt.
            currentValue = barSize + extendedValue;
        }

        if(segments != null)
        {
            // Index 0 is the template segment itself, so only the clones from index 1 up are
            // destroyed.
            for(int i = 1; i < segments.Length; i++)
            {
                Destroy(segments[i].gameObject);
            }
        }

        rightEnd.localPosition = rightEndOrigin;

        // For example, barSize 5 with extended 1.5 gives 7 slots; the loop clones up to index 6,
        // each clone one segment width further right, and moves the right end piece along with
        // them.
        segments = new SpriteRenderer[barSize + Mathf.CeilToInt(ExtendedValue)];
        segments[0] = segmentObject.GetComponent<SpriteRenderer>();
        float segmentWidth = segmentObject.GetComponent<Renderer>().bounds.size.x;
        for(int i = 1; i < barSize + extendedValue; i++)
        {
            GameObject newSegment = Instantiate(segmentObject, transform);
            segments[i] = newSegment.GetComponent<SpriteRenderer>();
            newSegment.transform.position += Vector3.right * (segmentWidth * i);

            rightEnd.position += Vector3.right * segmentWidth;
        }
    }

    void UpdateBar()
    {
        // Clamped to 0 through barSize plus extendedValue, and any part above barSize is then
        // treated as extension.
        currentValue = Mathf.Clamp(currentValue, 0, barSize + extendedValue);
        ExtendedValue = Mathf.Max(currentValue - barSize, 0);

        for(int i = 0; i < barSize + extendedValue; i++)
        {
            // For example, with barSize 10, previous 8 and current 5, segments 0-4 are full, 5-7
            // show reduction and 8-9 are empty.
            if(i < Mathf.RoundToInt(currentValue))
            {
                segments[i].sprite = i < barSize ? fullBar : extendedBar;
            }
            else if(reductionBar != null && i < Mathf.RoundToInt(previousValue))
            {
                segments[i].sprite = reductionBar;
            }
            else
            {
                segments[i].sprite = emptyBar;
            }
        }

        if(reductionBar != null && currentValue < previousValue)
        {
            // After reductionShowTime, previousValue drops to this target and the reduction
            // segments turn empty.
            StartCoroutine(RemoveRedBar(currentValue));
        }
        else
        {
            previousValue = CurrentValue;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch(barType)
        {
            case Bar.Health:
                if(Player.instance.state == Player.State.Dead)
                {
                    // A dead player's health bar is emptied.
                    CurrentValue = 0;
                }
                break;
            case Bar.Stamina:
                // This is true while a drop is still shown, so the restart time keeps moving
                // forward until the reduction clears.
                if(previousValue > CurrentValue)
                {
                    if(!staminaDontWait)
                        staminaRestartTime = Time.time;
                    else
                        staminaRestartTime = Time.time - staminaWaitTime;
                }
                break;
            case Bar.Heat:
                break;
        }
    }

    IEnumerator RemoveRedBar(float targetValue)
    {
        yield return new WaitForSeconds(reductionShowTime);
        previousValue = targetValue;
        UpdateBar();
    }
}
