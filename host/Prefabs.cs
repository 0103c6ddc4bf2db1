/*
 * Builds, in one pass, the objects the scenes and game code instantiate: UI cards, dialogs and
 * toasts, the ball and its effects, the level lifecycles and the builder's block palette. The
 * builders use the static Ui helpers (Go, Image, Text, Canvas and similar) and chained Set calls,
 * each Set returning its component so more settings can follow. Each palette block starts in
 * Block, which registers it under Prefabs/<id>, then gets its behaviour components and is closed
 * by Finish. The lifecycles reuse FollowCamera and Ball built just before them in BuildGame.
 * HintMessage reads Hint, so it can only run after Build.
 */
using System;
using Assets.Base.Scripts;
using Assets.Core.Scripts.Camera;
using Assets.Scripts;
using Assets.Scripts.Builder;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Builder.Ui;
using Assets.Scripts.ai;
using Assets.Scripts.enemy;
using Assets.Scripts.enemy.AI;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Actor;
using Assets.Scripts.Entities.Ball;
using Assets.Scripts.Entities.Effects;
using Assets.Scripts.Entities.Enemy;
using Assets.Scripts.Entities.Procedural;
using Assets.Scripts.Entities.Zone;
using Assets.Scripts.Entity;
using Assets.Scripts.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.Player;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.triggers.checkpoint;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Animations;
using Assets.Scripts.UI.Components;
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.Zone;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Host.Ui;

namespace Host
{
    // The assets the scenes reference and the game instantiates; built once, as Unity's prefabs.
    public static class Prefabs
    {
        /// <summary>
        /// Public prefab references filled in by Build; they stay null until Build has run.
        /// </summary>
        public static LevelCard LevelCard;
        public static Dialog Dialog;
        public static SelectDialog SelectDialog;
        public static ArenaPlayerCard ArenaPlayerCard;
        public static ArenaScoreCard ArenaScoreCard;
        public static Toast Toast;
        public static ResultBar ResultBar;
        public static Transform Medal;
        public static Button ActionButton, ConsoleButton;
        public static Text BoldText, NormalText;
        public static PlayerSwitchboxItem PlayerItem;
        public static ActionElementSwitchboxItem MappingItem;
        public static Follow FollowCamera;
        public static Ball Ball;
        /// <summary>
        /// Five lifecycle prefabs; the one stored in Menu is the lifecycle named Sandbox.
        /// </summary>
        public static LevelLifecycle Race, CustomRace, Practice, Arena, Menu;
        public static HintZone Hint;

        public static void Build()
        {
            // The three builders run inside one Resources.Prefab call, and the lambda returns null
            // rather than an object.
            Resources.Prefab(() =>
            {
                BuildUi();
                BuildGame();
                BuildBlocks();
                return (UnityEngine.Object)null;
            });
        }

