/*
 * Drives the menu's friends page against rooms set up through Host and PhotonServer, checking the
 * status line for an empty name, a missing room, a full room and a taken name, then creating a
 * private team deathmatch room and finding an open one.
 */
using Xunit;

public class FriendsTests
{
    [Fact]
    public void FindingAndCreatingAPrivateRoomFromTheMenu()
    {
        Menu.Open();
        Host.Room("closed", false);
        Host.Room("taken", true);
        Host.Click("FriendsButton");
        Host.Click("FindRoomButton");
        Assert.Equal("INPUT ROOM NAME, PLEASE.", Menu.Text("FriendsStatus"));

        Host.Command("type RoomNameInput nosuch");
        Host.Click("FindRoomButton");
        // Right after the search starts the create button stays hidden; the not-found text follows
        // within 11 s.
        Assert.False(Menu.Shown("CreateRoomButton"));
        Host.Wait(11f);
        Assert.Equal("ROOM NOT FOUND.CREATE NEW ONE?", Menu.Text("FriendsStatus"));
        Host.Command("type RoomNameInput closed");
        Host.Click("FindRoomButton");
        Host.Wait(1.5f);
        Assert.Equal("THIS ROOM IS FULL, TRY TO FIND ANOTHER ONE.", Menu.Text("FriendsStatus"));

        Host.Command("type RoomNameInput taken");
        Host.Click("CreateRoomButton");
        Host.Wait(1f);
        // Seven taps on the players button must leave the count at 8, the size the room is later
        // made with.
        for (int i = 0; i < 7; i++) Host.Click("MorePlayersButton");
        Assert.Equal("8", Menu.Text("PlayersCount"));
        Host.Click("FriendsCaptureTheFlag");
        Host.Wait(4f);
        Assert.Equal("ROOM IS EXIST ALREADY, TRY TO INPUT ANOTHER NAME.", Menu.Text("FriendsStatus"));

        Host.Command("type RoomNameInput mine");
        Host.Click("CreateRoomButton");
        Host.Wait(1f);
        Host.Click("FriendsTeamDeathmatch");
        Host.Wait(4f);
        Assert.Contains(Play.Scene, Scenes.MapNames);
        Room room = PhotonNetwork.room;
        Assert.Equal("mine", room.Name);
        Assert.Equal(8, room.MaxPlayers);
        Assert.Equal(GlobalData.Gamemode.TEAM_DEATHMATCH_, room.CustomProperties["GAMEMODE"]);
        // A room made from this page asks for no bots.
        Assert.Equal(true, room.CustomProperties["WITHOUT_AI"]);
        Host.Wait(0.1f);
        // A further 0.1 s later the loaded scene's mode matches the room's.
        Assert.Equal(GlobalData.Gamemode.TEAM_DEATHMATCH_, GamemodeManager.CurrentGamemode.GetGamemodeType());
    }

    [Fact]
    public void FindingAnOpenRoomJoinsItAndEndsTheSearch()
    {
        Menu.Open();
        PhotonServer.AddRoom("pals", new ExitGames.Client.Photon.Hashtable { { "GAMEMODE", 0 } }, true, 8); // no map loaded there yet
        Host.Click("FriendsButton");
        Host.Command("type RoomNameInput pals");
        Host.Click("FindRoomButton");
        Host.Wait(11f);
        Assert.Equal("pals", PhotonNetwork.room.Name);
        // The room is joined, and the status line still shows the searching text.
        Assert.Equal("TRYING TO FIND THE ROOM...", Menu.Text("FriendsStatus"));
    }
}
