/*
 * Cycles through objects as a slideshow behind a fading cover. State 0 waits showingTime+delay,
 * state 1 fades the cover to opaque and swaps in the next object, and state 2 fades it out and
 * restarts the wait. Timing uses real and unscaled time, so the cycle keeps running when timeScale
 * is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsQuickViewer : MonoBehaviour {

	public GameObject[] objects;

	float showTime;

	public float showingTime = 5;

	public float delay;

	public float fadingSpeed = 1;

	float value;

	int state;

	public Image cover;

	int num;
	
	void Start ()
	{
		num = 0;
		showTime = Time.realtimeSinceStartup;
	}
		
	void Update ()
	{
		if(state==0)
		{
			if( Time.realtimeSinceStartup > showTime+showingTime+delay)
				state ++;
		}else if(state==1)
		{
			value += Time.unscaledDeltaTime*fadingSpeed;
			value = Mathf.Clamp01(value);
			Color color = cover.color;
			color.a = value;
			cover.color = color;

			if(value >= 1)
			{
				state ++;
				objects[num].SetActive(false);
				// Mathf.Repeat wraps the index; with 3 objects, num 2 moves to 0.
				num = Mathf.FloorToInt( Mathf.Repeat(num+1, objects.Length) );
				objects[num].SetActive(true);
			}
		}else{
			value -= Time.unscaledDeltaTime*fadingSpeed;
			value = Mathf.Clamp01(value);
			Color color = cover.color;
			color.a = value;
			cover.color = color;

			if(value <= 0)
			{
				state = 0;
				showTime = Time.realtimeSinceStartup;
			}
		}
	}
}
