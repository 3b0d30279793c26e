/*
 * Plays the game's first start, which opens the training room instead of the menu, through its
 * screens: the welcome, moving into a zone, aiming at a dummy, a fight in which standing still
 * gets the player killed and replayed, and the done screen that returns to the menu. WaitFor polls
 * up to 200 times at 0.1 s, giving each screen about 20 seconds to appear. Shoot holds the RotZ
 * and PressTime axes for the given time, then releases the press.
 */
using UnityEngine;
using Xunit;

public class TrainingTests
{
    static void WaitFor(string name)
    {
        for (int i = 0; i < 200 && !Menu.Shown(name); i++) Host.Wait(0.1f);
        Assert.True(Menu.Shown(name), name);
    }

    static void Shoot(float seconds)
    {
        Host.Command("axis RotZ 1");
        Host.Command("axis PressTime 1");
        Host.Wait(seconds);
        Host.Command("axis PressTime 0");
    }

    [Fact]
    public void FirstStartTrainsThroughEveryScreenAndDyingReplaysTheFight()
    {
        Play.Start();
        WaitFor("WelcomeOk");
        Assert.Equal("trainRoom", Play.Scene);
        // The training room is opened with room for six players.
        Assert.Equal(6, PhotonNetwork.room.MaxPlayers);
        Host.Click("WelcomeOk");

        // Walk into the zone; no gun until the aiming screen.
        WaitFor("ZoneMove(Clone)");
        Host.Wait(0.5f);
        Assert.True(Menu.Shown("MoveStick"));
        Assert.False(TrainingMaster.canShoot);
        Host.Command("axis Vertical 1");
        // Holding forward for 1.5 seconds is enough to reach the zone.
        Host.Wait(1.5f);
        Host.Command("axis Vertical 0");
        Assert.True(Menu.Shown("ScreenAim") && Menu.Shown("Dummy(Clone)"));
        Shoot(1.5f);

        // The fight: standing still gets the player killed, the dead screen replays the fight.
        WaitFor("ShootingDummy(Clone)");
        WaitFor("ScreenDead");
        // After the dead screen, the shooting dummy spawns again for the replay.
        WaitFor("ShootingDummy(Clone)");
        Host.Wait(0.2f);
        Shoot(2f);
        WaitFor("DoneOk");
        // The dummy is gone once the fight is won.
        Assert.False(Menu.Shown("ShootingDummy(Clone)"));

        Host.Click("DoneOk");
        Host.Wait(3f);
        Assert.Equal("menu", Play.Scene);
        Assert.True(GPGServices.IsAchieventUnlocked("YOUR_TRAINING_ACHIEVEMENT_ID")); // the menu's GPGServices signed in
        Host.Wait(2f);
        Menu.Tap();
        Host.Wait(2f);
        // The tutorial button starts training again from the menu.
        Host.Click("TutorialButton");
        Assert.True(Logo.instance.on);
        WaitFor("WelcomeOk");
        // Training runs inside a Photon room, which is joined again here.
        Assert.True(PhotonNetwork.inRoom);
    }
}