        static void BuildUi()
        {
            // Each child of the card is created under it and handed over by member name through
            // Set. The lock overlay is a panel that carries its own LOCKED text.
            LevelCard = Image(null, "LevelCard").gameObject.AddComponent<LevelCard>();
            LevelCard.Set("thumbnail", Go("Thumbnail", LevelCard.transform, rect: true).AddComponent<RawImage>())
                .Set("title", Text(LevelCard.transform, "Title"));
            var lockOverlay = Panel(LevelCard.transform, "Lock");
            Text(lockOverlay.transform, "Locked", "LOCKED");
            LevelCard.Set("lockOverlay", lockOverlay)
                .Set("medal", Image(LevelCard.transform, "Medal", true)).Set("time", Text(LevelCard.transform, "Time"));

            // Built first because the Dialog receives it as its actionPrefab. It is a separate
            // object from the ActionButton field set further down.
            var action = Button(null, "Action", "");
            Dialog = Canvas("Dialog", 20).AddComponent<Dialog>();
            // PopupReveal is given the Image added to the dialog's own object as its background.
            Dialog.gameObject.AddComponent<PopupReveal>().Set("background", Dialog.gameObject.AddComponent<Image>());
            Dialog.Set("titleIcon", Text(Dialog.transform, "Icon")).Set("titleLabel", Text(Dialog.transform, "Title"))
                .Set("message", Text(Dialog.transform, "Message")).Set("actions", Go("Actions", Dialog.transform, rect: true).transform)
                .Set("actionPrefab", action);
            SelectDialog = Canvas("Select Dialog", 20).AddComponent<SelectDialog>();

            // The player card's background is the Image that the Image helper created on the card
            // object itself.
            ArenaPlayerCard = Image(null, "PlayerCard", true).gameObject.AddComponent<ArenaPlayerCard>();
            ArenaPlayerCard.Set("playerName", Text(ArenaPlayerCard.transform, "Name"))
                .Set("actorType", Text(ArenaPlayerCard.transform, "Type")).Set("background", ArenaPlayerCard.GetComponent<Image>());

            ArenaScoreCard = Image(null, "ScoreCard", true).gameObject.AddComponent<ArenaScoreCard>();
            // The score card's text starts at 0, and Player is an empty RectTransform child.
            ArenaScoreCard.Text = Tmp(ArenaScoreCard.transform, "Score", "0");
            ArenaScoreCard.Player = Go("Player", ArenaScoreCard.transform, rect: true).transform;
            ArenaScoreCard.Set("background", ArenaScoreCard.GetComponent<Image>());

            Toast = Image(null, "Toast").gameObject.AddComponent<Toast>();
            Toast.Icon = Text(Toast.transform, "Icon");
            Toast.Title = Text(Toast.transform, "Title");
            Toast.Message = Text(Toast.transform, "Message");

            ResultBar = Image(null, "Result").gameObject.AddComponent<ResultBar>();
            ResultBar.Title = Tmp(ResultBar.transform, "Title");
            ResultBar.Value = Tmp(ResultBar.transform, "Value");

            // The medal is a bare RectTransform root. Its child image carries the Medal sound clip
            // and the MedalAnimation.
            Medal = Go("Medal", rect: true).transform;
            var medalImage = Image(Medal, "Medal Image", true);
            medalImage.gameObject.AddComponent<AudioSource>().clip = Clip("Medal");
            medalImage.gameObject.AddComponent<MedalAnimation>();

            ActionButton = UButton(null, "Action");
            ConsoleButton = UButton(null, "Console Button");
            // Both text prefabs are named Crumb; only the field that holds them differs.
            BoldText = Text(null, "Crumb");
            NormalText = Text(null, "Crumb");
            PlayerItem = Item<PlayerSwitchboxItem>("Player");
            MappingItem = Item<ActionElementSwitchboxItem>("Mapping");
        }

