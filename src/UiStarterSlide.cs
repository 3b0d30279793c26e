/*
 * Slides a UI element in from off-screen along the chosen axes and slides it back out before
 * disabling it. OnEnable records the resting and hidden positions the first time and swaps them on
 * later enables, so startPos is again the target. Update eases the element toward startPos once
 * the delay passes. DeActivate swaps the pair so the element eases toward the hidden spot, then
 * disables the object 0.33 seconds later in unscaled time.
 */
using UnityEngine;

public class UiStarterSlide : MonoBehaviour
{
    public float speed = 2.0f;
    public bool positiveDirection = true;
    public float correction = 1.0f;
    public float delay;
    public bool xAxis;
    public bool yAxis;

    private float startTime;

    private Vector3 startPos;
    private Vector3 hidePos;
    private Vector3 disablePos;
    private bool firstFrame = true;

    private float lastRealTime;
	private bool test = true;
    public bool movingOut = false;

    void Update()
    {
        float delta = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;

        if (startTime + delay < Time.realtimeSinceStartup)
        {
            // Each frame this covers speed*unscaledDeltaTime of the remaining distance, an
            // ease-out: with speed 2 and a 0.02 s frame that is 4%. Axes left false do not move.
            transform.position = new Vector3(transform.position.x + (startPos.x - transform.position.x) * IOTime.unscaledDeltaTime * speed * (xAxis ? 1 : 0),
                transform.position.y + (startPos.y - transform.position.y)*IOTime.unscaledDeltaTime*speed * (yAxis ? 1 : 0), transform.position.z);

        }
		// Only the first Update after creation snaps the element to hidePos.
		if(test) {
			transform.position = hidePos;
		}
		test  = false;
    }

    void OnEnable()
    {
        movingOut = false;
        if (firstFrame)
        {
            startPos = transform.position;
            // The hidden spot is one screen height times correction away along each enabled axis,
            // and a negative direction subtracts it.
            hidePos = new Vector3(transform.position.x + Screen.height * correction * (xAxis ? 1 : 0) * (positiveDirection ?  1 : -1), transform.position.y + Screen.height * correction * (yAxis ? 1 : 0) * (positiveDirection ? 1 : -1), transform.position.z);
            disablePos = hidePos;
            firstFrame = false;
        }
        else
        {
            Swap();
        }
        startTime = Time.realtimeSinceStartup;
        transform.position = hidePos;
        lastRealTime = Time.realtimeSinceStartup;

        //if we open this after it has been tweened out and reset fire OnEnable we need to make it start from the center.
        if (startPos == disablePos)
        {
            transform.position = startPos;
            Swap();
        }
    }

    public void DeActivate()
    {
        if (gameObject.activeInHierarchy)
        {
            Swap();
            this.InvokeUnscaled(TrueDeactivate, 0.33f);
        }
    }

    public void TrueDeactivate()
    {
        gameObject.SetActive(false);
    }

    public void Swap()
    {
        Vector3 a = hidePos;
        hidePos = startPos;
        startPos = a;

        // True only while the target is the hidden position.
        movingOut = startPos == disablePos;

    }
}
