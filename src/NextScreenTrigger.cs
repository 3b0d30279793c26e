/*
 * Training trigger that hides its TrainingScreen when a Player-tagged collider enters, then
 * disables its own collider so that it fires only once.
 */
using UnityEngine;

public class NextScreenTrigger : MonoBehaviour
{
    public TrainingScreen screen;
    public Color color;
    public Renderer rend;

    void        Awake()
    {
        // Falls back to this object's own Renderer when rend is unset.
        if (rend)
            rend.material.color = color;
        else
            GetComponent<Renderer>().material.color = color;
    }

    void        OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            screen.HideScreen();
            GetComponent<Collider>().enabled = false;
        }
    }
}
