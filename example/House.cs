// The scene, built in code as Unity would load it: the house of four rooms in a row along x,
// each 10 by 10, with its doors, furniture, maniac, player, managers and UI.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class House
{
    /// <summary>
    /// Room names in x order: index i is the room RoomOf gives for x from 10 i to 10 i + 10. The
    /// same index serves as room1 and room2 of the doors, SetNumber.roomNumber, the fog's rooms
    /// array and the room lines of Play.Show. RoomOf gives -1 or 4 and up for points outside x 0 to
    /// 40, and those index no room here.
    /// </summary>
    public static readonly string[] rooms = { "Hall", "Kitchen", "Bedroom", "Porch" };

    /// <summary>The room a point stands in: room i spans x from 10 i to 10 i + 10.</summary>
    public static int RoomOf(Vector3 p) => (int)System.Math.Floor(p.x / 10);

    /// <summary>
    /// Makes a named, tagged object under parent (the scene root when parent is null) at a local
    /// position. z comes before y in the arguments, so floor spots read as (x, z): Obj("Lamp",
    /// hall, 5, 5, 2) lands at local (5, 2, 5). The active flag is applied last, after parenting
    /// and placing.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x = 0, float z = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A Text on a new child of parent. Its text starts empty unless one is given, and active false
    /// hides the label until something shows it.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Obj(name, parent.transform, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// An Image on a new child of parent, white with the given alpha. Fill 0 gives the empty
    /// loading bar, alpha 0 the invisible info panel and 0.3 the dim key icons.
    /// </summary>
    static Image Picture(string name, GameObject parent, float fill = 1, float alpha = 1)
    {
        var image = Obj(name, parent.transform).AddComponent<Image>();
        image.fillAmount = fill;
        image.color = new Color(1, 1, 1, alpha);
        return image;
    }

    /// <summary>
    /// Adds a collider to g itself, centred y above its origin. Furniture bodies use y 1.5 with
    /// height 3, so their box spans from the floor to 3 up.
    /// </summary>
    static void Box(GameObject g, float y, Vector3 size, bool trigger = false)
    {
        var box = g.AddComponent<Collider>();
        box.center = new Vector3(0, y, 0);
        box.size = size;
        box.isTrigger = trigger;
    }

    /// <summary>
    /// Sprites carrying only a name. Play.Show prints an image's sprite name, which tells the on
    /// and off camera pictures apart.
    /// </summary>
    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

    /// <summary>
    /// One hidden child per name under owner, each with its own Animator. The returned order is the
    /// index order that the player, the shop and the maniac use.
    /// </summary>
    static GameObject[] Looks(GameObject owner, params string[] names) =>
        names.Select(n => { var look = Obj(n, owner.transform, active: false); look.AddComponent<Animator>(); return look; }).ToArray();

    /// <summary>
    /// Writes a non-public instance field by reflection. GetField gives null for a name it cannot
    /// find, so a misspelt or renamed field ends in a NullReferenceException while building.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Builds the whole scene in place, and Play hands it to Engine.Load. Fields are filled
    /// straight after AddComponent. Links between objects come from locals made earlier, so a block
    /// that uses a local must stay below the block that makes it.
    /// </summary>
    public static void Build()
    {
        var sound = Obj("Sound", null).AddComponent<SoundManager>();
        // Each source is a child of Sound, so Play.Show finds them all through
        // GetComponentsInChildren. Only Music, MenuMusic and Steps loop.
        AudioSource Source(string name, bool loop = false)
        {
            var source = Obj(name, sound.transform).AddComponent<AudioSource>();
            source.loop = loop;
            return source;
        }
        sound.sndTrack = Source("Music", true);
        sound.sndFind = Source("MenuMusic", true);
        sound.sndLose = Source("LoseSound");
        sound.sndWin = Source("WinSound");
        sound.sndEmpty = Source("EmptySound");
        sound.sndKeyTag = Source("FoundSound");
        sound.sndStep = Source("Steps", true);
        sound.sndDoor = Source("DoorSound");

        // Prefabs: built outside the scene.
        var lockDoor = Engine.Prefab("LockedDoor");
        // Prefabs from Engine.Prefab get their parts here. The two door prefabs and Blood carry a
        // MeshRenderer. The reward prefab carries the GBNHZshowReward that GBNHZbtnReward.OnClick
        // looks up on each copy.
        lockDoor.AddComponent<MeshRenderer>();
        var unlockDoor = Engine.Prefab("Door");
        unlockDoor.AddComponent<MeshRenderer>();
        var blood = Engine.Prefab("Blood");
        blood.AddComponent<MeshRenderer>();
        var reward = Engine.Prefab("Reward");
        reward.AddComponent<GBNHZshowReward>();
        var skull = Engine.Prefab("Skull");
        // x 35 is the middle of the Porch (room 3, x 30 to 40), 2 up. Init gets this prefab in its
        // initGroup below.
        skull.transform.localPosition = new Vector3(35, 2, 5);
        var skullSpin = skull.AddComponent<Rotator>();
        skullSpin.speedMove = 2;
        skullSpin.amplituda = 0.01f;
        skullSpin.speedRot = 90;
        skullSpin.rotVector = Vector3.up;

        // One root per room at x = 10 i (Hall 0, Kitchen 10, Bedroom 20, Porch 30), in the order
        // of rooms. Everything later parented to a room uses positions local to it.
        var roomObjs = rooms.Select((n, i) => Obj(n, null, i * 10)).ToArray();
        // A searchable piece: RoomObject sits on the piece, a hidden Marker sits 3 above it, and
        // the interactObj tag and a 1.5 by 3 by 1.5 box go on a Body child rather than on the
        // piece. Chest, room 0 at (3, 8), stands at world (3, 0, 8); Fridge, room 1 at (5, 8),
        // stands at (15, 0, 8).
        void Furniture(string name, int room, int area, float x, float z)
        {
            var piece = Obj(name, roomObjs[room].transform, x, z);
            var obj = piece.AddComponent<RoomObject>();
            obj.areaNumber = area;
            obj.interactTime = 2;
            obj.distance = 2.5f;
            obj.pointObj = Obj("Marker", piece.transform, y: 3, active: false);
            Box(Obj("Body", piece.transform, tag: "interactObj"), 1.5f, new Vector3(1.5f, 3, 1.5f));
        }
        // Hall and Kitchen pieces are area 0 and Bedroom pieces area 1, the two areas for which
        // ObjManager gets zoneCount 2 and two keySpawn slots below. The Porch has no furniture.
        Furniture("Wardrobe", 0, 0, 3, 2);
        Furniture("Chest", 0, 0, 3, 8);
        Furniture("Cupboard", 1, 0, 3, 2);
        Furniture("Fridge", 1, 0, 5, 8);
        Furniture("Bed", 2, 1, 5, 8);
        Furniture("Nightstand", 2, 1, 7, 2);
        // The Lamp sits at local (5, 2, 5), the middle of the Hall and 2 up, since Obj takes x, z,
        // y.
        var lamp = Obj("Lamp", roomObjs[0].transform, 5, 5, 2).AddComponent<Rotator>();
        lamp.speedMove = 1;
        lamp.amplituda = 0.005f;
        lamp.speedRot = 30;
        lamp.rotVector = Vector3.up;

        // A door between rooms room1 and room1 + 1, on their wall: its placeholder, its two icons
        // (hidden until DoorObj shows one), and a room trigger on each side of the wall.
        void Door(string name, int room1, bool locked, int key)
        {
            // The door unit sits on the wall between its rooms at x = 10 room1 + 10, halfway along
            // z. KitchenDoor (room1 1) is at (20, 0, 5).
            var unit = Obj(name, null, room1 * 10 + 10, 5);
            var door = unit.AddComponent<DoorObj>();
            door.animator = unit.AddComponent<Animator>();
            door.room1 = room1;
            door.room2 = room1 + 1;
            door.isLock = locked;
            door.needKeyNumber = key;
            door.interactTime = 2;
            door.distance = 3;
            // The fog list and the open-object list start empty rather than null.
            door.roomsFog = new GameObject[0];
            door.currentOpenObj = new List<Transform>();
            // The placeholder is named DoorLock or DoorUnLock after the locked flag, and is tagged
            // doorsObj like the icons.
            Obj(locked ? "DoorLock" : "DoorUnLock", unit.transform, tag: "doorsObj").AddComponent<MeshRenderer>();
            // Each icon is a hidden child 3 above the door, tagged doorsObj, with an InteractObj
            // and a flat 2 by 0.5 by 2 box centred on it.
            GameObject Icon(string icon)
            {
                var g = Obj(icon, unit.transform, y: 3, active: false, tag: "doorsObj");
                g.AddComponent<InteractObj>();
                Box(g, 0, new Vector3(2, 0.5f, 2));
                return g;
            }
            door.openObj = Icon("OpenIcon");
            door.closeObj = Icon("LockIcon");
            var sides = Obj("Triggers", unit.transform);
            // Side 0 is room1's trigger at local x -1.5 and side 1 is room2's at +1.5. Each is a 3
            // wide, 10 deep trigger box, so the pair covers 3 units either side of the wall. For
            // HallDoor at x 10, HallSide spans x 7 to 10 and KitchenSide 10 to 13, and each
            // carries its room's number in SetNumber.
            for (int side = 0; side < 2; side++)
            {
                var trigger = Obj(rooms[room1 + side] + "Side", sides.transform, side * 3 - 1.5f, tag: "room");
                trigger.AddComponent<SetNumber>().roomNumber = room1 + side;
                Box(trigger, 1, new Vector3(3, 2, 10), true);
            }
        }
        // Three doors join four rooms: Hall to Kitchen unlocked, Kitchen to Bedroom locked with
        // key 0, and Bedroom to Porch locked with key 1. Keys 0 and 1 are the two indexes that the
        // canvas gets key sprites and icons for and that MissionController's KeyStatus holds. The
        // unlocked door's key number is also 0.
        Door("HallDoor", 0, false, 0);
        Door("KitchenDoor", 1, true, 0);
        Door("ExitDoor", 2, true, 1);

        var fog = Obj("Fog", null).AddComponent<DoorsFogManager>();
        fog.rooms = roomObjs;
        fog.lockDoor = lockDoor;
        fog.unlockDoor = unlockDoor;
        // One status per door, three in all, and all false at start.
        fog.doorsStatus = new bool[3];
        // The rooms next to each room, by index: Hall 1; Kitchen 0 and 2; Bedroom 1 and 3; Porch
        // 2. This is the chain the three doors make.
        fog.doorMatrix = new[] { new[] { 1 }, new[] { 0, 2 }, new[] { 1, 3 }, new[] { 2 } }.Select(n => new DoorMatrix { near = n }).ToArray();

        // The player starts at (8, 0, 5) in the Hall, 2 short of HallDoor.
        var player = Obj("Player", null, 8, 5, tag: "Player");
        var controller = player.AddComponent<CharacterController>();
        controller.center = new Vector3(0, 1, 0);
        controller.size = new Vector3(1, 2, 1);
        var pc = player.AddComponent<PlayerController>();
        // Three hidden looks. The player animates with the first, Survivor. The shop gets the same
        // array, whose index lines up with costs, names and bonusTexts: Survivor 0, Doctor 10,
        // Ninja 25.
        var skins = Looks(player, "Survivor", "Doctor", "Ninja");
        pc.animator = skins[0].GetComponent<Animator>();
        pc.blood = blood;
        pc.joy = Obj("Joystick", null).AddComponent<Joystick>();
        // The camera sits at (-2, 15, 10), since Obj takes x, z, y. It looks along (10, -15, -5):
        // toward +x, down and toward -z, over the Hall.
        var view = Obj("PlayerCam", null, -2, 10, 15);
        view.transform.rotation = Quaternion.LookRotation(new Vector3(10, -15, -5));
        pc.cam = view.AddComponent<Camera>();
        view.AddComponent<FogOfWarMode>();
        var follow = view.AddComponent<FollowIzometr>();
        follow.transformtomove = player.transform;
        follow.height = 10;
        follow.distance = 15;
        follow.widht = 5;

        // The shop camera sits at (8, 1.5, 9) in the Hall and looks toward -z and slightly down,
        // at the player's start at z 5.
        var shopView = Obj("ShopCam", null, 8, 9, 1.5f);
        shopView.transform.rotation = Quaternion.LookRotation(new Vector3(0, -0.3f, -1));
        var shop = Obj("Shop", null).AddComponent<ShopManager>();
        shop.skins = skins;
        shop.costs = new float[] { 0, 10, 25 };
        shop.names = new[] { "Survivor", "Doctor", "Ninja" };
        shop.bonusTexts = new[] { "Keeps calm", "Knows the house", "Quiet steps" };
        shop.shopCamera = shopView.AddComponent<Camera>();

        // The maniac starts at (25, 0, 5), the middle of the Bedroom.
        var maniac = Obj("Maniac", null, 25, 5);
        var bot = maniac.AddComponent<BotController>();
        maniac.AddComponent<NavMeshAgent>();
        Box(maniac, 1, new Vector3(1, 2, 1));
        bot.person = Looks(maniac, "Butcher", "Clown");
        bot.killRadius = 1;
        bot.searchRadius = 4;
        bot.needPointCount = 2;
        // LineOfSight.SeeByTag reports an object within 6 units whose direction is at most 45
        // degrees from the maniac's forward, a 90 degree cone. Its Alert marker 3 above starts
        // hidden.
        bot.lineOfSight = maniac.AddComponent<LineOfSight>();
        bot.lineOfSight.viewDistance = 6;
        bot.lineOfSight.viewAngle = 45;
        bot.lineOfSight.alertObj = Obj("Alert", maniac.transform, y: 3, active: false);
        // A zone root at the origin with one Waypoint per (x, z) pair, so the waypoints sit at
        // those world spots. xz needs an even count; an odd one reads past the end and throws.
        Transform Zone(string name, params float[] xz)
        {
            var zone = Obj(name, null);
            for (int i = 0; i < xz.Length; i += 2) Obj("Waypoint", zone.transform, xz[i], xz[i + 1]);
            return zone.transform;
        }
        // Bedroom waypoints (24, 2), (28, 8) and (26, 5) lie in room 2, and Porch ones (32, 2),
        // (38, 8) and (35, 5) in room 3.
        bot.wpZones = new[] { Zone("BedroomZone", 24, 2, 28, 8, 26, 5), Zone("PorchZone", 32, 2, 38, 8, 35, 5) };

        var tablet = Obj("Tablet", null).AddComponent<EbookControl>();
        // Two hidden cameras 8 up over the middles of the Kitchen (15, 5) and the Bedroom (25, 5).
        // Their Kitchen, Bedroom order is the order of camImages, onCam and offCam on the canvas.
        tablet.cameras = new[] { Obj("KitchenCam", null, 15, 5, 8, false), Obj("BedroomCam", null, 25, 5, 8, false) };
        foreach (var cam in tablet.cameras) cam.AddComponent<Camera>();
        tablet.energy = 50;
        tablet.costClick = 20;
        tablet.timerDelay = 10;

        var objs = Obj("Objects", null).AddComponent<ObjManager>();
        objs.zoneCount = 2;
        objs.keySpawn = new bool[2];
        // Two key slots, for keys 0 and 1.
        Obj("Mission", null).AddComponent<MissionController>().KeyStatus = new int[2];
        Obj("Init", null).AddComponent<Init>().initGroup = new[] { skull };
        Obj("Game", null).AddComponent<GameManager>();

        // The canvas children are made in this order: GameUI, LoseUI, WinUI, PauseUI, MenuUI,
        // LoadingUI, EbookUI, ShopUI, CloudPanel. Play.Show prints the shown panels in that order.
        // Only GameUI, MenuUI, LoadingUI and CloudPanel start active.
        var canvas = Obj("Canvas", null).AddComponent<CanvasManager>();
        var c = canvas.gameObject;
        var game = canvas.gameUI = Obj("GameUI", c.transform);
        canvas.interactObj = Obj("InteractBar", game.transform, active: false);
        canvas.barInteract = Picture("Bar", canvas.interactObj);
        canvas.interactWindow = Obj("InteractWindow", game.transform, active: false);
        canvas.interactText = Label("Found", canvas.interactWindow);
        canvas.interactImage = Picture("Item", canvas.interactWindow);
        canvas.keySprites = Sprites("Key0", "Key1");
        canvas.moneySprite = new Sprite { name = "Tag" };
        // The info panel and its text start fully transparent.
        canvas.screenInfoPanel = Picture("InfoPanel", game, alpha: 0);
        canvas.screenInfoText = Label("Info", canvas.screenInfoPanel.gameObject);
        canvas.screenInfoText.color = Color.clear;
        // Key icons start dim at alpha 0.3.
        canvas.keysImage = new[] { Picture("KeyIcon0", game, alpha: 0.3f), Picture("KeyIcon1", game, alpha: 0.3f) };
        canvas.timerText = Label("Timer", game, "00:00");
        canvas.loseUI = Obj("LoseUI", c.transform, active: false);
        Label("Title", canvas.loseUI, "The maniac got you");
        canvas.winUI = Obj("WinUI", c.transform, active: false);
        Label("Title", canvas.winUI, "You got out!");
        canvas.PauseUI = Obj("PauseUI", c.transform, active: false);
        Label("Title", canvas.PauseUI, "Paused");
        canvas.menuUI = Obj("MenuUI", c.transform);
        Label("Title", canvas.menuUI, "House Escape");
        Label("YouTubeButton", canvas.menuUI, "YouTube").gameObject.AddComponent<ButtonYouTube>();
        canvas.loadingUI = Obj("LoadingUI", c.transform);
        // The loading bar starts empty (fill 0), with isLoading set.
        canvas.fillBar = Picture("LoadingBar", canvas.loadingUI, 0);
        canvas.isLoading = true;
        var ebook = canvas.ebookUI = Obj("EbookUI", c.transform, active: false);
        canvas.mapObj = Obj("Map", ebook.transform);
        canvas.camImages = new[] { Picture("KitchenCamButton", canvas.mapObj), Picture("BedroomCamButton", canvas.mapObj) };
        canvas.onCam = Sprites("KitchenCamOn", "BedroomCamOn");
        canvas.offCam = Sprites("KitchenCamOff", "BedroomCamOff");
        canvas.camObj = Obj("CamView", ebook.transform, active: false);
        canvas.camImage = Picture("CamImage", canvas.camObj);
        // Two energy bars, both named Energy: one in the game UI and one in the tablet's UI.
        canvas.energyFill = new[] { Picture("Energy", game), Picture("Energy", ebook) };
        var shopUI = canvas.shopUI = Obj("ShopUI", c.transform, active: false);
        canvas.nameText = Label("Name", shopUI);
        canvas.bonusText = Label("Bonus", shopUI);
        canvas.costText = Label("Cost", shopUI);
        canvas.buyBtn = Label("BuyButton", shopUI, "Buy").gameObject;
        canvas.SelectBtn = Label("SelectButton", shopUI, "Select").gameObject;
        // A click on this label's GBNHZbtnReward shows the Loading label, which starts hidden, and
        // makes a copy of the reward prefab.
        var rewardBtn = Label("RewardButton", shopUI, "Watch an ad: +5").gameObject.AddComponent<GBNHZbtnReward>();
        rewardBtn.rewardPrefab = reward;
        rewardBtn.loadingObj = Label("Loading", rewardBtn.gameObject, "Loading...", false).gameObject;
        // Three money labels named Money, one each in the game, menu and shop panels.
        canvas.moneyText = new[] { Label("Money", game), Label("Money", canvas.menuUI), Label("Money", shopUI) };

        // statusText, charText and loadingPanel are non-public fields of TestAds, filled through
        // Set.
        var panel = Obj("CloudPanel", c.transform).AddComponent<TestAds>();
        Set(panel, "statusText", Label("Status", panel.gameObject));
        Set(panel, "charText", Label("Characters", panel.gameObject));
        Set(panel, "loadingPanel", Label("CloudLoading", panel.gameObject, "Connecting...").gameObject);
    }
}
