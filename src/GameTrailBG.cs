/*
 * Animates background trails from a fixed set of GameTrailItem objects. Open restarts a coroutine
 * that every waittime seconds activates one random inactive item whose cooldown has passed, using
 * the normal colour at speed 1. OpenAllTrail instead recolours every item with the break colour
 * and speed and turns on all that may open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTrailBG : MonoBehaviour {

    public GameTrailItem[] alltrail;
    public float waittime = 5;
    public float break_speed = 3;
    public Color color_break = Color.white;
    /// <summary>
    /// Byte-style components divided by 255 give roughly (0.12, 0.56, 0.76, 1); Color does not
    /// clamp, so the division works.
    /// </summary>
    public Color color_nomal = new Color(31, 142, 193, 255) / 255;

    public void Open()
    {
        // Stopping first keeps repeated Open calls from running several spawn loops at once.
        StopAllCoroutines();
        StartCoroutine(OpenTrail());
    }

    public void OpenAllTrail()
    {
        for (int i = 0; i < alltrail.Length; i++)
        {
         
            // Every item is recoloured, including ones still on cooldown, so they use the break
            // style when they next open.
            alltrail[i].UpdateTrail(color_break, break_speed);
            if (alltrail[i].CanOpen())
            {
                alltrail[i].gameObject.SetActive(true);
            }
        }
    }

    public void OpenOneTrail()
    {
        List<GameTrailItem> templist = new List<GameTrailItem>();
        for (int i = 0; i < alltrail.Length; i++)
        {
            if (!alltrail[i].gameObject.activeSelf && alltrail[i].CanOpen())
            {
                templist.Add(alltrail[i]);
            }
        }
        // When nothing qualifies, this tick does nothing and the loop waits for the next one.
        if (templist.Count > 0)
        {
            int rand = Random.Range(0, templist.Count);
            templist[rand].UpdateTrail(color_nomal, 1);
            templist[rand].gameObject.SetActive(true);
        }
    }

    IEnumerator OpenTrail()
    {
        while (true)
        {
            OpenOneTrail();
            yield return new WaitForSeconds(waittime);
        }
    }
}
