// The game's scenes, built from the real classes as Unity's build settings number them: 0 splash,
// 1 main menu, 2 and 3 level select (worlds 1 and 2), 4 + n level n + 1. Art and sound are blank
// placeholders; every object that a command reaches has a name of its own.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CrystalHunt.Example
{
    /// <summary>
    /// Each builder runs when its scene number is loaded and creates that scene's objects; the
    /// names given here are the ones Host commands pass to GameObject.Find, so renaming an object
    /// changes which commands reach it.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The 22 levels fill scenes 4 to 25, level n going to scene FirstLevelScene + n − 1.
        /// </summary>
        public const int FirstLevelScene = 4, Levels = 22;
        /// <summary>Gems in the level layout, and so the target of every level icon.</summary>
        public const int GemsPerLevel = 3;

        public static void Register()
        {
            // Each number gets a builder; LevelSelect takes the scene number and picks its world's
            // levels from it.
            Engine.RegisterScene(0, Splash);
            Engine.RegisterScene(1, MainMenu);
            Engine.RegisterScene(2, () => LevelSelect(2));
            Engine.RegisterScene(3, () => LevelSelect(3));
            for (int n = 1; n <= Levels; n++)
            {
                // The copy gives each lambda its own value; capturing n itself would let every
                // level scene see the loop's final value, 23.
                int level = n;
                // Level 1 goes to scene 4 and level 22 to scene 25.
                Engine.RegisterScene(FirstLevelScene + n - 1, () => Level(level));
            }
        }

        // ---- building blocks

        static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0, string tag = "Untagged")
        {
            var go = new GameObject(name) { layer = layer, tag = tag };
            // With worldPositionStays false, the x and y set next are relative to the parent; a
            // null parent leaves the object at the root.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
        {
            // The RectTransform is added at creation, so every UI object here has one; the
            // RectTransform casts of creditsText and endText rely on this.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
        {
            // Trigger colliders are used for enemies, gas and the level's bottom; the rest are
            // solid.
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
            return box;
        }

        // A solid block by its left, right, bottom and top edges.
        static GameObject Block(string name, float left, float right, float bottom, float top, int layer)
        {
            // Centre at the midpoints and size from the edges: floorA, −3 to 19 by −1 to 0, is a
            // 22 × 1 box centred at (8, −0.5).
            GameObject go = Obj(name, null, (left + right) / 2, (bottom + top) / 2, layer);
            Box(go, right - left, top - bottom);
            return go;
        }

        static Image Img(string name, Transform parent, float x = 0, float y = 0)
        {
            return Ui(name, parent, x, y).AddComponent<Image>();
        }

        static Text Label(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Text>();
        }

        static Button Btn(string name, Transform parent)
        {
            // The Image goes on before the Button, so each button has a graphic; Host's Click
            // invokes its onClick.
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        static FadeInOutScript Fader(string name, Transform parent)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<FadeInOutScript>();
        }

        /// <summary>
        /// Art and sound are only named objects; the names are what Seen prints as "sprite".
        /// </summary>
        static Sprite Art(string name) { return new Sprite { name = name }; }
        static AudioClip Clip(string name) { return new AudioClip { name = name }; }
        /// <summary>
        /// One bit per layer, converted to a LayerMask: Layers(Ground, Levers) = (1 &lt;&lt; 9) |
        /// (1 &lt;&lt; 12) = 4608.
        /// </summary>
        static LayerMask Layers(params int[] layers) { int mask = 0; foreach (int l in layers) mask |= 1 << l; return mask; }

        static ParticleSystem Particles(string name, Transform parent, float x = 0, float y = 0)
        {
            return Obj(name, parent, x, y).AddComponent<ParticleSystem>();
        }

        // A particle effect kept out of the scene, that removes itself after its duration.
        static T Prefab<T>(string name, float duration = 0.5f) where T : Component
        {
            // The object carries a ParticleSystem, SpriteRenderer and ParticleScript before
            // MakePrefab; callers ask for its Transform or ParticleSystem, both of which it has.
            GameObject go = Obj(name);
            ParticleSystem ps = go.AddComponent<ParticleSystem>();
            ps.main.duration = duration;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ParticleScript>();
            Engine.MakePrefab(go);
            return go.GetComponent<T>();
        }

        // ---- scene 0: splash

        static void Splash()
        {
            Transform canvas = Ui("canvas", null).transform;
            // The splash scene holds one object, given a fader on the same canvas.
            Obj("qualenor", canvas).AddComponent<QualenorScript>().fullscreenfade = Fader("fullscreenFade", canvas);
        }

        // ---- scene 1: main menu, and the menu script of the level select scenes

        static GameObject MenuMusicTemplate()
        {
            // Made a prefab, as the particle effects are, and handed to the menu script as its
            // music template.
            GameObject go = Obj("menuMusicTemplate");
            go.AddComponent<AudioSource>().clip = Clip("menuMusic");
            go.AddComponent<MenuMusicScript>();
            Engine.MakePrefab(go);
            return go;
        }

        static MainMenuScript Menu(Transform canvas)
        {
            // Shared by the main menu and both level select scenes, so each has a "mainMenu"
            // object and a "fullscreenFade" fader on its canvas.
            MainMenuScript menu = Obj("mainMenu", canvas).AddComponent<MainMenuScript>();
            menu.fullscreenFade = Fader("fullscreenFade", canvas);
            menu.menuMusic_template = MenuMusicTemplate();
            return menu;
        }

        static GameObject MenuButton(string name, Transform parent, MainMenuButtonTypes type)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            // These carry no Button, so Host's Click delivers enter, down, up and exit to
            // MainMenuButtonScript, and the type set here says which action it is.
            go.AddComponent<MainMenuButtonScript>().buttonType = type;
            return go;
        }

        static void MainMenu()
        {
            Transform canvas = Ui("canvas", null).transform;
            MainMenuScript menu = Menu(canvas);
            menu.versionLabel = Label("versionLabel", canvas);
            MenuButton("startButton", canvas, MainMenuButtonTypes.start);
            MenuButton("deleteDataButton", canvas, MainMenuButtonTypes.delete_data);
            MenuButton("quitButton", canvas, MainMenuButtonTypes.quit);
            MenuButton("creditsButton", canvas, MainMenuButtonTypes.showCredits);
            MenuButton("ratingButton", canvas, MainMenuButtonTypes.showRating);
            // The sound and music buttons go to the menu by transform, each with a noSound or
            // noMusic image as its child.
            menu.soundBtn = MenuButton("soundButton", canvas, MainMenuButtonTypes.sound).transform;
            Img("noSound", menu.soundBtn);
            menu.musicBtn = MenuButton("musicButton", canvas, MainMenuButtonTypes.music).transform;
            Img("noMusic", menu.musicBtn);

            // The credits panel holds its own fader, a text used as its content viewer and the
            // button that closes it.
            GameObject credits = Img("creditsPanel", canvas).gameObject;
            menu.creditsPanelScript = credits.AddComponent<CreditsPanelScript>();
            menu.creditsPanelScript.screenfader = Fader("creditsFade", credits.transform);
            menu.creditsPanelScript.contentViewer = (RectTransform)Label("creditsText", credits.transform).transform;
            MenuButton("closeCreditsButton", credits.transform, MainMenuButtonTypes.closeCredits);

            // The rating panel holds its own fader and one button for each answer.
            GameObject rating = Img("ratingPanel", canvas).gameObject;
            menu.ratingPanelScript = rating.AddComponent<RatingPanelScript>();
            menu.ratingPanelScript.screenfader = Fader("ratingFade", rating.transform);
            MenuButton("rateYesButton", rating.transform, MainMenuButtonTypes.Rate_yes);
            MenuButton("rateMaybeButton", rating.transform, MainMenuButtonTypes.Rate_maybe);
            MenuButton("rateNoButton", rating.transform, MainMenuButtonTypes.Rate_no);

            for (int i = 1; i <= 2; i++)
            {
                // Two bats, each heading for its own destination object at speed 60.
                MenuBatScript bat = Img("bat" + i, canvas).gameObject.AddComponent<MenuBatScript>();
                bat.destination = Ui("batDestination" + i, canvas).transform;
                bat.speed = 60;
            }
            // The nebula is a world object, not under the canvas, with a mesh renderer that
            // NebulaScrollScript drives.
            GameObject nebula = Obj("nebula");
            nebula.AddComponent<MeshRenderer>();
            nebula.AddComponent<NebulaScrollScript>().speed = 0.02f;
        }

        // ---- scenes 2 and 3: level select, world 1 (levels 1-18) and world 2 (levels 19-22)

        static void LevelSelect(int scene)
        {
            Transform canvas = Ui("canvas", null).transform;
            MainMenuScript menu = Menu(canvas);
            // Portal and back are plain Buttons, so a click reaches their onClick.
            menu.portalBtn = Btn("portalButton", canvas);
            menu.backToMainBtn = Btn("backButton", canvas);

            LevelSelectScript select = Obj("levelSelect", canvas).AddComponent<LevelSelectScript>();
            // Level select and menu use one fader.
            select.fullscreenfade = menu.fullscreenFade;
            // The level icons are created as children of the scroll rect, so a Host drag on an
            // icon reaches it through Handlers.
            select.scrollsnap = Ui("levelScroll", canvas).AddComponent<ScrollSnapRect>();

            // Scene 2 lists levels 1 to 18, 18 icons; scene 3 lists 19 to 22, four icons.
            int first = scene == 2 ? 1 : 19, last = scene == 2 ? 18 : 22;
            for (int n = first; n <= last; n++)
            {
                // Two-digit names: level 7 is "level07", with children such as "level07Star1".
                string name = "level" + n.ToString("D2");
                GameObject go = Ui(name, select.scrollsnap.transform);
                go.AddComponent<Image>();
                levelMenuIconScript icon = go.AddComponent<levelMenuIconScript>();
                // Level numbers are zero-based in the enum, so level 19 is value 18; Level uses
                // the same mapping.
                icon.levelNumber = (LevelNumberType)(n - 1);
                icon.gemAmountToCollect = GemsPerLevel;
                icon.levelLabel = Label(name + "Label", go.transform);
                icon.gemsCollectedLabel = Label(name + "Gems", go.transform);
                icon.gemIcon = Img(name + "GemIcon", go.transform);
                // Three star images and two plank images per icon, with both star and gem sprites
                // to choose from.
                icon.stars = new[] { Img(name + "Star1", go.transform), Img(name + "Star2", go.transform), Img(name + "Star3", go.transform) };
                icon.planks = new[] { Img(name + "Plank1", go.transform), Img(name + "Plank2", go.transform) };
                icon.closedStar = Art("closedStar");
                icon.openStar = Art("openStar");
                icon.greenGem = Art("greenGem");
                icon.redGem = Art("redGem");
            }
        }

        // ---- scenes 4 to 25: the levels, one layout
        //
        // Floor from x -3 (a pit with the level's bottom to the left) to 102, a gap at 19-21 that the
        // terminal's platform fills; a squid above the floor at 35; an upper ledge (pass-through) at y 2.5
        // from x 36 to 82 with the other enemies; the exit door at 89; then the lift and the wheel, whose
        // undersides stay above the player's head.

        const int Player = 8, Ground = 9, Pickups = 10, Enemies = 11, Levers = 12, PassThrough = 13,
                  Stools = 15, Poisonous = 16, Gas = 17, BelowLevel = 19;
        /// <summary>
        /// Top of the upper ledge; ledge, posts, plant door and the enemies standing on it are all
        /// placed from this height.
        /// </summary>
        const float Ledge = 2.5f;

        static void Level(int number)
        {
            // The main script comes first; its player field is filled once the player exists.
            MainScript main = Obj("main").AddComponent<MainScript>();
            SoundManager();
            GameObject music = Obj("gameMusic");
            music.AddComponent<AudioSource>().clip = Clip("levelMusic");
            music.AddComponent<GameMusicScript>();

            LevelScript level = Obj("level").AddComponent<LevelScript>();
            level.levelNumber = (LevelNumberType)(number - 1);
            // Score pop-ups are particle prefabs with a 2 s duration.
            level.score_250 = Prefab<Transform>("score250", 2);
            level.score_375 = Prefab<Transform>("score375", 2);
            level.score_500 = Prefab<Transform>("score500", 2);
            level.score_750 = Prefab<Transform>("score750", 2);

            // Layer 0 and given only to the camera as its boundary, −9.5 to 102.5 by −9 to 12,
            // taking in both walls.
            BoxCollider2D bounds = Block("levelBounds", -9.5f, 102.5f, -9, 12, 0).GetComponent<BoxCollider2D>();
            Block("leftWall", -9.5f, -9, -9, 12, Ground);
            Block("rightWall", 102, 102.5f, -9, 12, Ground);
            // Both floors have their top at y 0; the gap between 19 and 21 is 2 wide, the width of
            // a platform.
            Block("floorA", -3, 19, -1, 0, Ground);
            Block("floorB", 21, 102, -1, 0, Ground);
            // A 1-unit trigger from y −9 to −8 on the BelowLevel layer, across the whole width.
            Block("belowLevel", -9, 102, -9, -8, BelowLevel).GetComponent<BoxCollider2D>().isTrigger = true;
            // A 0.2-thick slab whose top is at 2.5, on the PassThrough layer, which is in the
            // player's vertical mask but not its horizontal one.
            Block("upperLedge", 36, 82, Ledge - 0.2f, Ledge, PassThrough);
            // A 1 × 0.4 stool on the floor left of the start; Stools is in the player's vertical
            // mask.
            Block("jumpStool", -2.5f, -1.5f, 0, 0.4f, Stools).AddComponent<Animator>();

            Obj("startDoor", null, 0, 0.5f).AddComponent<StartDoorScript>();
            // The player's 1-unit box centred at y 0.5 puts its bottom on the floor's top.
            main.player = PlayerObject();

            // Gems at x 2, 3 and 4; their count is the same constant the level icons take as their
            // target.
            for (int i = 1; i <= GemsPerLevel; i++) Gem("gem" + i, 1 + i);
            Pickup("gun", 6, PickUpTypes.bullets, "Gun");
            Pickup("cherry", 8, PickUpTypes.cherry);
            // The box has a glow, an empty-box child that starts inactive, and a crystal particle
            // system.
            PickupScript box = Pickup("box", 10, PickUpTypes.boxOCrystals);
            box.glow = Obj("boxGlow", box.transform);
            box.emptyBox = Obj("emptyBox", box.transform);
            box.emptyBox.SetActive(false);
            box.crystalPS = Particles("boxCrystals", box.transform);
            Pickup("apple", 29, PickUpTypes.apple);
            Pickup("pickaxe", 31, PickUpTypes.pickaxe);
            Pickup("cookie", 33, PickUpTypes.cookie);
            // Both captives carry the "Slave" tag.
            Obj("captive1", null, 12, 0.5f, 0, "Slave").AddComponent<SlaveScript>();
            Obj("captive2", null, 14, 0.5f, 0, "Slave").AddComponent<SlaveScript>();

            // Centred at 20 and 2 wide, the platform spans 19 to 21 and its top, −0.25 + 0.25, is
            // flush with the floor; its second waypoint lies 4 to the right, and it starts
            // inactive with the terminal holding it.
            PlatformController platform = Platform("platform", 20, -0.25f, PlatformDirection.horizontal, new Vector2(4, 0));
            platform.active = false;
            Obj("terminal", null, 18.5f, 0.5f, 0, "terminal").AddComponent<TerminalScript>().platform = platform;
            // The lift's top starts at 1.5 and its waypoint is 3 higher; the wheel starts at 4.25
            // and its waypoint is 1.5 lower, at 2.75.
            Platform("liftPlatform", 92, 1.25f, PlatformDirection.vertical, new Vector2(0, 3));
            Platform("wheelPlatform", 98, 4.25f, PlatformDirection.circular, new Vector2(0, -1.5f));

            LeverPlantAndEnemies();
            AirVent();
            ExitDoor();
            Hud();
            // The camera receives the bounds collider built at the start of this method.
            CameraAndFog(bounds);
        }

        static void SoundManager()
        {
            GameObject go = Obj("soundManager");
            go.AddComponent<AudioSource>();
            SoundManagerScript sound = go.AddComponent<SoundManagerScript>();
            sound.pickupAudioSource = Obj("pickupAudio", go.transform).AddComponent<AudioSource>();
            sound.playerAudioSource = Obj("playerAudio", go.transform).AddComponent<AudioSource>();
            // Every public AudioClip field of the script gets a clip named after the field, so a
            // clip field added there is filled here with no other change.
            foreach (var field in typeof(SoundManagerScript).GetFields())
            {
                if (field.FieldType == typeof(AudioClip)) field.SetValue(sound, Clip(field.Name));
            }
        }

        static PlayerScript PlayerObject()
        {
            GameObject go = Obj("player", null, 0, 0.5f, Player, "Player");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            Box(go, 0.7f, 1);
            Controller2D controller = go.AddComponent<Controller2D>();
            // Horizontal collisions take Ground and Levers, so the lever stops the player
            // sideways; vertical ones add PassThrough and Stools, so the ledge and stool can be
            // stood on while posts, being PassThrough, are outside the horizontal mask.
            controller.hCollisionMask = Layers(Ground, Levers);
            controller.vCollisionMask = Layers(Ground, PassThrough, Stools);
            PlayerScript player = go.AddComponent<PlayerScript>();
            player.dustParticle = Particles("dust", go.transform, 0, -0.5f);
            player.gunFlashPosition = Particles("gunFlash", go.transform, 0.45f, 0.1f).transform;
            player.poisonEmitter = Particles("poisonCloud", go.transform);
            player.hitMaterial = new Material { name = "hit" };
            // Poisonous is in the bullet's mask because the plant sits on that layer rather than
            // on Enemies.
            player.projectile = Bullet("bullet", Layers(Ground, Enemies, Poisonous));
            GameObject camFollow = Obj("camFollow", go.transform);
            // The camera follow point carries a 1 × 1 box that starts disabled.
            Box(camFollow, 1, 1).enabled = false;
            player.camFollow = camFollow.transform;

            GameObject cloud = Obj("heroCloud", go.transform, 0, 1.5f);
            // Three captive sprites in the cloud, at x −1, 0 and 1.
            for (int i = 1; i <= 3; i++) Obj("cloudCaptive" + i, cloud.transform, i - 2, 0).AddComponent<SpriteRenderer>();
            player.heroTextCloud = cloud.AddComponent<HeroTextCloud>();
            return player;
        }

        static Transform Bullet(string name, LayerMask hits)
        {
            GameObject go = Obj(name);
            Box(go, 0.3f, 0.2f);
            Obj(name + "Sprite", go.transform).AddComponent<SpriteRenderer>();
            ProjectileController2D controller = go.AddComponent<ProjectileController2D>();
            controller.collisionMask = hits;
            // Each bullet type gets its own explosion and spark prefabs, named after it, and is
            // then made a prefab itself.
            controller.bulletExplosion = Prefab<ParticleSystem>(name + "Explosion");
            ProjectileScript projectile = go.AddComponent<ProjectileScript>();
            projectile.bulletSpark = Prefab<Transform>(name + "Spark");
            Engine.MakePrefab(go);
            return go.transform;
        }

        static void Gem(string name, float x)
        {
            GameObject go = Obj(name, null, x, 0.5f, Pickups, "Gem");
            go.AddComponent<SpriteRenderer>();
            // Centred at y 0.5 with radius 0.35, a gem spans 0.15 to 0.85 above the floor.
            go.AddComponent<CircleCollider2D>().radius = 0.35f;
            go.AddComponent<Animation>();
            go.AddComponent<GemRotaterScript>().rotateSpeed = 90;
            Obj(name + "Shine", go.transform).AddComponent<SpriteRenderer>();
            Obj(name + "Glow", go.transform).AddComponent<SpriteRenderer>();
            PickupScript pickup = go.AddComponent<PickupScript>();
            pickup.pickupType = PickUpTypes.gem;
            pickup.explosion = Prefab<Transform>("gemExplosion");
            // The +1 effect lasts 1 s, half the score pop-ups' 2 s.
            pickup.plusOne = Prefab<ParticleSystem>("plusOne", 1);
            pickup.particleColor = new Color32(80, 200, 255, 255);
        }

        // A pickup other than a gem sits in a holder, that goes with it.
        static PickupScript Pickup(string name, float x, PickUpTypes type, string tag = "Untagged")
        {
            // The holder stands at x, y 0.5 and the item sits at its origin on the Pickups layer,
            // so moving the holder moves the item.
            GameObject holder = Obj(name + "Pickup", null, x, 0.5f);
            GameObject go = Obj(name, holder.transform, 0, 0, Pickups, tag);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<CircleCollider2D>().radius = 0.35f;
            go.AddComponent<Animator>();
            PickupScript pickup = go.AddComponent<PickupScript>();
            pickup.pickupType = type;
            return pickup;
        }

        static PlatformController Platform(string name, float x, float y, PlatformDirection direction, Vector2 wayPoint)
        {
            // Platforms are on Ground, the layer the floor uses.
            GameObject go = Obj(name, null, x, y, Ground);
            Box(go, 2, 0.5f);
            go.AddComponent<SpriteRenderer>();
            PlatformController platform = go.AddComponent<PlatformController>();
            platform.platformDirection = direction;
            // Waypoints are local to the platform's start, the first always zero.
            platform.localWayPoints = new[] { Vector2.zero, wayPoint };
            platform.speed = 1.5f;
            // Only the player's layer rides as a passenger.
            platform.passengerMask = Layers(Player);
            return platform;
        }

        static T Enemy<T>(string name, float x, float y, string tag, BaseEnemyTypes type, EnemyTypes kind, int layer = Enemies) where T : BaseEnemyScript
        {
            // Enemies default to the Enemies layer; the plant passes Poisonous.
            GameObject go = Obj(name, null, x, y, layer, tag);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            Box(go, 0.8f, 1, true);
            // Every enemy collides with Ground and PassThrough, so it stands on the ledge and
            // meets the posts.
            go.AddComponent<EnemyController2D>().collisionMask = Layers(Ground, PassThrough);
            T enemy = go.AddComponent<T>();
            enemy.baseEnemyType = type;
            enemy.enemyType = kind;
            // Every enemy starts with 2 health and all three animations flagged; each gets a hit
            // material and an explosion prefab named after it.
            enemy.health = 2;
            enemy.hasWalkingAnim = enemy.hasShootingAnim = enemy.hasDieAnim = true;
            enemy.hitMaterial = new Material { name = "hit" };
            enemy.deathExplosion = Prefab<Transform>(name + "Explosion");
            return enemy;
        }

        static void Post(string name, float x)
        {
            // post1 at x 44 spans 43.85 to 44.15 and rises from the ledge's top at 2.5 to 4.0.
            Block(name, x - 0.15f, x + 0.15f, Ledge, Ledge + 1.5f, PassThrough);
        }

        static void LeverPlantAndEnemies()
        {
            // Spores hit Ground and the player only.
            Transform spore = Bullet("spore", Layers(Ground, Player));

            // On the Levers layer at x 26, inside the player's horizontal mask.
            LeverScript lever = Obj("lever", null, 26, 0.5f, Levers).AddComponent<LeverScript>();
            Box(lever.gameObject, 0.4f, 1);
            lever.gameObject.AddComponent<Animator>();
            // The plant's door stands at the plant's x, at ledge height.
            lever.door = Obj("plantDoor", null, 37, Ledge).transform;

            // Enemy boxes are 1 tall, so a centre at 3.0 rests their bottom on the ledge's top at
            // 2.5.
            float onLedge = Ledge + 0.5f;
            LaserScript plant = Enemy<LaserScript>("plant", 37, onLedge, "Untagged", BaseEnemyTypes.laserplant, EnemyTypes.basicShoot, Poisonous);
            plant.lever = lever;
            plant.moveDirection = Direction.none;
            plant.faceDirection = Direction.right;
            plant.enemyMask = Layers(Player);
            plant.projectile = spore;
            // The plant's two mouths sit 0.5 either side of its centre, slightly raised.
            plant.fireLocationLeft = Obj("plantMouthLeft", plant.transform, -0.5f, 0.1f).transform;
            plant.fireLocationRight = Obj("plantMouthRight", plant.transform, 0.5f, 0.1f).transform;
            plant.anim2 = Obj("plantHead", plant.transform).AddComponent<Animator>();
            GameObject glow = Obj("plantGlow", plant.transform);
            glow.AddComponent<MeshRenderer>();
            glow.AddComponent<PlantGlowScript>();

            Post("post1", 44);

            // The walker throws javelins that hit Ground and the player, with a view length of 6.
            EnemyScript walker = Enemy<EnemyScript>("walker", 49, onLedge, "defaultShootEnemy", BaseEnemyTypes.Warrior, EnemyTypes.basicShoot);
            walker.enemyMask = Layers(Player);
            walker.projectile = Bullet("javelin", Layers(Ground, Player));
            walker.viewLength = 6;
            walker.moveSpeed = 1;
            Post("post2", 54);

            AlienFlyScript fly = Enemy<AlienFlyScript>("fly", 60, onLedge + 0.2f, "alienFly", BaseEnemyTypes.Fly, EnemyTypes.alienFly);
            Obj("flySprite", fly.transform).AddComponent<SpriteRenderer>();
            // The fly hovers 0.2 higher and patrols from x 60 to 57.
            fly.localWayPoints = new[] { Vector2.zero, new Vector2(-3, 0) };
            fly.moveSpeed = 1;

            // The squid hangs at x 35, just left of where the ledge begins at 36, and patrols to x
            // 34.
            AlienFlyScript squid = Enemy<AlienFlyScript>("squid", 35, 2.2f, "alienFly", BaseEnemyTypes.Squid, EnemyTypes.alienFly);
            Obj("squidSprite", squid.transform).AddComponent<SpriteRenderer>();
            squid.localWayPoints = new[] { Vector2.zero, new Vector2(-1, 0) };
            squid.moveSpeed = 1;
            squid.eye = Prefab<Transform>("squidEye", 2);
            // The Rigidbody2D goes on the eye prefab's own object.
            squid.eye.gameObject.AddComponent<Rigidbody2D>();

            Post("post3", 64);
            AlienWormScript worm = Enemy<AlienWormScript>("worm", 67, onLedge, "alienWorm", BaseEnemyTypes.Worm, EnemyTypes.leftRightNoShoot);
            // The box shrinks to 1 × 0.4, lowered by 0.3, covering local y −0.5 to −0.1; a
            // triangle trigger from the bottom corners up to 0.4 is added alongside it.
            worm.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.4f);
            worm.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.3f);
            PolygonCollider2D alive = worm.gameObject.AddComponent<PolygonCollider2D>();
            alive.points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0, 0.4f) };
            alive.isTrigger = true;
            Post("post4", 70);

            EarthWormScript earthWorm = Enemy<EarthWormScript>("earthWorm", 74, onLedge, "Untagged", BaseEnemyTypes.earthWorm, EnemyTypes.earthWorm);
            earthWorm.faceDirection = Direction.left;
            earthWorm.enemyMask = Layers(Player);
            earthWorm.viewLength = 1.5f;
            // Both sensors sit at local x −0.45, on the side it faces, 0.3 above and below its
            // centre.
            earthWorm.sensorLeft = Obj("earthWormSensorTop", earthWorm.transform, -0.45f, 0.3f).transform;
            earthWorm.sensorRight = Obj("earthWormSensorBottom", earthWorm.transform, -0.45f, -0.3f).transform;

            Post("post5", 77);
            // The beast stands at x 80, 2 short of the ledge's end at 82, and moves right.
            HitRunEnemyScript beast = Enemy<HitRunEnemyScript>("beast", 80, onLedge, "hitAndRunEnemy", BaseEnemyTypes.Beast, EnemyTypes.hitAndRun);
            beast.moveDirection = Direction.right;

            // A rotating sprite at (64, 6), above the ledge, with rotateSpeed 45.
            GameObject rotator = Obj("rotator", null, 64, 6);
            rotator.AddComponent<SpriteRenderer>();
            rotator.AddComponent<RotaterScript>().rotateSpeed = 45;
        }

        static void AirVent()
        {
            GameObject go = Obj("airvent", null, 85, 0);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<Animator>();
            AirventScript vent = go.AddComponent<AirventScript>();
            foreach (string part in new[] { "ventGasTop", "ventGasBottom" })
            {
                GameObject gas = Obj(part, go.transform, 0, 0, Gas);
                // Each gas part is a 1 × 1 trigger on the Gas layer, raised by 0.5 so it covers
                // the vent's first unit above the floor.
                Box(gas, 1, 1, true).offset = new Vector2(0, 0.5f);
                // Parts are told apart by name: top goes to topCollider, the other to
                // bottomCollider.
                if (part == "ventGasTop") vent.topCollider = gas.transform;
                else vent.bottomCollider = gas.transform;
            }
        }

        static void ExitDoor()
        {
            GameObject go = Obj("exitDoor", null, 89, 0.5f);
            go.AddComponent<ParticleSystem>();
            ExitDoorScript door = go.AddComponent<ExitDoorScript>();
            // Two planks tagged "plank", at 0.3 and 0.6 above the door's centre.
            for (int i = 1; i <= 2; i++) Obj("plank" + i, go.transform, 0, i * 0.3f, 0, "plank").AddComponent<SpriteRenderer>();
            GameObject portal = Obj("portal", go.transform, 0, 0, 0, "portal");
            portal.AddComponent<RotaterScript>();
            // The portal is tagged "portal" and starts inactive.
            portal.SetActive(false);
            door.protalGlow = Obj("portalGlow", go.transform).AddComponent<MeshRenderer>();
            door.tnt = Obj("tnt", go.transform);
            // The TNT object's Animator is the door's explode animation.
            door.explodeTNTanimation = door.tnt.AddComponent<Animator>();
        }

        static MoveButtonScript MoveButton(string name, Transform parent, ButtonTypes type, bool button = true)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            // Optional so the controls panel can be built without a Button, leaving its touch
            // buttons to their ButtonScripts.
            if (button) go.AddComponent<Button>();
            MoveButtonScript move = go.AddComponent<MoveButtonScript>();
            move.buttonType = type;
            // Every HUD move button starts hidden, so Host's Press refuses it and everything under
            // it; it has a visible position of y 60, a hidden one of −80, and a time of 0.35.
            move.display = MoveButtonScript.Display.hidden;
            move.visiblePosition = new Vector3(0, 60, 0);
            move.hiddenPosition = new Vector3(0, -80, 0);
            move.time = 0.35f;
            return move;
        }

        static void TouchButton(string name, Transform parent, ButtonTypes type)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            // No Button here: a Host click on a touch button reaches ButtonScript only through
            // pointer events.
            go.AddComponent<ButtonScript>().buttonType = type;
        }

        static void Hud()
        {
            Transform canvas = Ui("hud", null).transform;
            LevelHudScript hud = Obj("levelHud", canvas).AddComponent<LevelHudScript>();
            hud.scoreLabel = Label("scoreLabel", canvas);
            hud.infoLabel = Label("infoLabel", canvas);
            hud.hearts = new[] { Img("heart1", canvas), Img("heart2", canvas), Img("heart3", canvas) };
            hud.hart_filled = Art("heartFilled");
            hud.hart_empty = Art("heartEmpty");
            hud.levelFade = Fader("levelFade", canvas);
            // The level fade stops at an alpha of 160.
            hud.levelFade.maxAlphaValue = 160;

            // The four touch buttons are children of this hidden panel, so Press refuses them
            // while it stays hidden.
            hud.buttonControlPanel = MoveButton("controls", canvas, ButtonTypes.left, false);
            TouchButton("leftButton", hud.buttonControlPanel.transform, ButtonTypes.left);
            TouchButton("rightButton", hud.buttonControlPanel.transform, ButtonTypes.right);
            TouchButton("jumpButton", hud.buttonControlPanel.transform, ButtonTypes.jump);
            TouchButton("shootButton", hud.buttonControlPanel.transform, ButtonTypes.shoot);
            hud.pauseButton = MoveButton("pauseButton", canvas, ButtonTypes.pauseGame);
            hud.escapeLevelButton = MoveButton("escapeButton", canvas, ButtonTypes.throughDoor);
            hud.terminalButton = MoveButton("terminalButton", canvas, ButtonTypes.terminal);

            Image pause = Img("pausePanel", canvas);
            hud.levelPanel_pause = pause;
            hud.panelLabelPause = Label("pauseLabel", pause.transform);
            hud.noSound = Img("noSound", pause.transform);
            hud.noMusic = Img("noMusic", pause.transform);
            PanelPauseScript pauseScript = pause.gameObject.AddComponent<PanelPauseScript>();
            pauseScript.levelSelectBtn = Btn("pauseLevelSelectButton", pause.transform);
            pauseScript.restartBbtn = Btn("pauseRestartButton", pause.transform);
            pauseScript.continuePlayBtn = Btn("continueButton", pause.transform);
            pauseScript.soundBtn = Btn("pauseSoundButton", pause.transform);
            pauseScript.musicBtn = Btn("pauseMusicButton", pause.transform);

            Image lose = Img("losePanel", canvas);
            hud.levelPanel_lose = lose;
            hud.panelLabelLose = Label("loseLabel", lose.transform);
            PanelLoseScript loseScript = lose.gameObject.AddComponent<PanelLoseScript>();
            loseScript.levelSelectBtn = Btn("loseLevelSelectButton", lose.transform);
            loseScript.restartBbtn = Btn("loseRestartButton", lose.transform);
            loseScript.playMovieBtn = Btn("videoButton", lose.transform);
            // The HUD and the lose panel share the video button.
            hud.videoRewardButton = loseScript.playMovieBtn.transform;

            Image win = Img("winPanel", canvas);
            hud.levelPanel_win = win;
            PanelWinScript winScript = hud.winPanelScript = win.gameObject.AddComponent<PanelWinScript>();
            winScript.levelCleared = Label("levelClearedLabel", win.transform);
            winScript.gemCollectedLabel = Label("gemsCollectedLabel", win.transform);
            winScript.heart = Art("heart");
            winScript.star = Art("star");
            winScript.gemGreen = Art("gemGreen");
            winScript.gemRed = Art("gemRed");
            winScript.heartContainer = new Image[3];
            // Three hearts and four star slots; the loop fills slots 0 to 2 and slot 3 holds the
            // gem with its sparkle.
            winScript.starContainer = new Image[4];
            for (int i = 0; i < 3; i++)
            {
                winScript.heartContainer[i] = Img("winHeart" + (i + 1), win.transform);
                winScript.starContainer[i] = Img("winStar" + (i + 1), win.transform);
            }
            winScript.starContainer[3] = Img("winGem", win.transform);
            Particles("winGemSparkle", winScript.starContainer[3].transform);
            // The next-level and next-world entries are containers, each holding its own button.
            winScript.nextLevelButton = Ui("nextLevel", win.transform);
            Btn("nextLevelButton", winScript.nextLevelButton.transform);
            winScript.nextWorldButton = Ui("nextWorld", win.transform);
            Btn("nextWorldButton", winScript.nextWorldButton.transform);
            winScript.levelSelectBtn = Btn("winLevelSelectButton", win.transform);
            winScript.restartBtn = Btn("winRestartButton", win.transform);

            GameObject end = Img("endPanel", canvas).gameObject;
            PanelEndScript endScript = hud.endPanelScript = end.AddComponent<PanelEndScript>();
            endScript.levelCleared = Label("endTitleLabel", end.transform);
            endScript.endLevelText = Label("endText", end.transform);
            // The end text is also the content viewer; the cast holds because Ui gave it a
            // RectTransform.
            endScript.contentViewer = (RectTransform)endScript.endLevelText.transform;
            endScript.levelSelectButton = Btn("endLevelSelectButton", end.transform);
            endScript.rateButton = Btn("rateButton", end.transform);

            GameObject info = Img("levelInfo", canvas).gameObject;
            info.AddComponent<Animator>();
            LevelInfoScript infoScript = hud.levelInfoScript = info.AddComponent<LevelInfoScript>();
            infoScript.levelLabel = Label("levelLabel", info.transform);
            infoScript.levelInfoLabel = Label("levelInfoLabel", info.transform);
            infoScript.levelInstructionLabel = Label("levelInstructionLabel", info.transform);

            // The HUD's own full-screen fader, separate from levelFade.
            hud.fullscreenFade = Fader("fullscreenFade", canvas);
        }

        static void CameraAndFog(BoxCollider2D levelBounds)
        {
            GameObject go = Obj("mainCamera", null, 0, 2);
            go.AddComponent<Camera>();
            CameraScript cam = go.AddComponent<CameraScript>();
            // The boundary is the same collider as levelBounds, with a 3 × 5 focus area,
            // look-ahead of 2, and smoothing times 0.5 horizontal and 0.2 vertical.
            cam.levelBoundaryCollider = levelBounds;
            cam.focusAreaSize = new Vector2(3, 5);
            cam.verticalOffset = 1;
            cam.lookAheadDistX = 2;
            cam.lookSmoothTimeX = 0.5f;
            cam.verticalSmoothTime = 0.2f;

            // The fog is a child of the camera, so it moves with it, and is given the camera
            // script.
            GameObject fog = Obj("fog", go.transform, 0, 0);
            fog.AddComponent<MeshRenderer>();
            fog.AddComponent<FogScript>().cameraScript = cam;
        }
    }
}
