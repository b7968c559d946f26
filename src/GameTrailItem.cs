/*
 * Controls one background trail. Disabling or closing clears the trail, hides the object and
 * stamps closetime. CanOpen then refuses to reopen it for one second. UpdateTrail sets colour,
 * trail length and animation speed together.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTrailItem : MonoBehaviour {

    public TrailRenderer trailrender;
    float closetime;
    private void OnDisable()
    {
        // Setting time to 0 clears the drawn trail so it does not reappear stale.
        trailrender.time = 0;
        closetime = Time.time;
        gameObject.SetActive(false);
    }

    public void CloseSelf()
    {
        trailrender.time = 0;
        closetime = Time.time;
        gameObject.SetActive(false);
    }

    public void UpdateTrail(Color color,float speed)
    {
        if (trailrender!=null)
        {
            trailrender.startColor = color;
            trailrender.endColor = color;

            // A higher speed shortens the trail: speed 3 gives 0.333 seconds, speed 1 gives 1
            // second.
            trailrender.time = 1 / speed;
        }
        Animator anim = GetComponent<Animator>();
        anim.speed = speed;
    }

    public bool CanOpen()
    {
        // closetime starts at 0, so an item never closed can open only after the first second of
        // play.
        return closetime + 1 < Time.time;
    }
}
