using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, started afresh and played through the player's commands.</summary>
static class Scene
{
    public static StringWriter output;

    static void Open(bool clean, (string key, int value)[] prefs)
    {
        // Quitting writes prefs itself ("stages" reads 0 right after it), so it runs before the
        // wipe. Otherwise a clean start would keep what the last test saved on quit.
        Engine.Quit();
        if (clean) PlayerPrefs.DeleteAll();
        // Seeds are written after the wipe and before the load, so the scene reads them when it
        // starts.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        // A fresh writer per start means the output only holds text printed since this start.
        System.Console.SetOut(output = new StringWriter());
        // The ad and event lists live on instances that outlast a scene load. Without clearing
        // them, Last, Empty and Single would see earlier tests' entries.
        GBNHZshow.Instance.shown.Clear();
        LANRIDORFlurry.Instance.events.Clear();
        Play.Setup(null);
        // The stick is centred before loading so no input left from an earlier test moves the
        // player.
        Play.Command("stick 0 0");
        Engine.Load(House.Build);
    }

    /// <summary>
    /// New wipes prefs first. Restart keeps them, so saved money and skins carry over as on a
    /// relaunch.
    /// </summary>
    public static void New(params (string, int)[] prefs) => Open(true, prefs);
    public static void Restart() => Open(false, new (string, int)[0]);

    /// <summary>
    /// Stage 2 is the one that shows the game screen.
    /// </summary>
    public static void Game()
    {
        New();
        Do("click Game SetStage 2");
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Play.Command(c);
    }

    public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// FindObjectsOfType returns only active objects, and First throws when no name matches.
    /// </summary>
    public static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    /// <summary>
    /// Each entry is whether that room is active, in the order of DoorsFogManager.rooms.
    /// </summary>
    public static bool[] Shown() => DoorsFogManager.Instance.rooms.Select(r => r.activeSelf).ToArray();
}

public class GameTests
{
    /// <summary>
    /// These read Instance on every use because a stage change loads new instances.
    /// </summary>
    static CanvasManager UI => CanvasManager.Instance;
    static SoundManager Sound => SoundManager.Instance;
    static PlayerController Player => PlayerController.Instance;
    static System.Collections.Generic.List<string> Events => LANRIDORFlurry.Instance.events;
    static System.Collections.Generic.List<string> Ads => GBNHZshow.Instance.shown;

    [Fact]
    public void LoadingScreenThenMenu()
    {
        Scene.New();
        Assert.True(UI.loadingUI.activeSelf);
        // The loading screen lasts longer than 0.5 s but ends within 1.5 s.
        Scene.Do("wait 0.5");
        Assert.True(UI.loadingUI.activeSelf);
        Assert.True(UI.fillBar.fillAmount > 0);
        Scene.Do("wait 1");
        Assert.False(UI.loadingUI.activeSelf);
        Assert.True(UI.menuUI.activeSelf);
        Assert.False(UI.gameUI.activeSelf || UI.shopUI.activeSelf);
        // The menu runs with time stopped.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Sound.sndFind.isPlaying);
    }