        static void BuildGame()
        {
            // A Camera with Follow on the same object; the race and arena managers receive it as
            // their cameraPrefab.
            FollowCamera = Go("Follow Camera").AddComponent<Camera>().gameObject.AddComponent<Follow>();

            // The broken ball is a Shatter with a break sound and four shards, Shard 0 to Shard 3.
            // Each shard has a Rigidbody, an empty mesh and the Ball material. The ball's
            // BallShatterManager receives this object below.
            var broken = Go("Broken Ball").AddComponent<Shatter>().Set("breakSound", Clip("Break"));
            for (int i = 0; i < 4; i++)
            {
                var shard = Go("Shard " + i, broken.transform);
                shard.AddComponent<Rigidbody>();
                shard.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Shard" };
                shard.AddComponent<MeshRenderer>().sharedMaterial = Material("Ball");
            }
            // The stun and struggling animations are UI roots. The shatter manager and the
            // struggle check on the ball receive them.
            var stun = Go("Stun", rect: true).AddComponent<StunAnimation>();
            stun.RingA = Image(stun.transform, "Ring A");
            stun.RingB = Image(stun.transform, "Ring B");
            var struggling = Go("Struggling", rect: true).AddComponent<StrugglingAnimation>();
            struggling.Set("group", struggling.gameObject.AddComponent<CanvasGroup>())
                .Set("lineA", Go("Line A", struggling.transform, rect: true).transform)
                .Set("lineB", Go("Line B", struggling.transform, rect: true).transform)
                .Set("lineC", Go("Line C", struggling.transform, rect: true).transform);

            // The Actor tag plus the Rigidbody is what Game.Screen needs to print this object as a
            // ball, with its position and velocity.
            var ball = Go("Ball", tag: "Actor");
            ball.layer = LayerMask.NameToLayer("Ball"); // the balls' own layer, which the struggling check's linecast leaves out
            // A radius of 0.5 makes a one-unit ball, which is why the rollers below sit 0.5 above
            // the surface they start on.
            ball.AddComponent<SphereCollider>().radius = 0.5f;
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Ball" };
            ball.AddComponent<MeshRenderer>().sharedMaterial = Material("Ball");
            var entity = ball.AddComponent<GameEntity>();
            // Speed 20 and MaxSpeed 10, twice the rollers' 10 and 5.
            entity.Speed = 20;
            entity.MaxSpeed = 10;
            ball.AddComponent<Gravity>();
            ball.AddComponent<CollisionCallback>();
            Ball = ball.AddComponent<Ball>();
            Ball.collisionForce = 1;
            var shatter = ball.AddComponent<BallShatterManager>();
            shatter.BorkenBallPrefab = broken;
            shatter.StunAnimationPrefab = stun;
            shatter.DizzySound = Clip("Dizzy");
            shatter.ContactSound = Clip("Contact");
            ball.AddComponent<TerminalVelocity>();
            // The sound components are added by full type name through Add, then configured by
            // member name. FallingSound gets an AudioSource of its own.
            ball.Add("Assets.Scripts.Sounds.RollingSound").Set("Volume", 1f).Set("audioClip", Clip("Rolling"));
            ball.Add("Assets.Scripts.Sounds.FallingSound").Set("audioSource", ball.AddComponent<AudioSource>()).Set("SpeedThreshold", 10f);
            // The input circle is a child of the ball and is given the Ball component back.
            var circle = Go("Input Circle", ball.transform, rect: true).AddComponent<UserInputCircle>();
            circle.Set("indicator", Go("Indicator", circle.transform, rect: true).transform).Ball = Ball;
            ball.AddComponent<CheckIfBallIsStruggling>().Set("ball", Ball).Set("strugglingAnimation", struggling).Set("ballVerticalOffset", 1f);

            // The arena's platform prefab. Platform sits on the trigger child Platform Top and is
            // given the sibling Block child, a one-unit descent and break time, and InOutCubic
            // easing. A 2x1x2 Checkpoint box sits under it as Spawn.
            var platformPrefab = Go("Platform");
            var block = Go("Block", platformPrefab.transform);
            block.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Platform" };
            block.AddComponent<MeshRenderer>().sharedMaterials = new[] { Material("Floor"), Material("Medium") };
            var platform = Go("Platform Top", platformPrefab.transform).AddComponent<Platform>();
            platform.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            platform.Block = block.transform;
            platform.DescentTime = 1;
            platform.BreakTime = 1;
            platform.Ease = Ease.InOutCubic;
            var spawn = Go("Spawn", platform.transform);
            spawn.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
            spawn.AddComponent<Checkpoint>();
            platformPrefab.AddComponent<RendererFragment>();

            // Four lifecycles share Racing and differ only in strategy type. Arena uses the same
            // SandboxLevelStrategy as the Sandbox lifecycle, but with an ArenaManager.
            Race = Lifecycle("Race", go => Racing(go), typeof(CampaignLevelStrategy));
            CustomRace = Lifecycle("Custom Race", go => Racing(go), typeof(CustomCampaignStrategy));
            Practice = Lifecycle("Practice", go => Racing(go), typeof(PracticeLevelStrategy));
            Menu = Lifecycle("Sandbox", go => Racing(go), typeof(SandboxLevelStrategy));
            Arena = Lifecycle("Arena", go =>
            {
                // The arena manager also gets the platform prefab; Racing passes only the camera
                // and the ball.
                var arena = go.AddComponent<ArenaManager>().Set("cameraPrefab", FollowCamera);
                arena.BallInstance = Ball;
                arena.PlatformInstance = platformPrefab;
            }, typeof(SandboxLevelStrategy));
        }

        static void Racing(GameObject go)
        {
            var race = go.AddComponent<RaceManager>().Set("cameraPrefab", FollowCamera);
            race.BallInstance = Ball;
        }

        /// <summary>
        /// Builds a root tagged Lifecycle. The caller's manager is added first, then the strategy
        /// component from its Type, then LevelLifecycle, which is returned.
        /// </summary>
        static LevelLifecycle Lifecycle(string name, Action<GameObject> manager, Type strategy)
        {
            var go = Go(name, tag: "Lifecycle");
            manager(go);
            go.AddComponent(strategy);
            return go.AddComponent<LevelLifecycle>();
        }

