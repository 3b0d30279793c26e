/*
 * One-shot flash effect: enabling it posts a start sound and resets the timer, and Update lifts
 * the object and fades the lights. After about 0.67 seconds it deactivates itself, which posts the
 * end sound.
 */
using UnityEngine;

public class FlashGrenadeExplosion : MonoBehaviour
{
    public GameObject lights;
    Material lightMat;
    float timer;
    bool processing = true;
    float origY;
    
    void OnEnable()
    {
        AkSoundEngine.PostEvent("flashExpl", gameObject);
        origY = transform.position.y;
        timer = 0;
    }
    
    void Update()
    {
        if (processing)
        {
            timer += Time.deltaTime * 1.5f;
            if (timer >= 1)
            {
                timer = 0;
                gameObject.SetActive(false);
                return;
            }
            // The rise curve 1−|2t−1|³ peaks 1.5 units up at t = 0.5; at t = 0.25 it gives 0.875,
            // about 1.31 units.
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(origY, origY + 1.5f, 1 - Mathf.Pow(Mathf.Abs(timer * 2 - 1), 3)), transform.position.z);

            lights.GetComponent<Renderer>().material.SetFloat("_Mod", 1 - timer);
        }
    }

    void OnDisable()
    {
        AkSoundEngine.PostEvent("flashDeact", gameObject);
    }
}