    [Fact]
    public void StagesReloadTheSceneAndQuitSetsTheMenu()
    {
        Scene.New();
        var first = GameManager.Instance;
        Scene.Do("click Game LoadShop");
        Assert.NotSame(first, GameManager.Instance);
        Assert.True(UI.shopUI.activeSelf && !UI.menuUI.activeSelf);
        Scene.Do("click Game LoadMenu");
        Assert.True(UI.menuUI.activeSelf);
        Scene.Do("click Game Replay");
        Assert.True(UI.gameUI.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Replay Level", Events);
        Engine.Quit();
        // The default of 2 tells an unwritten key apart from the 0 that Quit stores.
        Assert.Equal(0, PlayerPrefs.GetInt("stages", 2));
    }

    [Fact]
    public void ShopBuysAndLeavesForTheGame()
    {
        Scene.New(("Money", 10));
        Scene.Do("click Game LoadShop", "click Shop ChangeSelected 1");
        Assert.Equal(("Doctor", "Knows the house", "10"), (UI.nameText.text, UI.bonusText.text, UI.costText.text));
        Assert.True(UI.buyBtn.activeSelf && !UI.SelectBtn.activeSelf);
        Scene.Do("click Shop BuySkin");
        // A cost of 10 with 10 money succeeds and leaves exactly 0.
        Assert.Equal(0, GameManager.Instance.money);
        Assert.True(UI.SelectBtn.activeSelf && !UI.buyBtn.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Skins1", 0));
        Assert.Equal("Buy Item: 1", Events.Last());
        Assert.Equal("buyitem", Ads.Last());

        var shopCam = ShopManager.Instance.shopCamera;
        float away = Vector3.Distance(shopCam.transform.position, Player.cam.transform.position);
        Scene.Do("click Shop ExitShop", "click Game SetStage 2", "wait 1");
        // One second after leaving, the shop camera is at least 1 closer to the player camera but
        // not yet within 0.2 of it.
        Assert.InRange(Vector3.Distance(shopCam.transform.position, Player.cam.transform.position), 0.2f, away - 1);
        Assert.True(shopCam.gameObject.activeSelf);
        Scene.Do("wait 8");
        // The hand-over from the shop camera finishes within 9 s.
        Assert.False(shopCam.gameObject.activeSelf);
        Assert.True(Player.cam.gameObject.activeSelf);
        Assert.True(Sound.sndTrack.isPlaying);
    }

    [Fact]
    public void ShopWrapsBothWaysAndTooLittleMoneyBuysNothing()
    {
        Scene.New(("Money", 10));
        // Stepping back from the first skin wraps to the last, and stepping forward from the last
        // wraps to the first.
        Scene.Do("click Game LoadShop", "click Shop ChangeSelected -1");
        Assert.Equal("Ninja", UI.nameText.text);
        Scene.Do("click Shop ChangeSelected 1");
        Assert.Equal("Survivor", UI.nameText.text);
        Scene.Do("click Shop ChangeSelected -1", "click Shop BuySkin");
        // Ninja costs more than 10, so the purchase fails, no money is taken and no ad is shown.
        Assert.Equal(10, GameManager.Instance.money);
        Assert.True(UI.buyBtn.activeSelf);
        Assert.Empty(Ads);
    }

    [Fact]
    public void GameStartPlaysMusicCameraSkinAndHint()
    {
        // Skin 2 must be owned as well as selected for its animator to be used.
        Scene.New(("Skins2", 1), ("SkinSelect", 2));
        Scene.Do("click Game SetStage 2");
        Assert.True(Sound.sndTrack.isPlaying && !Sound.sndFind.isPlaying);
        Assert.True(Player.cam.gameObject.activeSelf && !ShopManager.Instance.shopCamera.gameObject.activeSelf);
        Assert.Same(ShopManager.Instance.skins[2].GetComponent<Animator>(), Player.animator);
        Assert.StartsWith("You've find yourself", UI.screenInfoText.text);
        Scene.Do("wait 5.9");
        // The opening hint stays fully opaque until about 6 s and has faded out by about 8 s.
        Assert.Equal(1, UI.screenInfoText.color.a);
        Scene.Do("wait 0.6");
        UI.KeyIconUpdate(0);
        Scene.Do("wait 1.5");
        Assert.Equal(0, UI.screenInfoText.color.a);
        // The key's icon ends its fade during the next hint's, which must still clear.
        UI.NoKeyText();
        Scene.Do("wait 5");
        Assert.Equal(0, UI.screenInfoText.color.a);
    }

    [Fact]
    public void StickMovesTheSteadyPlayerAndTheCameraFollows()
    {
        Scene.Game();
        Scene.Do("stick 0 1", "wait 0.5");
        Assert.True(Player.animator.GetFloat("speed") > 0);
        Assert.True(Sound.sndStep.volume == 1 && Sound.sndStep.pitch > 1);
        Assert.True(Player.transform.position.z > 6);
        // The camera keeps the exact offset (-10, 15, 5) from the player.
        Assert.Equal(Player.transform.position + new Vector3(-10, 15, 5), Player.cam.transform.position);
        Scene.Do("stick 1 0", "wait 0.5");
        Assert.True(Player.animator.GetFloat("speed") > 0);
        Assert.True(Vector3.Angle(Player.transform.forward, new Vector3(1, 0, 0)) < 1);
        // Lifting the player shows it is put back on the ground at y 0.
        Player.transform.position += Vector3.up * 3;
        Scene.Do("stick 0 0", "wait 0.1");
        Assert.Equal(0, Player.transform.position.y);
        // Once standing still, the step sound goes silent.
        Assert.Equal(0, Sound.sndStep.volume);
    }

    [Fact]
    public void SearchingFindsOneKeyPaysTagsAndPausesForThePopUp()
    {
        Scene.Game();
        Scene.Do("tap HallDoor");
        int keys = 0, tags = 0;
        foreach (var piece in new[] { "Cupboard", "Fridge", "Wardrobe", "Chest" })
        {
            Scene.Do("tap " + piece);
            Assert.True(UI.interactObj.activeSelf);
            // A search takes about 2 s before its pop-up opens.
            Scene.Do("wait 2.1");
            Assert.True(UI.interactWindow.activeSelf);
            Assert.Equal(0, Time.timeScale);
            keys += UI.interactText.text == "The Key!" ? 1 : 0;
            tags += UI.interactText.text == "The Tag!" ? 1 : 0;
            Scene.Do("click Canvas CloseInteractWindow");
            Assert.Equal(1, Time.timeScale);
        }
        // Exactly one of the four pieces holds the key, and it is recorded as key 0.
        Assert.Equal(1, keys);
        Assert.True(ObjManager.Instance.keySpawn[0]);
        // Each tag found pays 1 money, so the money text equals the tag count.
        Assert.All(UI.moneyText, t => Assert.Equal(tags.ToString(), t.text));
        Scene.Do("wait 1");
        Assert.True(UI.keysImage[0].color.a > 0.5f);
    }

    [Fact]
    public void LastPieceOfAnAreaGivesTheKeyAndNoAreaASecond()
    {
        Scene.Game();
        var list = ObjManager.Instance.objList;
        var chest = list.First(o => o.name == "Chest");
        // Only the wardrobe stays in area 0's list, so it is the area's last piece and must give
        // the key.
        list.RemoveAll(o => o.areaNumber == 0 && o.name != "Wardrobe");
        Scene.Do("tap Wardrobe", "wait 2.1");
        Assert.Equal("The Key!", UI.interactText.text);
        Scene.Do("click Canvas CloseInteractWindow");
        // The chest comes back after area 0's key is out, and it must not give a second one.
        list.Add(chest);
        Scene.Do("tap Chest", "wait 2.1");
        Assert.NotEqual("The Key!", UI.interactText.text);
    }

    [Fact]
    public void WalkingAwayMidSearchPaysNothing()
    {
        Scene.Game();
        var wardrobe = Scene.Find("Wardrobe").GetComponent<RoomObject>();
        // Walking up to the wardrobe shows its marker.
        Scene.Do("stick -1 -0.6", "wait 1", "stick 0 0", "wait 0.1");
        Assert.True(wardrobe.pointObj.activeSelf);
        // Walking away mid-search cancels it. No pop-up, no pay, and the piece can be searched
        // again.
        Scene.Do("tap Wardrobe", "stick 1 0.6", "wait 1", "stick 0 0", "wait 1.5");
        Assert.False(UI.interactWindow.activeSelf || UI.interactObj.activeSelf);
        Assert.Contains(wardrobe, ObjManager.Instance.objList);
        Assert.Equal(0, GameManager.Instance.money);
        Scene.Do("tap Wardrobe");
        Assert.True(UI.interactObj.activeSelf);
    }

    [Fact]
    public void PlayersDoorOpensLinksAndClosesItself()
    {
        Scene.Game();
        var door = Scene.Find("HallDoor").GetComponent<DoorObj>();
        var matrix = DoorsFogManager.Instance.doorMatrix;
        var far = Scene.Find("KitchenDoor").GetComponent<DoorObj>();
        Assert.True(door.openObj.activeSelf);
        // A door away from the player's room shows neither its open nor its closed marker.
        Assert.False(far.closeObj.activeSelf || far.openObj.activeSelf);
        Scene.Do("tap HallDoor");
        Assert.True(door.isOpen && Sound.sndDoor.isPlaying);
        // Opening links both rooms in the door matrix.
        Assert.True(matrix[0].nearStatus[0] && matrix[1].nearStatus[0]);
        Assert.Equal(new[] { true, true, false, false }, Scene.Shown());
        // The door closes itself after about 5 s and drops the link.
        Scene.Do("wait 5.1");
        Assert.False(door.isOpen || matrix[0].nearStatus[0] || matrix[1].nearStatus[0]);
        Assert.Equal(new[] { true, false, false, false }, Scene.Shown());
        // A second tap closes a door the first tap opened.
        Scene.Do("tap HallDoor", "tap HallDoor");
        Assert.False(door.isOpen);
    }

    [Fact]
    public void LockedDoorNeedsItsKeyAndOneKeyDoesNotWin()
    {
        Scene.Game();
        var door = Scene.Find("KitchenDoor").GetComponent<DoorObj>();
        // 2.8 s of walking right reaches the kitchen door.
        Scene.Do("stick 1 0", "wait 2.8", "stick 0 0", "tap KitchenDoor", "wait 2.1");
        Assert.True(door.closeObj.activeSelf);
        Assert.Equal("Locked, find the Key", UI.screenInfoText.text);
        Assert.True(door.isLock && !door.isOpen);
        // Only key 0 is given. The door opens, but without key 1 there is no win.
        ObjManager.Instance.keySpawn[0] = true;
        Scene.Do("tap KitchenDoor");
        Assert.True(UI.interactObj.activeSelf);
        Scene.Do("wait 2.1");
        Assert.True(!door.isLock && door.isOpen && door.openObj.activeSelf);
        Assert.False(UI.winUI.activeSelf);
    }

    [Fact]
    public void FogShowsThePlayersRoomAndOpenNeighboursButNotWhileTheTabletIsOn()
    {
        Scene.Game();
        Scene.Do("wait 0.1");
        foreach (var (place, door) in new[] { ("DoorUnLock", "Door(Clone)"), ("DoorLock", "LockedDoor(Clone)") })
        {
            // Each placeholder gets its door prefab as first child, and its own mesh is hidden.
            Assert.Equal(door, Scene.Find(place).transform.GetChild(0).name);
            Assert.False(Scene.Find(place).GetComponent<MeshRenderer>().enabled);
        }
        Assert.Equal(new[] { true, false, false, false }, Scene.Shown());
        Assert.Equal(CameraClearFlags.Depth, Player.cam.clearFlags);
        Scene.Do("tap HallDoor", "stick 1 0", "wait 1", "stick 0 0");
        Assert.Equal(1, DoorsFogManager.Instance.currentPlayerRoom);
        Assert.Equal(new[] { true, true, false, false }, Scene.Shown());
        Scene.Do("wait 5");
        // After the door closes, only the room the player stands in stays shown.
        Assert.Equal(new[] { false, true, false, false }, Scene.Shown());
        Scene.Do("click Game OnEbook", "click Canvas CameraClick 0", "stick -1 0", "wait 1", "stick 0 0");
        Assert.Equal(0, DoorsFogManager.Instance.currentPlayerRoom);
        // While the tablet is on, every room is shown wherever the player walks.
        Assert.All(Scene.Shown(), Assert.True);
    }

    [Fact]
    public void UnlockingWithEveryKeyWins()
    {
        Scene.Game();
        ObjManager.Instance.keySpawn[0] = ObjManager.Instance.keySpawn[1] = true;
        Scene.Do("stick 1 0", "wait 2.8", "stick 0 0", "tap KitchenDoor", "wait 2.1");
        Assert.True(UI.winUI.activeSelf && !UI.gameUI.activeSelf);
        Assert.True(Sound.sndWin.isPlaying);
        Assert.Equal("Win Level", Events.Last());
        Assert.Equal("win", Ads.Last());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ManiacTakesALookAndPatrolsItsZone()
    {
        Scene.Game();
        var bot = Scene.Get<BotController>();
        Assert.Single(bot.person, p => p.activeSelf);
        // Skip(1) drops the zone's own Transform, which GetComponentsInChildren lists first.
        Assert.Contains(bot.target, bot.wpZones[0].GetComponentsInChildren<Transform>().Skip(1));
        var start = bot.transform.position;
        Scene.Do("wait 1");
        Assert.NotEqual(start, bot.transform.position);
        Assert.False(bot.lineOfSight.alertObj.activeSelf);
    }

    [Fact]
    public void ManiacReversesItsZonesAtTheEnd()
    {
        Scene.Game();
        var bot = Scene.Get<BotController>();
        var zones = bot.wpZones.ToArray();
        // The bot is held on the last point of the last zone each frame, for at most 40 frames,
        // until the zone order flips.
        for (int i = 0; i < 40 && bot.wpZones[0] == zones[0]; i++)
        {
            bot.curZone = zones.Length - 1;
            bot.curPointCount = bot.needPointCount - 1;
            bot.transform.position = bot.target.position;
            Scene.Do("wait 0.02");
        }
        Assert.Equal(zones.Reverse(), bot.wpZones);
        Assert.Equal(0, bot.curZone);
        // After the flip, the old last zone is first and the bot's target lies in it.
        Assert.Contains(bot.target, zones.Last().GetComponentsInChildren<Transform>());
    }

    [Fact]
    public void ManiacChasesWhatItSeesDropsFarChasesAndKillsOnce()
    {
        Scene.Game();
        var bot = Scene.Get<BotController>();
        Vector3 player = Player.transform.position;
        // At 5 units the bot sees the player, at 16 it drops the chase, at 3 it picks it up again.
        bot.transform.position = player + new Vector3(5, 0, 0);
        bot.agent.SetDestination(player);
        Scene.Do("wait 0.02");
        Assert.Same(Player.transform, bot.target);
        Assert.True(bot.lineOfSight.alertObj.activeSelf);
        bot.transform.position = player + new Vector3(16, 0, 0);
        Scene.Do("wait 0.02");
        Assert.NotSame(Player.transform, bot.target);
        bot.transform.position = player + new Vector3(3, 0, 0);
        Scene.Do("wait 0.02");
        Assert.Same(Player.transform, bot.target);
        Scene.Do("wait 4");
        Assert.Equal(State.death, Player.currentState);
        // Catching the player logs the loss only once.
        Assert.Single(Events, "Lose Level");
    }

    [Fact]
    public void ManiacOpensADoorForASecondAndLinksNothing()
    {
        Scene.Game();
        var door = Scene.Find("KitchenDoor").GetComponent<DoorObj>();
        Scene.Get<BotController>().transform.position = new Vector3(21.5f, 0, 5);
        Scene.Do("wait 0.02");
        Assert.True(door.isOpen);
        // A door the bot opens links no rooms.
        Assert.DoesNotContain(true, DoorsFogManager.Instance.doorMatrix[1].nearStatus);
        Scene.Do("wait 1.1");
        Assert.False(door.isOpen);
    }

    [Fact]
    public void LoseScreenAfterTwoSecondsAndTheLoseAdFromTheSecondLoss()
    {
        Scene.Game();
        Player.currentState = State.death;
        Scene.Do("wait 0.02");
        Assert.True(Sound.sndLose.isPlaying && Player.animator.GetBool("Die"));
        Assert.NotNull(Player.transform.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "Blood(Clone)"));
        Assert.Equal("Lose Level", Events.Last());
        Scene.Do("wait 1.9");
        // The lose screen appears between 1.9 and 2.1 s after death.
        Assert.False(UI.loseUI.activeSelf);
        Scene.Do("wait 0.2");
        Assert.True(UI.loseUI.activeSelf && !UI.gameUI.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The first loss shows no lose ad. The loss count saved on replay makes the second one
        // show it.
        Assert.DoesNotContain("lose", Ads);
        Scene.Do("click Game Replay");
        Assert.Equal(1, PlayerPrefs.GetInt("Losecount", 0));
        Player.currentState = State.death;
        Scene.Do("wait 2.1");
        Assert.Equal("lose", Ads.Last());
    }

    [Fact]
    public void TabletShowsACameraForItsEnergyCost()
    {
        Scene.Game();
        var tablet = EbookControl.Instance;
        Scene.Do("click Game OnEbook");
        Assert.True(UI.ebookUI.activeSelf && UI.mapObj.activeSelf && !UI.gameUI.activeSelf);
        Scene.Do("click Canvas CameraClick 1");
        // Energy 30 fills 0.3 of the bar (30 / 100).
        Assert.Equal(30, tablet.energy);
        Assert.True(tablet.cameras[1].activeSelf && !Player.cam.gameObject.activeSelf);
        Assert.True(UI.camObj.activeSelf && !UI.mapObj.activeSelf);
        Assert.Same(UI.offCam[1], UI.camImages[1].sprite);
        Assert.All(Scene.Shown(), Assert.True);
        Assert.Equal(0.3f, UI.energyFill[1].fillAmount, 3);
        Scene.Do("click Game OffEbook");
        Assert.True(UI.gameUI.activeSelf && !UI.ebookUI.activeSelf && Player.cam.gameObject.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, Scene.Shown());
    }

    [Fact]
    public void TabletClosesOnTooLittleEnergyAndAfterItsDelayAndEnergyStopsAt100()
    {
        Scene.Game();
        var tablet = EbookControl.Instance;
        tablet.energy = 20;
        Scene.Do("click Game OnEbook", "click Canvas CameraClick 0");
        // With too little energy the tablet closes and the energy stays unchanged.
        Assert.False(tablet.IsActive || UI.ebookUI.activeSelf);
        Assert.Equal(20, tablet.energy);
        tablet.energy = 50;
        // With enough energy the tablet closes by itself after about 10 s.
        Scene.Do("click Game OnEbook", "click Canvas CameraClick 0", "wait 9.8");
        Assert.True(tablet.IsActive);
        Scene.Do("wait 0.3");
        Assert.False(tablet.IsActive || UI.ebookUI.activeSelf);
        tablet.energy = 99;
        // Energy refills over time but stops at 100.
        Scene.Do("wait 4.1");
        Assert.Equal(100, tablet.energy);
    }

    [Fact]
    public void PauseAndResume()
    {
        Scene.Game();
        Scene.Do("click Canvas PauseScreen 1", "click Game SetTimeScale 0");
        Assert.True(UI.PauseUI.activeSelf && !UI.gameUI.activeSelf);
        // Pausing shows an ad and swaps the game music for the menu music.
        Assert.Equal("pause", Ads.Last());
        Assert.True(Sound.sndFind.isPlaying && !Sound.sndTrack.isPlaying);
        Scene.Do("click Canvas PauseScreen 0", "click Game SetTimeScale 1");
        Assert.True(UI.gameUI.activeSelf && !UI.PauseUI.activeSelf);
        Assert.True(Sound.sndTrack.isPlaying && !Sound.sndFind.isPlaying);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsWhileTheGameRuns()
    {
        Scene.Game();
        Scene.Do("wait 3.5");
        // Seconds are truncated, so 3.5 s shows 00:03. Likewise 125.68 shows 02:05, that is 2 × 60
        // + 5.
        Assert.Equal("00:03", UI.timerText.text);
        GameManager.Instance.timer = 125.68f;
        Scene.Do("wait 0.02");
        Assert.Equal("02:05", UI.timerText.text);
        Scene.Do("click Game SetTimeScale 0", "wait 5");
        // The timer does not advance while time is stopped.
        Assert.Equal("02:05", UI.timerText.text);
    }

    [Fact]
    public void MoneyAndSkinsSurviveAReloadAndARestart()
    {
        Scene.New(("Money", 12));
        Scene.Do("click Game LoadShop", "click Shop ChangeSelected 1", "click Shop BuySkin", "click Game LoadMenu", "wait 0.02");
        // 12 − 10 = 2 is what remains after buying the 10-cost skin.
        Assert.All(UI.moneyText, t => Assert.Equal("2", t.text));
        Scene.Restart();
        Scene.Do("click Game LoadShop");
        Assert.Equal(2, GameManager.Instance.money);
        Assert.Equal("Doctor", UI.nameText.text);
        Assert.True(UI.SelectBtn.activeSelf);
    }

    [Fact]
    public void RewardAdPausesThenPaysFiveAndKeepsThePausedShopPaused()
    {
        Scene.New();
        Scene.Do("click Game LoadShop", "click RewardButton OnClick");
        var button = Scene.Find("RewardButton").GetComponent<GBNHZbtnReward>();
        Assert.True(button.loadingObj.activeSelf);
        // The reward button loads for about 1.5 s. The ad then mutes audio until it pays.
        Scene.Do("wait 1.6");
        Assert.False(button.loadingObj.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        Scene.Do("wait 2.1");
        Assert.Equal(1, AudioListener.volume);
        // The reward of 5 is saved to prefs at once, and the shop's stopped time stays stopped.
        Assert.Equal(5, GameManager.Instance.money);
        Assert.Equal(5, PlayerPrefs.GetInt("Money", 0));
        Assert.Equal("Reward shop reward Earned ", Events.Last());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void YouTubeButtonFollowsTheKitAndOpensTheChannel()
    {
        Scene.New();
        // Waiting past the loading screen makes the menu button reachable.
        Scene.Do("wait 1.5", "click YouTubeButton OpenUrlYouTube");
        Assert.Contains("Open URL: https://www.youtube.com/channel/", Scene.output.ToString());
        Scene.New();
        // The flag is cleared before the menu appears, so the button is hidden when the menu
        // opens.
        GBNHZinit.youtubeEnabled = false;
        Scene.Do("wait 1.5");
        Assert.False(UI.menuUI.GetComponentInChildren<ButtonYouTube>().gameObject.activeSelf);
    }

    [Fact]
    public void CloudPanelListsTheCharactersOrSaysItFailed()
    {
        Scene.New();
        var status = Scene.Find("Status").GetComponent<Text>();
        var chars = Scene.Find("Characters").GetComponent<Text>();
        Scene.Do("wait 0.5");
        Assert.Equal("Loading", status.text);
        Scene.Do("wait 1");
        Assert.Equal("Loaded", status.text);
        Assert.StartsWith("0 - Maniac (45) <color=red>250</color>\n1 - Survivor", chars.text);
        Assert.False(Scene.Find("CloudPanel").GetComponentInChildren<TestAds>().transform.GetChild(2).gameObject.activeSelf);
        // A missing folder makes the next cloud load fail.
        LANRIDORCloud.folder = "missing";
        Scene.Do("click CloudPanel UpdateData", "wait 1.5");
        Assert.Equal("Failed", status.text);
        Assert.Equal("Не удалось подключиться к облаку", chars.text);
    }

    [Fact]
    public void InitWakesItsGroupAndTheDecorationsBobAndTurn()
    {
        Scene.Game();
        Assert.NotNull(Scene.Find("Skull(Clone)").GetComponent<Rotator>());
        var lamp = Scene.Find("Lamp").transform;
        var (y, turn) = (lamp.position.y, lamp.rotation.eulerAngles.y);
        Scene.Do("wait 0.5");
        Assert.NotEqual(y, lamp.position.y);
        Assert.NotEqual(turn, lamp.rotation.eulerAngles.y);
    }
}