        /// <summary>
        /// Flags for all three level types; blocks built with a narrower set, such as End without
        /// Arena, leave some types out.
        /// </summary>
        const LevelType All = LevelType.Race | LevelType.Arena | LevelType.Sandbox;

        // A block prefab under Resources "Prefabs/<id>": Block, TransformFragment, a collider, a mesh in the palette's materials.
        static GameObject Block(string id, string category, LevelType types, string tag = null, bool trigger = false, params string[] materials)
        {
            var go = Go(id, tag: tag);
            var block = go.AddComponent<Block>();
            block.ID = id;
            block.Category = category;
            block.AvailableLevelTypes = types;
            block.Placement = Assets.Scripts.Builder.Block.PlacementType.Center;
            go.AddComponent<TransformFragment>();
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = id };
            // With no materials given, Floor then Medium are used. Names map to slots in order, so
            // slot 0 gets the first name.
            go.AddComponent<MeshRenderer>().sharedMaterials = Array.ConvertAll(materials.Length > 0 ? materials : new[] { "Floor", "Medium" }, Material);
            if (trigger)
            {
                // A trigger block gets a 4x1x4 box centred 0.5 up. It spans y 0 to 1 and covers
                // the footprint from -2 to 2 on x and z. Blocks needing a solid box add their own,
                // and Slime reads this one back as its fence.
                var box = go.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.center = new Vector3(0, 0.5f, 0);
                box.size = new Vector3(4, 1, 4);
            }
            // Registered before the caller adds its own components, under Prefabs/ plus the id,
            // for example Prefabs/Floor.
            Resources.Register("Prefabs/" + id, go);
            return go;
        }

        /// <summary>
        /// Every palette block ends with this call, so RendererFragment is the last component added
        /// to it.
        /// </summary>
        static void Finish(GameObject go) => go.AddComponent<RendererFragment>();

