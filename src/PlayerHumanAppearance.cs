/*
 * For the owning client only, reads the selected head and body indices from ObscuredPrefs, writing
 * 0 first for any missing key, and passes them to OnApplyRenderers.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerHumanAppearance : PlayerAppearance {
	public override void ApplyAppearance ()
	{

        if (!photonView.isMine) return;
		
		if(!ObscuredPrefs.HasKey("SELECTED_HEAD"))
        {
			ObscuredPrefs.SetInt("SELECTED_HEAD", 0);
		}
		
		if(!ObscuredPrefs.HasKey("SELECTED_BODY"))
		{
			ObscuredPrefs.SetInt("SELECTED_BODY", 0);
		}

        selectedHead = ObscuredPrefs.GetInt("SELECTED_HEAD");
		selectedBody = ObscuredPrefs.GetInt("SELECTED_BODY");

        OnApplyRenderers(selectedHead, selectedBody);
	}
}
