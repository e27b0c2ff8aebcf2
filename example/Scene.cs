// Level 0 as the engine would load it from the game's scene: the camera with the on-screen parts
// under it, the body over the trampoline, the votes, pickups, lawn items and one object for each
// manager script, wired as the scene would wire them. Art is blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scene
{
    /// <summary>
    /// Set once Build has made the camera; Make compares each parent with it to give the camera's
    /// children their z of 10.
    /// </summary>
    static Transform cameraTransform;
    /// <summary>
    /// Set as soon as the body exists and before any Item call, since Item parents every hat and
    /// side item to it.
    /// </summary>
    static Transform bodyTransform;

    // Registers the builder, so a restart builds the level again, and loads level 0.
    public static void Load()
    {
        Engine.levels[0] = Build;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Builds in dependency order: the camera and body come first so the two fields above are set
    /// before children are parented to them, and every object the scripts look up by type is made
    /// in this one call.
    /// </summary>
    static void Build()
    {
        var cameraObject = Make("Main Camera", 0f, 1.8f, null);
        // The stub's Camera.main returns only an active object that has both a Camera and this
        // tag.
        cameraObject.tag = "MainCamera";
        // Sets the whole position, replacing the z Make gave it; with the camera at z -10, a child
        // at local z 10 lands at world z 0.
        cameraObject.transform.position = new Vector3(0f, 1.8f, -10f);
        // On a restart AttachedCamera zooms from this size to its play size; on a first start it
        // sets its opening size instead.
        cameraObject.AddComponent<Camera>().orthographicSize = 4f;
        cameraObject.AddComponent<AttachedCamera>();
        cameraTransform = cameraObject.transform;

        var gm = Make("GameManager", 0f, 0f, null).AddComponent<GameManager>();

        // The body over the trampoline, with its equipped items.
        gm.trump = Make("Trump", 0f, 2f, null, "body");
        bodyTransform = gm.trump.transform;
        var trump = gm.trump.AddComponent<Trump>();
        gm.trump.AddComponent<Rigidbody2D>().isKinematic = true;
        // This is the trigger a Pickup meets; Pickup looks for a Trump on the other collider's
        // object, so the box must sit on this same object.
        Trigger(gm.trump, 0.6f, 1f);
        trump.headSpriteRenderer = Make("Head", 0f, 0.35f, bodyTransform, "head 0").GetComponent<SpriteRenderer>();
        trump.headSprites = new[] { new Sprite("head 0"), new Sprite("head 1"), new Sprite("head 2") };
        trump.headOnFireSprite = new Sprite("head on fire");
        trump.cashParticles = Make("Cash", 0f, 0f, bodyTransform).AddComponent<ParticleSystem>();
        trump.ragdolljoints = new HingeJoint2D[0];
        trump.limbColliders = new Collider2D[0];
        gm.particles = new[] { trump.cashParticles };
        gm.mexicanHat = trump.mexicanHat = Item("MEXICAN_HAT", 0f, 0.75f);
        // Side items sit 0.45 to either side of the body's centre; hats sit above the head at
        // 0.35, mostly at 0.75, the helmet at 0.4.
        gm.maraccasLHS = Item("MARACCA_LHS", -0.45f, 0f);
        gm.maraccasRHS = Item("MARACCA_RHS", 0.45f, 0f);
        gm.cowboyHat = Item("COWBOY_HAT", 0f, 0.75f);
        gm.cowboyLHS = Item("COWBOY_LHS", -0.45f, 0f);
        gm.cowboyRHS = Item("COWBOY_RHS", 0.45f, 0f);
        gm.buildersHat = Item("BUILDERS_HAT", 0f, 0.75f);
        gm.brickLHS = Item("BRICK_LHS", -0.45f, 0f);
        gm.brickRHS = Item("BRICK_RHS", 0.45f, 0f);
        gm.spaceHat = Item("SPACE_HELMET", 0f, 0.4f);
        gm.usaFlagLHS = Item("USA_FLAG_LHS", -0.45f, 0f);
        gm.usaFlagRHS = Item("USA_FLAG_RHS", 0.45f, 0f);
        gm.rainbowLHS = Item("RAINBOW_LHS", -0.45f, 0f);
        gm.rainbowRHS = Item("RAINBOW_RHS", 0.45f, 0f);

        var trampoline = Make("Trumpoline", 0f, -1.5f, null);
        trampoline.tag = "Trampoline";
        trampoline.AddComponent<Trumpoline>();
        trampoline.AddComponent<MeshFilter>();
        trampoline.AddComponent<AudioSource>();
        Trigger(trampoline, 1.2f, 0.4f);
        var floor = Make("Floor", 0f, -1.95f, null);
        floor.tag = "Floor";
        // Centred at -1.95 and 1 high, its top is at -1.45, inside the trampoline trigger's span
        // of -1.7 to -1.3, and it reaches 50 units each way.
        Trigger(floor, 100f, 1f);
        Make("Fire", 1.3f, -1.1f, null, "flame 0").AddComponent<Fire>().sprites =
            new[] { new Sprite("flame 0"), new Sprite("flame 1"), new Sprite("flame 2"), new Sprite("flame 3") };
        gm.vote = Make("Vote", 0f, 3f, null, "vote");

        var sounds = Make("Sounds", 0f, 0f, null);
        gm.collectVote = sounds.AddComponent<AudioSource>();
        gm.endMusic = sounds.AddComponent<AudioSource>();
        gm.hurtSound = sounds.AddComponent<AudioSource>();
        gm.ShopRevealSFX = sounds.AddComponent<AudioSource>();
        // One AudioSource for each index below PickupObstacles.COUNT, all on the Sounds object
        // with the four above, so each is reached only through its own field or index.
        gm.pickupSounds = new AudioSource[(int)GameManager.PickupObstacles.COUNT];
        for (int i = 0; i < gm.pickupSounds.Length; i++) {
            gm.pickupSounds[i] = sounds.AddComponent<AudioSource>();
        }

        // Texts and bars.
        gm.bounceText = Text("Bounce Text", 0f, 0f, "");
        gm.endMessage = Text("End Message", 0f, 0f, "");
        gm.rotationIteratorText = Text("Flips Text", 0f, 0f, "");
        // Made at world level, not under the camera; AlignScoreTextToLeftEdge later moves its x to
        // the screen's left edge, about -2.25 at size 4 with the camera at x 0 (4 × 640 / 1136).
        gm.friendHighScoreBar = Make("Friend Bar", -1.849f, 0f, null, "friend bar");
        gm.friendHighScoreBar.AddComponent<TextMesh>();
        gm.friendHighScoreBar.AddComponent<FriendHighScore>();
        var line = Make("Marker Line", 0f, 0f, null, "marker line").AddComponent<MarkerLineManager>();
        // A child of the line, so it moves with it when UpdateMarkers sets the line's y to the
        // body's.
        line.voteText = Make("Vote Count", 1.2f, 0.2f, line.transform).AddComponent<TextMesh>();
        var popups = Make("PopUps", 0f, 0f, null).AddComponent<PopUpManager>();
        popups.messageText = Text("PopUp Message", 0f, 1.5f, "");
        popups.messageText.gameObject.SetActive(false);
        popups.messages = new[] { "Tremendous!", "Huge!", "The best votes!", "Believe me!", "Winning!" };
        // Sits 3.4 above the camera's centre; the fill and percent text are children of this
        // frame, and SetVisible hides those two but not the frame.
        gm.jumpApproval = Make("Approval", 0f, 3.4f, cameraTransform, "approval frame").AddComponent<JumpApproval>();
        gm.jumpApproval.bar = Make("Approval Fill", 0f, 0f, gm.jumpApproval.transform, "approval fill");
        gm.jumpApproval.percentText = Make("Approval Percent", 1.4f, 0f, gm.jumpApproval.transform).AddComponent<TextMesh>();
        var swoosh = Make("Speed Swoosh", 0f, 0f, cameraTransform, "speed swoosh");
        swoosh.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        swoosh.AddComponent<SpeedSwoosh>();

        // The polaroid, the buttons and the shop badges.
        gm.polaroidBackground = Make("Polaroid", 0.9f, -0.6f, cameraTransform, "polaroid");
        // Resets z to 9, one nearer the camera than its other children, so the polaroid sits at
        // world z -1, in front of them.
        gm.polaroidBackground.transform.localPosition = new Vector3(0.9f, -0.6f, 9f);
        Tappable(gm.polaroidBackground, ButtonType.SCREENSHOT, 1f, 1.2f);
        gm.polaroidInternalQuad = gm.quadForScreenshot = Make("Polaroid Photo", 0f, 0.1f, gm.polaroidBackground.transform);
        gm.polaroidInternalQuad.AddComponent<MeshRenderer>();
        // Logo and restart text are labels with no collider; each Tappable entry gets a 3D box.
        // The two shop buttons share a sprite and have different types, which EnactButton handles
        // alike.
        gm.menuObjects = new[] {
            Label(Make("Logo", 0f, 0f, cameraTransform, "logo"), ButtonType.LOGO),
            Label(Text("Restart Text", 0f, 0f, "Tap to go again").gameObject, ButtonType.RESTART_TEXT),
            Tappable(Make("Menu Button", 0f, 0f, cameraTransform, "menu button"), ButtonType.MENU, 0.5f, 0.4f),
            Tappable(Make("Sound Button", 0f, 0f, cameraTransform, "sound button"), ButtonType.SOUND, 0.5f, 0.4f),
            Tappable(Make("Shop Button", 0f, 0f, cameraTransform, "shop button"), ButtonType.SHOP, 0.5f, 0.4f),
            Tappable(Make("Start Button", 0f, 0f, cameraTransform, "start button"), ButtonType.START_GAME, 0.5f, 0.4f),
            Tappable(Make("Leaderboard Button", 0f, 0f, cameraTransform, "leaderboard button"), ButtonType.LEADERBOARD, 0.5f, 0.4f),
            Tappable(Make("Achievement Button", 0f, 0f, cameraTransform, "achievement button"), ButtonType.ACHIEVEMENT, 0.5f, 0.4f),
            Tappable(Make("Restart Button", 0f, 0f, cameraTransform, "restart button"), ButtonType.RESTART, 0.5f, 0.4f),
            Tappable(Make("Shop End Button", 0f, 0f, cameraTransform, "shop button"), ButtonType.SHOP_ENDGAME, 0.5f, 0.4f),
            Tappable(Make("Share Button", 0f, 0f, cameraTransform, "share button"), ButtonType.SHARE_BUTTON, 0.5f, 0.4f),
        };
        gm.ShopButtonNotification = Badge("Shop Badge", -0.7f, -2.75f);
        gm.ShopButtonEndGameNotification = Badge("Shop End Badge", -1.5f, -3.2f);

        // The lawn items the shop sells.
        gm.ShopItemSofa = Make("Sofa", -2.5f, -1.2f, null, "sofa");
        gm.ShopItemBath = Make("Bath", -4f, -1.2f, null, "bath");
        gm.ShopItemPiggyBank = Make("Piggy Bank", 2.5f, -1.2f, null, "piggy bank");
        gm.ShopItemPinata = Make("Pinata", 4f, -1.2f, null, "pinata");
        gm.ShopItemGnome = Make("Gnome", -5.5f, -1.2f, null, "gnome");
        gm.ShopItemDog = Make("Dog", 5.5f, -1.2f, null, "dog");
        gm.ShopItemFountain = Make("Fountain", -7f, -1.2f, null, "fountain");
        gm.ShopItemCar = Make("Car", 7f, -1.2f, null, "car");
        gm.ShopItemJet = Make("Jet", 8.5f, -1.2f, null, "jet");

        // The other manager scripts.
        var tutorial = Make("Tutorial", 0f, 0f, null).AddComponent<TutorialManager>();
        // Order must match TUTSCREEN, since ShowTutScreen indexes this array by the enum's value;
        // each sprite is the lower-cased name, such as hold to spin.
        tutorial.screens = new[] { Screen("Hold To Spin"), Screen("Land To Win"), Screen("Spin To Win") };
        // Button and GameStateManager look these up with FindObjectOfType, so each needs to exist
        // in the level.
        Make("White Flash", 0f, 0f, null).AddComponent<WhiteFlash>();
        Make("Game Centre", 0f, 0f, null).AddComponent<GameCenterPluginManager>();
        Make("Screenshots", 0f, 0f, null).AddComponent<ScreenShotManager>();
        Make("Adverts", 0f, 0f, null).AddComponent<SupersonicManager>();
    }

    // An object at x, y from its parent (the camera's children 10 in front of it), with a sprite
    // when one is named.
    static GameObject Make(string name, float x, float y, Transform parent, string sprite = null)
    {
        var gameObject = new GameObject(name);
        if (parent != null) {
            gameObject.transform.SetParent(parent);
        }
        // Only children of the camera get z 10; every other object, parented or not, gets 0.
        gameObject.transform.localPosition = new Vector3(x, y, parent == cameraTransform ? 10f : 0f);
        if (sprite != null) {
            gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
        }
        return gameObject;
    }

    static TextMesh Text(string name, float x, float y, string text)
    {
        var textMesh = Make(name, x, y, cameraTransform).AddComponent<TextMesh>();
        textMesh.text = text;
        return textMesh;
    }

    static void Trigger(GameObject gameObject, float width, float height)
    {
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
    }

    /// <summary>
    /// The sprite is the lower-cased name, so MARACCA_LHS draws maracca_lhs; each item gets a
    /// Pickup and a 0.4 square trigger.
    /// </summary>
    static GameObject Item(string name, float x, float y)
    {
        var item = Make(name, x, y, bodyTransform, name.ToLowerInvariant());
        item.AddComponent<Pickup>();
        Trigger(item, 0.4f, 0.4f);
        return item;
    }

    static Button Label(GameObject gameObject, ButtonType type)
    {
        var button = gameObject.AddComponent<Button>();
        button.type = type;
        gameObject.tag = "UI";
        return button;
    }

    /// <summary>
    /// A 3D BoxCollider 0.1 deep, matching the 3D ray ScreenPointToRay gives along +z; the object
    /// is then labelled as Label does.
    /// </summary>
    static Button Tappable(GameObject gameObject, ButtonType type, float width, float height)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 0.1f);
        return Label(gameObject, type);
    }

    static ShopButtonNotification Badge(string name, float x, float y)
    {
        var badge = Make(name, x, y, cameraTransform, "shop badge");
        badge.SetActive(false);
        return badge.AddComponent<ShopButtonNotification>();
    }

    /// <summary>
    /// Half a unit above the camera's centre, hidden until ShowTutScreen activates it.
    /// </summary>
    static GameObject Screen(string name)
    {
        var screen = Make(name, 0f, 0.5f, cameraTransform, name.ToLowerInvariant());
        screen.SetActive(false);
        return screen;
    }
}