        static void BuildBlocks()
        {
            // A line prefab with an empty MeshFilter and the Line material. The eight ball's
            // renderer fragment and the speed effect's collider fragment both receive it as
            // renderPrefab.
            var line = Go("Line");
            line.AddComponent<MeshFilter>();
            line.AddComponent<MeshRenderer>().sharedMaterial = Material("Line");

            var floor = Block("Floor", "Basic", All);
            // The solid box is 0.5 thick with its centre 0.25 down, so it spans y -0.5 to 0 and
            // its top is level with the block's origin.
            var box = floor.AddComponent<BoxCollider>();
            box.center = new Vector3(0, -0.25f, 0);
            box.size = new Vector3(4, 0.5f, 4);
            Finish(floor);

            // Start and End use the Finish and FinishAlt materials, their own tags and a trigger
            // box. Only Start adds StartCheckpoint and StartFragment, and End is left out of arena
            // levels.
            var start = Block("Start", "Checkpoints", All, "StartCheckpoint", true, "Finish", "FinishAlt");
            start.AddComponent<Checkpoint>();
            start.AddComponent<StartCheckpoint>();
            start.AddComponent<StartFragment>();
            Finish(start);

            var end = Block("End", "Checkpoints", LevelType.Race | LevelType.Sandbox, "EndCheckpoint", true, "Finish", "FinishAlt");
            end.AddComponent<Checkpoint>();
            Finish(end);

            // A plain checkpoint has no tag and only the Light material.
            var checkpoint = Block("Checkpoint", "Checkpoints", LevelType.Race | LevelType.Sandbox, null, true, "Light");
            checkpoint.AddComponent<Checkpoint>();
            Finish(checkpoint);

            var bumper = Block("Bumper", "Obstacles", All, null, false, "Bumper", "Accent");
            bumper.AddComponent<SphereCollider>().radius = 0.5f;
            // These settings match those the Bumper helper gives the corner and block bumpers:
            // forces 30 and 5, bumperForce 1.5, the Bump clip and the block's own renderer.
            bumper.Add("Assets.Scripts.Entities.Enemy.RoundBumper").Set("MaxForce", 30f).Set("MinForce", 5f).Set("bumperForce", 1.5f)
                .Set("ContactAudioClip", Clip("Bump")).Set("bumper", bumper.GetComponent<MeshRenderer>());
            bumper.AddComponent<BumperFragment>();
            Finish(bumper);

            var blocker = Block("Blocker", "Obstacles", LevelType.Race | LevelType.Arena, null, false, "Medium", "Accent");
            blocker.AddComponent<BoxCollider>();
            blocker.layer = LayerMask.NameToLayer("Ignore Raycast"); // its moves are cast against its boundaries' layer, not against itself
            blocker.AddComponent<BlockerAi>();
            blocker.AddComponent<BlockerFragment>();
            Finish(blocker);

            var eightBall = Block("EightBall", "Obstacles", LevelType.Race | LevelType.Arena, null, false, "Medium");
            // The roller sits 2 units along x from the block centre and 0.5 up, so its 0.5 radius
            // rests on the surface. Its Eyes child is a trigger sphere.
            var enemy = Roller("Eight Ball", eightBall.transform).gameObject;
            enemy.transform.localPosition = new Vector3(2, 0.5f, 0);
            var eyes = Go("Eyes", enemy.transform).AddComponent<SphereCollider>();
            eyes.isTrigger = true;
            // PatrolAi takes the block's transform as its center, the eyes and a patrol speed
            // multiplier of 0.5. Both eight-ball fragments then reference this same PatrolAi.
            var patrol = enemy.AddComponent<PatrolAi>().Set("center", eightBall.transform).Set("Eyes", eyes).Set("PatrolSpeedMultiplier", 0.5f);
            var eightFragment = eightBall.AddComponent<EightBallFragment>().Set("target", patrol);
            eightBall.AddComponent<EightBallRendererFragment>().Set("eightBallFragment", eightFragment).Set("patroAi", patrol).Set("renderPrefab", line);
            Finish(eightBall);

            var speedUp = Block("SpeedUp", "Zones", All, null, true, "Light");
            var zone = speedUp.AddComponent<SpeedUpZone>();
            // Primary and Secondary are bare MeshRenderers with the Arrow material and no
            // MeshFilter; the zone receives both.
            var primary = Go("Primary", speedUp.transform).AddComponent<MeshRenderer>();
            var secondary = Go("Secondary", speedUp.transform).AddComponent<MeshRenderer>();
            primary.sharedMaterial = Material("Arrow");
            secondary.sharedMaterial = Material("Arrow");
            zone.Set("primary", primary).Set("secondary", secondary);
            speedUp.AddComponent<SpeedUpZoneFragment>();
            Finish(speedUp);

            var hint = Block("Hint", "Zones", All, null, true, "Light");
            Hint = hint.AddComponent<HintZone>();
            // Only the text is set here. The message object is attached later by HintMessage.
            Hint.Text = "Hint";
            hint.AddComponent<HintZoneFragment>();
            Finish(hint);

            var secret = Block("SecretArea", "Zones", LevelType.Race, null, false, "Light");
            // SecretArea is not a trigger block, so its trigger is a 4x1x4 box on a Zone child.
            // That box is centred at the child's origin and spans y -0.5 to 0.5.
            var secretZone = Go("Zone", secret.transform);
            var secretBox = secretZone.AddComponent<BoxCollider>();
            secretBox.isTrigger = true;
            secretBox.size = new Vector3(4, 1, 4);
            secretZone.AddComponent<SecretAreaZone>();
            secret.AddComponent<SecretAreaFragment>();
            Finish(secret);

            var teleport = Block("Teleport", "Zones", All, null, true, "Accent");
            var exit = Go("Exit", teleport.transform);
            // The exit is 4 forward and 1 up, beyond the footprint's far edge at z 2. Teleport and
            // its fragment both get this exit object.
            exit.transform.localPosition = new Vector3(0, 1, 4);
            var tele = teleport.AddComponent<Teleport>();
            tele.Destination = exit;
            tele.Delay = 0.2f;
            teleport.AddComponent<TeleportFragment>().Set("defaultGameObjectDoNotSerializeHereAnything", exit);
            Finish(teleport);

            var emitter = Block("Emitter", "Obstacles", LevelType.Race | LevelType.Arena, null, false, "Medium", "Accent");
            emitter.AddComponent<BoxCollider>();
            var emit = emitter.AddComponent<Emitter>();
            // The shot is an unparented roller. Emitter gets interval 1 and lifespan 3, and
            // DirectionalEmitter gets direction +z and speed 5.
            emit.Prefab = Roller("Shot").transform;
            emit.Interval = 1;
            emit.Lifespan = 3;
            var directional = emitter.AddComponent<DirectionalEmitter>();
            directional.Direction = Vector3.forward;
            directional.Speed = 5;
            Finish(emitter);

            var towers = Block("BoulderTower", "Obstacles", LevelType.Race | LevelType.Arena, null, false, "Medium");
            var boulderBall = Roller("Boulder Ball");
            var manager = towers.AddComponent<TowerManager>();
            manager.delay = 3;
            // ConvertAll over -1 and 1 builds two towers, at x -1 and x 1. Both share the one
            // Boulder Ball prefab, with BallPosition half a unit up and one unit back.
            manager.Towers = Array.ConvertAll(new[] { -1f, 1f }, x =>
            {
                var tower = Part("Tower", towers.transform, "Accent").AddComponent<BoulderTowerSmall>();
                tower.gameObject.AddComponent<BoxCollider>();
                tower.transform.localPosition = new Vector3(x, 0, 0);
                tower.BallPrefab = boulderBall;
                tower.BallPosition = new Vector3(0, 0.5f, -1);
                tower.BallSize = Vector3.one;
                return tower;
            });
            Finish(towers);

            var boulder = Block("Boulder", "Obstacles", LevelType.Race | LevelType.Arena, null, true, "Medium");
            var rock = boulder.AddComponent<TriggerBoulder>();
            // The rock is a child roller 4 forward and half a unit up. Direction back is -z, which
            // points from there towards the block centre.
            rock.Boulder = Roller("Rock", boulder.transform);
            rock.Boulder.transform.localPosition = new Vector3(0, 0.5f, 4);
            rock.Direction = Vector3.back;
            Finish(boulder);

            var corner = Block("CornerBumper", "Obstacles", All, null, true, "Bumper", "Accent");
            // The direction (1, 0, 1) is the diagonal between +x and +z. TriggerCallback is added
            // to the block itself, which holds the trigger box.
            Bumper(corner, "CornerBumper").Set("direction", new Vector3(1, 0, 1)).Set("trigger", corner.AddComponent<TriggerCallback>());
            Finish(corner);

            var blockBumper = Block("BlockBumper", "Obstacles", All, null, true, "Bumper", "Accent");
            Bumper(blockBumper, "BlockBumper");
            Finish(blockBumper);

            var oscillating = Block("Oscillating", "Obstacles", All, null, false, "Medium", "Accent");
            oscillating.AddComponent<BoxCollider>();
            // Shown on the block root marks the whole block as a moving part, like the children
            // that Part creates.
            oscillating.AddComponent<Shown>();
            var element = oscillating.AddComponent<OscilatingElement>();
            element.Offset = 1;
            element.Time = 1;
            Finish(oscillating);

            // The slime drop is an unparented Accent part with a sphere collider; SlimePool and
            // SlimeAi receive this same SlimeAnimation.
            var drop = Part("Slime Drop", null, "Accent");
            drop.AddComponent<SphereCollider>();
            var slimeDrop = drop.AddComponent<SlimeAnimation>();
            var slime = Block("Slime", "Obstacles", LevelType.Race | LevelType.Arena, null, true, "Medium");
            slime.AddComponent<SlimePool>().SlimeAnimationPrefab = slimeDrop;
            var blob = Part("Blob", slime.transform, "Accent");
            blob.transform.localPosition = new Vector3(0, 0.5f, 0);
            blob.AddComponent<SphereCollider>();
            var slimeAi = blob.AddComponent<SlimeAi>();
            slimeAi.Duration = 1;
            slimeAi.Range = 2;
            slimeAi.RotationSpace = 90;
            slimeAi.SpawnTime = 1;
            slimeAi.SpawnSizeMin = 0.2f;
            slimeAi.SpawnSizeMax = 0.5f;
            // The fence is the 4x1x4 trigger box that Block added because Slime is built with
            // trigger true; without that flag GetComponent would find none.
            slimeAi.Fencing = slime.GetComponent<BoxCollider>();
            slimeAi.SlimeAnimationPrefab = slimeDrop;
            Finish(slime);

            // The two grids differ only in their tile provider: one Floor tile, or a CheckeredA
            // and CheckeredB pair of Floor and FloorAlt tiles.
            ClickClack("ClickClack", go => go.AddComponent<SimpleElementProvider>().Element = Tile("Floor"));
            ClickClack("CheckeredClickClack", go =>
            {
                var provider = go.AddComponent<CheckeredElementProvider>();
                provider.CheckeredA = Tile("Floor");
                provider.CheckeredB = Tile("FloorAlt");
            });

            var pin = Block("Pin", "Obstacles", All, null, false, "Medium", "Accent");
            pin.AddComponent<BoxCollider>();
            pin.AddComponent<Shown>();
            // Pin is added by full type name and configured by member name, with delay 1 and scale
            // (1, 3, 1).
            pin.Add("Assets.Scripts.enemy.Pin").Set("delay", 1f).Set("scale", new Vector3(1, 3, 1));
            Finish(pin);

            var rotating = Block("Rotating", "Obstacles", All, null, false, "Medium", "Accent");
            // The bar's box is 4 long on x and 0.5 deep, spanning the footprint's full width.
            // RotateAround turns it about the up axis at speed 90.
            rotating.AddComponent<BoxCollider>().size = new Vector3(4, 1, 0.5f);
            rotating.AddComponent<Shown>();
            var rotate = rotating.AddComponent<RotateAround>();
            rotate.Axis = Vector3.up;
            rotate.Speed = 90;
            Finish(rotating);

            var rise = Block("RiseUp", "Obstacles", All, null, true, "Medium");
            var riseUp = rise.AddComponent<RiseUp>();
            // The spike is a Part child with its own box collider. RiseUp gets a range of 1 to 4
            // and values from 0.1 to 1.
            riseUp.Target = Part("Spike", rise.transform, "Accent").transform;
            riseUp.Target.gameObject.AddComponent<BoxCollider>();
            riseUp.RangeMin = 1;
            riseUp.RangeMax = 4;
            riseUp.MinValue = 0.1f;
            riseUp.MaxValue = 1;
            Finish(rise);

            var speed = Block("SpeedEffect", "Zones", All, null, true, "Light");
            speed.AddComponent<SpeedEffect>();
            // Draws the block's collider through the shared line prefab, at width 0.05 in white.
            speed.AddComponent<RenderColliderFragment>().Set("renderPrefab", line).Set("lineWidth", 0.05f).Set("lineColor", Color.white);
            Finish(speed);

            // The ripple is a canvas root whose WaterRingAnimation holds a Ring image. The water
            // surface takes that animation as its ripple prefab, along with the Splash clip.
            var ripple = Canvas("Ripple");
            ripple.AddComponent<WaterRingAnimation>().Ring = Image(ripple.transform, "Ring", true);
            var water = Block("Water", "Zones", All, null, true, "Light");
            var surface = water.AddComponent<WaterRippleSurface>();
            surface.WaterRipplePrefab = ripple.GetComponent<WaterRingAnimation>();
            surface.Splash = Clip("Splash");
            Finish(water);

            var cloth = Block("Cloth", "Basic", All, null, false, "Light");
            // Cloth needs a skinned mesh renderer, which can't sit beside the block's mesh renderer.
            var materials = cloth.GetComponent<MeshRenderer>().sharedMaterials;
            // The materials were read beforehand, so the skinned renderer keeps the block's Light
            // material after the mesh renderer is destroyed.
            UnityEngine.Object.DestroyImmediate(cloth.GetComponent<MeshRenderer>());
            cloth.AddComponent<SkinnedMeshRenderer>().sharedMaterials = materials;
            var fabric = cloth.AddComponent<Cloth>();
            // The cloth starts disabled, and WakeUpCloth is given it. Game.Part prints cloth off
            // or cloth on from that flag.
            fabric.enabled = false;
            cloth.AddComponent<WakeUpCloth>().Set("Cloth", fabric);
            cloth.AddComponent<Shown>();
            Finish(cloth);

            // ProceduralBlock gets no extra collider. The circular block gets a BoxCollider, and
            // the curve, rail and slide pieces get a MeshCollider.
            Procedural<ProceduralBlock, ProceduralBlockFragment>("ProceduralBlock", null);
            Procedural<ProceduralCircularBlock, ProceduralCircularBlockFragment>("ProceduralCircularBlock", typeof(BoxCollider));
            Procedural<ProceduralCurve, ProceduralCurveFragment>("ProceduralCurve", typeof(MeshCollider));
            Procedural<ProceduralRail, ProceduralRailFragment>("ProceduralRail", typeof(MeshCollider));
            Procedural<ProceduralSlide, ProceduralSlideFragment>("ProceduralSlide", typeof(MeshCollider));
            Procedural<ProceduralSlideStraight, ProceduralSlideStraightFragment>("ProceduralSlideStraight", typeof(MeshCollider));
        }

