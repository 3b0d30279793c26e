/*
 * Map button for the play-with-friends panel. Instead of loading a map, it hides the menu, shows
 * the logo, and half a second later asks the panel to create a private room for this button's
 * gamemode.
 */
using UnityEngine;

public class PWFMapButton : MapButton
{
    public UIPanelPlayWithFriends pwfPanel;
    public MainMenuVisualController mmvc;

    public override void Awake()
    {
        base.Awake();
        if (pwfPanel == null)
        {
            // Falls back to the nearest parent panel when none is assigned in the inspector.
            pwfPanel = GetComponentInParent<UIPanelPlayWithFriends>();
        }
    }

    public override void LoadMapDeathmatch()
    {
        mmvc.DeActivate();
        Logo.instance.Activate();
        Invoke("LoadMap", 0.5f);
    }

    public override void LoadMap()
    {
        pwfPanel.CreatePrivateRoom(gamemode);
    }
}
