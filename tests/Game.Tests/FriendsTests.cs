/*
 * Runs the friends features against a game server started on a free port for each test, with two
 * registered players: the local one, who plays through the prefabs, and the Bob udid, who is
 * driven only through ServerManager calls. The constructor must point every service address at
 * that port before any call is made, then save the local player and register both; Dispose stops
 * the server before the base scene is torn down. Ask, Press and Text let each test send a request,
 * click a button or read a label, and then let the frames run. The tests cover invitations
 * accepted or refused in the Friends prefab, card upload and gem search from the debug panel, the
 * pray seat timer, PrayManager ordering and countdown, Facebook list parsing, and a profile kept
 * across Engine.Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Friends, invitations, the pray seat and the Facebook list; two players on the game server stand-in:
/// Ann plays this game, Bob is driven through ServerManager.</summary>
public class FriendsTests : Scene, IDisposable
{
    const string Bob = "bob-udid";
    readonly GameServer server;
    readonly ServerManager sm;
    /// <summary>
    /// UUID that NetPlayer reports once the profile is saved; the server knows the local player by
    /// this id.
    /// </summary>
    readonly string ann;

    public FriendsTests()
    {
        int port;
        // Each configured address has its ":8710/" part replaced by the port this server bound, so
        // every later request reaches this instance.
        server = StartGameServer(out port);
        foreach (ServiceAdress sa in Tables.Instance.serviceAdressList)
            sa.serviceAdress = sa.serviceAdress.Replace(":8710/", ":" + port + "/");
        sm = ServerManager.Instance;

        Player.instance.name = "Ann";
        // Saving first makes GetPlayerBaseInfo return the nickname just set, and that nickname is
        // what gets registered.
        Player.instance.SavePlayerData();
        PlayerBaseInfo info = NetPlayer.Instance.GetPlayerBaseInfo();
        ann = info.playerUUID;
        // A null status, element 0 of the answer, is how a successful call shows up; the failing
        // calls later in the file assert a non-null one.
        Assert.Null(Ask(d => sm.POSTReg(ann, info.playerNickName, d))[0]);
        Assert.Null(Ask(d => sm.POSTReg(Bob, "Bob", d))[0]);
    }

    /// <summary>
    /// Hides Scene.Dispose so that the server stops before the scene's own teardown runs.
    /// </summary>
    public new void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    /// <summary>One server call through ServerManager; its answer comes a frame later, as in the game.</summary>
    static string[] Ask(Func<ServerManager.ServerResponseDelegete, WWW> call)
    {
        // Stays null unless the response delegate runs during the single frame below, so a caller
        // can get null if the answer takes longer.
        string[] answer = null;
        call((status, text) => answer = new[] { status, text });
        Engine.Frame();
        return answer;
    }

    static void Press(GameObject panel, string button)
    {
        // A button path that is missing still sends a new GameObject with that name, so
        // buttonOnClick can tell the buttons apart by name alone.
        panel.SendMessage("buttonOnClick", panel.transform.Find(button)?.gameObject ?? new GameObject(button));
        Engine.Frame();
    }

    static string Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

    /// <summary>The invitation stays pending through several polls, of the friend list alone or with the debug panel too.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnAcceptedInvitationMakesBothFriends(bool debugPanel)
    {
        var friends = (GameObject)Object.Instantiate(Resources.Load("Profabs/Friends"));
        GameObject dialog = friends.transform.Find("MessagePanel/Dialog").gameObject;
        // With the debug panel, the clone is renamed to drop its "(Clone)" suffix before
        // NetPanelControoler starts alongside it.
        if (debugPanel)
        {
            friends.name = "Friends";
            Start<NetPanelControoler>();
        }
        Ask(d => sm.POSTinvite(Bob, "Ann", d));

        // Eleven seconds covers several polls, and the invitation must still be waiting when the
        // list is refreshed afterwards.
        Engine.Run(11f);
        Press(friends, "RefreshButton");
        Assert.True(dialog.activeSelf);
        Assert.Equal("Bob inviter your!", Text(dialog, "Contants"));

        // Accepting closes the dialog; the next refresh must not show it again and must list the
        // inviter in Cell0 only, while the server's list for Bob holds the local nickname.
        dialog.transform.Find("OKButton").gameObject.SendMessage("OnClick");
        Engine.Frame();
        Assert.False(dialog.activeSelf);
        Press(friends, "RefreshButton");
        Assert.False(dialog.activeSelf);
        Assert.Equal("Bob", Text(friends, "List/Cell0/Name"));
        Assert.Equal("", Text(friends, "List/Cell1/Name"));
        Assert.Equal("Ann", (string)JsonMapper.ToObject(Ask(d => sm.GetFriendList(Bob, d))[1])[0]["nickname"]);
    }

    [Fact]
    public void ARefusedInvitationMakesNoFriendsAndIsNotShownAgain()
    {
        var friends = (GameObject)Object.Instantiate(Resources.Load("Profabs/Friends"));
        GameObject dialog = friends.transform.Find("MessagePanel/Dialog").gameObject;
        Ask(d => sm.POSTinvite(Bob, "Ann", d));
        // This run is shorter than in the accept test but still lets a poll pass before the
        // refresh.
        Engine.Run(3.5f);
        Press(friends, "RefreshButton");
        dialog.transform.Find("RefuseButton").gameObject.SendMessage("OnClick");
        Engine.Run(3.5f);
        Press(friends, "RefreshButton");
        Assert.False(dialog.activeSelf);
        // After the refusal the local friend list on the server is still the empty JSON array.
        Assert.Equal("[]", Ask(d => sm.GetFriendList(ann, d))[1]);
        // A second answer to invitation "1" is turned down with a non-null status.
        Assert.NotNull(Ask(d => sm.POSTDisposeInvite("1", ann, 1, d))[0]);

        // Typing a nickname into InviteeLabel and pressing AddButton sends an invitation from the
        // local player, which then shows in Bob's invitations with the local nickname as inviter.
        friends.transform.Find("InviteeLabel").GetComponent<UILabel>().text = "Bob";
        Press(friends, "AddButton");
        JsonData invitation = JsonMapper.ToObject(Ask(d => sm.GetInvitations(Bob, d))[1])[0];
        Assert.Equal("Ann", (string)invitation["inviter_nickname"]);
        // Inviting a nickname that no player registered also returns an error status.
        Assert.NotNull(Ask(d => sm.POSTinvite(ann, "Nobody", d))[0]);
    }

    [Fact]
    public void SavedCardsReachFriendsAndPlayersAreFoundByGem()
    {
        // POSTinvite answers with the new invitation as JSON, and its id is needed to accept it
        // with the value 1, so both players are friends before the panel starts.
        JsonData invitation = JsonMapper.ToObject(Ask(d => sm.POSTinvite(Bob, "Ann", d))[1]);
        Ask(d => sm.POSTDisposeInvite("" + invitation["id"], ann, 1, d));
        // The Friends clone opened by the panel is found under this "Anchor" object later in the
        // test.
        new GameObject("Anchor");
        GameObject panel = Start<NetPanelControoler>().gameObject;
        Engine.Frame();

        Press(panel, "PostButton");
        // PostButton uploads the local cards, and Bob's entry for the local friend carries them as
        // one comma-separated string.
        Assert.Equal("1,1,2,1,1,1,1,3,2,1", (string)JsonMapper.ToObject(Ask(d => sm.GetFriendList(Bob, d))[1])[0]["cards"]);
        Press(panel, "RefreshButton");
        Assert.Equal("Bob", Text(GameObject.Find("Anchor"), "Friends(Clone)/List/Cell0/Name"));

        // After PostSaveFragment with gem 2, a search by gem 2 finds Bob, while a search by gem 3
        // returns an empty array.
        Ask(d => sm.PostSaveFragment(Bob, 2, d));
        Assert.Equal("Bob", (string)JsonMapper.ToObject(Ask(d => sm.GetSearchPlayerByGem(2, d))[1])[0]["nickname"]);
        Assert.Equal("[]", Ask(d => sm.GetSearchPlayerByGem(3, d))[1]);
    }

    [Fact]
    public void ThePraySeatFillsWithAFriendAndGrantsTheSpecialSkill()
    {
        // The inner Ask has to finish first so that the outer call knows the invitation id; the
        // result is the same friendship set up as in the card test.
        Ask(d => sm.POSTDisposeInvite("" + JsonMapper.ToObject(Ask(d2 => sm.POSTinvite(Bob, "Ann", d2))[1])["id"], ann, 1, d));
        var temple = (GameObject)Object.Instantiate(Resources.Load("Profabs/Temple/Pray"));
        GameObject fo = temple.transform.Find("Panel/Fo").gameObject;
        var slider = fo.GetComponentInChildren<UISlider>();
        Engine.Frame();
        Assert.Equal("skillfs-01s", fo.GetComponent<Fo>().iconSprite.spriteName);

        // Seat1 is filled with the local player at once, while Seat2 opens a FriendList clone one
        // frame later.
        fo.SendMessage("Pray", fo.transform.Find("Seat1").gameObject);
        Assert.Equal("Ann", Text(fo, "Seat1/Name"));
        fo.SendMessage("Pray", fo.transform.Find("Seat2").gameObject);
        Engine.Frame();
        Transform list = temple.transform.Find("FriendList(Clone)");
        Assert.Equal("Pick a friend to pray with", Text(list.gameObject, "Title"));
        // The grid holds exactly one entry, and it is named by the friend's udid, which the next
        // line uses to pick it.
        Assert.Single(list.Find("Grid"));
        list.Find("Grid/" + Bob).gameObject.SendMessage("OnClick");
        Engine.Frame();
        Assert.Equal("Bob", Text(fo, "Seat2/Name"));
        Assert.Null(temple.transform.Find("FriendList(Clone)"));

        // If the bar fills evenly, 0.2 after 8.1 s means a full bar at 40.5 s; the further 35 s
        // (43.1 s in all) passes that point.
        Engine.Run(8.1f);
        Assert.Equal(0.2f, slider.value, 3);
        Engine.Run(35f);
        // Finishing the prayer grants special skill 1, switches the Fo icon, empties the bar and
        // clears the seats.
        Assert.Equal(new List<int> { 1 }, NetPlayer.Instance.GetAllSpecialSkills());
        Assert.Equal("skillfs-02s", fo.GetComponent<Fo>().iconSprite.spriteName);
        Assert.Equal(0f, slider.value);
        Assert.Equal("", Text(fo, "Seat1/Name"));
    }

    [Fact]
    public void PrayersSortByAnswerThenUsersAndOnlyBombsInUseCountDown()
    {
        PrayManager pm = PrayManager.Instance;
        foreach (var p in new[] { ("a", PrayPlayerFriendType.NOTUSER, BombUseStatus.USE, BombType.ATK), ("b", PrayPlayerFriendType.ISUSERS, BombUseStatus.SELECT, BombType.NORMAL),
            ("c", PrayPlayerFriendType.NOTUSER, BombUseStatus.INVITE, BombType.NORMAL), ("d", PrayPlayerFriendType.ISUSERS, BombUseStatus.USE, BombType.NORMAL) })
            pm.prayPlayersDic[p.Item1] = new PrayPlayer { id = p.Item1, friend_type = (int)p.Item2, use_status = (int)p.Item3, bomb_type = (int)p.Item4, remainTime = 3 };
        pm.prayPlayersDic["e"] = new PrayPlayer { id = "e", friend_type = 5 };
        pm.SortPrayPlayersList();
        // SELECT comes before INVITE, which comes before USE, and inside USE an ISUSERS friend
        // comes before a NOTUSER one; "e", with friend_type 5, is left out of the list.
        Assert.Equal(new[] { "b", "c", "d", "a" }, pm.prayPlayersList.Select(p => p.id));

        Dictionary<int, Dictionary<string, PrayPlayer>> shown = null;
        // The delegate receives the grouping that UpdatePrayData builds, so the test can inspect
        // it.
        pm.refreshBombView = d => shown = d;
        pm.UpdatePrayData();
        // Only players in USE are grouped, keyed by bomb type here: the NORMAL one under 1 and the
        // ATK one under 2, with group 3 empty.
        Assert.Equal(new[] { "d" }, shown[1].Keys);
        Assert.Equal(new[] { "a" }, shown[2].Keys);
        Assert.Empty(shown[3]);
        // Each tick writes the seconds left to the end time fixed at the start; a friend set back to selected stops.
        pm.prayPlayersDic["a"].use_status = (int)BombUseStatus.SELECT;
        pm.prayPlayersDic["a"].remainTime = pm.prayPlayersDic["d"].remainTime = 99;
        Engine.Run(1.1f);
        // "d" drops to between 1 and 3 rather than 98, because its end time was fixed from the
        // remainTime of 3 before the value was overwritten.
        Assert.InRange(pm.prayPlayersDic["d"].remainTime, 1, 3);
        Assert.Equal(99, pm.prayPlayersDic["a"].remainTime);
    }

    [Fact]
    public void AFacebookFriendListIsParsedAndARepeatedIdStopsIt()
    {
        // ToNULL drops the singleton, so Instance starts with an empty dictionary.
        FacebookManager.ToNULL();
        FacebookManager fb = FacebookManager.Instance;
        fb.InitFacebookPlayerListUseJsonString(@"{""data"":[{""uid"":""1"",""name"":""Cy"",""pic"":""http://p/1""},{""uid"":""2"",""name"":""Di"",""pic"":""http://p/2""}]}");
        Assert.Equal("Di", fb.faceBookPlayerDic["2"].name);
        Assert.True(fb.faceBookPlayerDic["1"].isAppUser);
        // An empty string leaves the two entries from the previous parse in place.
        fb.InitFacebookPlayerListUseJsonString("");
        Assert.Equal(2, fb.faceBookPlayerDic.Count);
        // The repeated uid makes the dictionary insert throw; the earlier entries were already
        // cleared, and only the first "3" entry remains.
        Assert.Throws<ArgumentException>(() => fb.InitFacebookPlayerListUseJsonString(@"{""data"":[{""uid"":""3"",""name"":""E"",""pic"":""""},{""uid"":""3"",""name"":""F"",""pic"":""""}]}"));
        Assert.Equal("E", fb.faceBookPlayerDic.Single().Value.name);
    }

    [Fact]
    public void TheProfileOutlastsARestart()
    {
        Player.instance.avataIconName = "avatar_2";
        Player.instance.message = "hello";
        Player.instance.SavePlayerData();
        // After the reset the nickname comes back through NetPlayer, and the avatar and message
        // are read from PlayerPrefs.
        Engine.Reset();
        Assert.Equal("Ann", NetPlayer.Instance.GetPlayerBaseInfo().playerNickName);
        Assert.Equal("avatar_2", PlayerPrefs.GetString(Const.PlayerAvatar));
        Assert.Equal("hello", PlayerPrefs.GetString(Const.playerMessage));
    }
}