        // A moving part of a block, which `screen` prints.
        static GameObject Part(string name, Transform parent, string material)
        {
            // Each part has an empty mesh named after it, one material and the Shown marker. It
            // has no Graphic, so Game.Screen prints it through Part.
            var go = Go(name, parent);
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
            go.AddComponent<MeshRenderer>().sharedMaterial = Material(material);
            go.AddComponent<Shown>();
            return go;
        }

        // A rolling enemy ball of the computer team CPU4; Controller steers its Ball.
        static Controller Roller(string name, Transform parent = null)
        {
            // A roller is built as a Part and has no Actor tag, so the screen lists it as a part,
            // not a ball. Its Speed 10 and MaxSpeed 5 are half the player ball's.
            var go = Part(name, parent, "Accent");
            go.AddComponent<SphereCollider>().radius = 0.5f;
            go.AddComponent<Rigidbody>();
            var entity = go.AddComponent<GameEntity>();
            entity.Team = PlayerType.CPU4;
            entity.Speed = 10;
            entity.MaxSpeed = 5;
            go.AddComponent<Gravity>();
            go.AddComponent<CollisionCallback>();
            return go.AddComponent<Controller>();
        }

        /// <summary>
        /// Adds the named bumper type from Assets.Scripts.Entities.Enemy with the round bumper's
        /// forces, clip and renderer. It returns the component so callers can Set more.
        /// </summary>
        static Component Bumper(GameObject go, string type) =>
            go.Add("Assets.Scripts.Entities.Enemy." + type).Set("MaxForce", 30f).Set("MinForce", 5f).Set("bumperForce", 1.5f)
                .Set("ContactAudioClip", Clip("Bump")).Set("bumper", go.GetComponent<MeshRenderer>());

