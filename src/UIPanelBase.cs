/*
 * Base for the UI panels that UIMaster looks up by type. Awake runs the overridable Init hook, and
 * ShowPanel and HidePanel only toggle the GameObject's active state, ignoring parameters unless a
 * subclass uses them.
 */
using UnityEngine;

public class UIPanelBase : Photon.PunBehaviour
{
    public GlobalData.UIPanel type;
    public bool alwaysShown;
    

    public virtual void Init() { }
    

    public virtual void Awake()
    {
        Init();
    }

    public virtual void ShowPanel(params object[] parameters)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void HidePanel()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