        // A grid of tiles that rise and sink by turns, as the patterns say; Grid's size is the patterns' (rows, columns).
        static void ClickClack(string id, Action<GameObject> provider)
        {
            // The grid's solid box matches the floor's: 0.5 thick, with its top at the block's
            // origin.
            var go = Block(id, "Obstacles", All, null, false, "Medium");
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, -0.25f, 0);
            box.size = new Vector3(4, 0.5f, 4);
            go.AddComponent<Grid>();
            // Each pattern is two rows of two cells separated by a line feed, and the second
            // pattern is the first with X and O swapped. clickInterval is 1.
            go.Add("Assets.Scripts.enemy.ClickClackGrid").Set("clickInterval", 1f).Set("patterns", new[] { "XO\nOX", "OX\nXO" });
            provider(go);
            Finish(go);
        }

        static GameObject Tile(string material)
        {
            // A cube primitive brings its own 1x1x1 mesh and a BoxCollider. The screen therefore
            // prints a tile with mesh (1, 1, 1), while the empty-meshed parts show no mesh size.
            var tile = GameObject.CreatePrimitive(PrimitiveType.Cube);
            tile.name = "Tile";
            tile.GetComponent<MeshRenderer>().sharedMaterial = Material(material);
            tile.AddComponent<ClickClack>();
            tile.AddComponent<Shown>();
            return tile;
        }

        // The hint zones' message: WorldMessage sizes itself from its root's RectTransform, so its canvas is a root of
        // the game scene, as a scene object that the Hint block's zone points at.
        public static void HintMessage()
        {
            // Hint must already be set by Build. The CanvasGroup on the Body child is the
            // messageBody, and the Hint Text under it is the messageText.
            var message = Canvas("Message");
            var body = Go("Body", message.transform, rect: true).AddComponent<CanvasGroup>();
            Hint.Set("message", message.AddComponent<WorldMessage>().Set("messageText", Text(body.transform, "Hint Text")).Set("messageBody", body));
        }

        // A procedural track piece: TransformFragment first (its fragment listens to Scale), then the mesh builder and its fragment.
        static void Procedural<TShape, TFragment>(string id, Type collider) where TShape : Component where TFragment : Component
        {
            // Every procedural piece is in the Procedural category, available in all level types,
            // with the default Floor and Medium materials.
            var go = Block(id, "Procedural", All);
            if (collider != null) go.AddComponent(collider);
            go.AddComponent<TShape>();
            go.AddComponent<TFragment>();
            Finish(go);
        }
    }
}
