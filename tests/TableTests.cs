/*
 * Checks the table's game logic: GameState grading and reset, and the components attached to scene
 * objects. Tests register named objects through the TestGame helpers, run frames and call
 * collision handlers directly. The Level and RegisterTable helpers build a LevelComponent and the
 * named sprites and path blocks it looks up; the tests register these before the LevelInfo object
 * that carries the component. Timed behaviour is checked with frame counts on either side of a
 * duration, so the game's frame time decides when animations end, timers fire and fades finish.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using Assert = Xunit.Assert;
using static StarterGame2D.Tests.TestGame;

namespace StarterGame2D.Tests
{
    public class TableTests
    {
        /// <summary>
        /// Each case sits at or next to a boundary. At 100 efficiency a difficulty bonus of 15
        /// reaches Sharp Shooter while 14.9 stays Super, and 105 with no bonus is also Super. Then
        /// 95 gives A+, 88 A, 80 B, 70 C, 60 D, and 59.9, just under 60, F.
        /// </summary>
        [Theory]
        [InlineData(100f, 15f, "Sharp Shooter")]
        [InlineData(100f, 14.9f, "Super")]
        [InlineData(105f, 0f, "Super")]
        [InlineData(95f, 0f, "A+")]
        [InlineData(88f, 2f, "A")]
        [InlineData(80f, 0f, "B")]
        [InlineData(70f, 0f, "C")]
        [InlineData(60f, 0f, "D")]
        [InlineData(59.9f, 0f, "F")]
        public void GradeThresholds(float effeciency, float difficultyBonus, string grade)
        {
            Start();
            State.PlayerEffeciency = effeciency;
            State.PlayerDifficultyBonus = difficultyBonus;

            Assert.Equal(grade, State.ComputeGrade());
        }

        [Fact]
        public void ResetGameClearsTheGameAndKeepsTheSettings()
        {
            Start();
            // Every field is first set away from its reset value, so each assertion shows
            // ResetGame changed it. GameTimer, MaxBonusLevels and GameMessage are also set, and
            // they are expected to survive the reset unchanged.
            State.PlayerTotalScore = 900;
            State.Continues = 0;
            State.LevelDifficulty = 4;
            State.GameTimeScale = 2f;
            State.MissionActive = true;
            State.CurrentMission = "Spinner";
            State.BonusLevel = 3;
            State.HighScore = true;
            State.LevelComplete = true;
            State.GameTimer = 12f;
            State.MaxBonusLevels = 3;
            State.GameMessage = "Hello";

            State.ResetGame();

            Assert.Equal(0, State.PlayerTotalScore);
            Assert.Equal(3, State.Continues);
            Assert.Equal(1, State.LevelDifficulty);
            Assert.Equal(1.05f, State.GameTimeScale);
            Assert.False(State.MissionActive);
            Assert.Null(State.CurrentMission);
            Assert.Equal(1, State.BonusLevel);
            Assert.Equal(1, State.BonusMultiplier);
            Assert.False(State.HighScore);
            Assert.False(State.LevelComplete);
            Assert.Equal(12f, State.GameTimer);
            Assert.Equal(3, State.MaxBonusLevels);
            Assert.Equal("Hello", State.GameMessage);
        }

        [Fact]
        public void AnimationChangeSpawnsItsTemplatesWhenTheAnimationEnds()
        {
            Start();
            // The animation lasts 0.5 seconds: after 20 frames nothing has spawned yet, and 15
            // more frames pass its end.
            T2DAnimatedSprite seed = Register(new T2DAnimatedSprite { Position = new Vector2(10, 10), AnimationData = { AnimationDuration = 0.5f } }, "Seed",
                new ChangeAnimationComponent
                {
                    ChangeAnimationTemplate = new T2DSceneObject { Name = "Stem" },
                    ChangeAnimationOffset = new Vector2(1, 2),
                    ChangeAnimationTemplate2 = new T2DSceneObject { Name = "Leaf" },
                    ChangeAnimationOffset2 = new Vector2(3, 4),
                    RemoveWhenFinished = true,
                    DisableCollision = true,
                });

            Frames(20);
            Assert.True(seed.IsRegistered);
            Assert.Null(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Stem"));

            Frames(15);
            // Each template appears at the owner's position plus its offset: (10,10)+(1,2)=(11,12)
            // and (10,10)+(3,4)=(13,14).
            Assert.Equal(new Vector2(11, 12), TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Stem").Position);
            Assert.Equal(new Vector2(13, 14), TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Leaf").Position);
            // RemoveWhenFinished unregisters the seed. Its collisions still read as enabled here,
            // whereas the timed change below turns them off on a seed that stays.
            Assert.False(seed.IsRegistered);
            Assert.True(seed.CollisionsEnabled);
        }

        [Fact]
        public void TimedAnimationChangeWaitsForTheGameTimer()
        {
            Start();
            // A cycling animation does not end by itself, so only the game timer triggers this
            // change: with ChangeTimeLength 1, 55 frames fall short and 65 are past it.
            T2DAnimatedSprite seed = Register(new T2DAnimatedSprite { AnimationData = { AnimationCycle = true } }, "Seed",
                new ChangeAnimationComponent { TimedChangeAnim = true, ChangeTimeLength = 1, ChangeAnimationTemplate = new T2DSceneObject { Name = "Stem" }, DisableCollision = true });

            Frames(55);
            Assert.Null(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Stem"));
            Assert.True(seed.CollisionsEnabled);

            Frames(10);
            Assert.NotNull(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Stem"));
            // Without RemoveWhenFinished the seed stays registered, and DisableCollision switches
            // its collisions off.
            Assert.True(seed.IsRegistered);
            Assert.False(seed.CollisionsEnabled);
        }

        [Fact]
        public void CollisionHandlersCountRescuesTurnAroundAndPlayTriggers()
        {
            Start();
            T2DSceneObject walker = Register(new T2DSceneObject(), "Walker", new T2DPhysicsComponent { Velocity = new Vector2(3, 1) });
            T2DAnimatedSprite sign = Register(new T2DAnimatedSprite { AnimationData = { AnimationDuration = 1 } }, "Sign", new AnimationComponent { PlayMyAnimation = true });

            // Handlers are invoked directly through Collide with a bare object as the other party.
            // A rescue adds one to both the level and total rescue counts.
            Collide(ColliderActionComponent.ColliderCivilianRescued, walker, new T2DSceneObject());
            // ChangeDirection negates the X velocity, (3,1) to (-3,1), and sets FlipX; the second
            // hit below negates it back to 3 and clears FlipX.
            Collide(ColliderActionComponent.ColliderChangeDirection, walker, new T2DSceneObject());
            // A sign with PlayMyAnimation starts its animation when PlayAnimationComponent is
            // called with it.
            ColliderActionComponent.PlayAnimationComponent(sign, walker);

            Assert.Equal(1, State.PlayerLevelRescues);
            Assert.Equal(1, State.PlayerTotalRescues);
            Assert.Equal(new Vector2(-3, 1), walker.Components.FindComponent<T2DPhysicsComponent>().Velocity);
            Assert.True(walker.FlipX);
            Assert.True(sign.IsAnimationPlaying);

            Collide(ColliderActionComponent.ColliderChangeDirection, walker, new T2DSceneObject());
            Assert.Equal(3, walker.Components.FindComponent<T2DPhysicsComponent>().VelocityX);
            Assert.False(walker.FlipX);
        }

        [Fact]
        public void ActionSelfTransformsUnlessAWeaponHitAndActionOtherTransformsTheOther()
        {
            Start();
            T2DSceneObject civ = Register(new T2DSceneObject(), "Civ", new TransformerComponent { ScorePoints = 10 });
            T2DSceneObject shot = Register(new T2DSceneObject(), "Shot", new WeaponComponent());

            // A shot carrying a WeaponComponent hitting the civilian through ActionSelf scores
            // nothing. Any other object triggers the civilian's transform for its 10 points.
            // ActionOther, called on the shot, transforms the civilian it hit for another 10, 20
            // in all.
            Collide(ColliderActionComponent.ColliderActionSelf, civ, shot);
            Assert.Equal(0, State.PlayerTotalScore);

            Collide(ColliderActionComponent.ColliderActionSelf, civ, new T2DSceneObject());
            Assert.Equal(10, State.PlayerTotalScore);

            Collide(ColliderActionComponent.ColliderActionOther, shot, civ);
            Assert.Equal(20, State.PlayerTotalScore);
        }

        /// <summary>
        /// Builds the level settings the table tests share. Three bonus levels are paired by index
        /// with a multiplier, an animation group and how many sprites of that group play; level 2,
        /// for example, means multiplier 2 and sprites Flash0 and Flash1. RegisterTable names
        /// sprites from 0 and path blocks from 1, Block1 and Block2, to match.
        /// </summary>
        private static LevelComponent Level()
        {
            return new LevelComponent
            {
                LevelMusic = "table1",
                BonusBallPoints = 1000,
                PathBlockGroup = "Block",
                NumOfPathBlocks = 2,
                BonusLevel = { 1, 2, 3 },
                BonusMultiplier = { 1, 2, 4 },
                BonusAnimationGroup = { "Lights", "Flash", "Fire" },
                NumberOfBonusAnimations = { 1, 2, 1 },
            };
        }

        /// <summary>
        /// The four bonus sprites are registered paused with a long duration, so any that play
        /// afterward were started by the level component. The two blocks start with collision on,
        /// so opening them shows as a change.
        /// </summary>
        private static T2DSceneObject[] RegisterTable()
        {
            foreach (string name in new[] { "Lights0", "Flash0", "Flash1", "Fire0" })
            {
                Register(new T2DAnimatedSprite { AnimationData = { AnimationDuration = 100 } }, name).PauseAnimation();
            }
            return new[]
            {
                Register(new T2DSceneObject(), "Block1", new FSGeomComponent { CollisionEnabled = true }),
                Register(new T2DSceneObject(), "Block2", new FSGeomComponent { CollisionEnabled = true }),
            };
        }

        private static bool Playing(string name)
        {
            return TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>(name).IsAnimationPlaying;
        }

        /// <summary>
        /// A closed block is visible and has both scene and geometry collision on; an open one has
        /// all three off.
        /// </summary>
        private static void AssertBlocks(T2DSceneObject[] blocks, bool closed)
        {
            foreach (T2DSceneObject block in blocks)
            {
                Assert.Equal(closed, block.Visible);
                Assert.Equal(closed, block.CollisionsEnabled);
                Assert.Equal(closed, block.Components.FindComponent<FSGeomComponent>().CollisionEnabled);
            }
        }

        [Fact]
        public void LevelStartResetsTheGameOpensThePathsAndSwitchesTheMusic()
        {
            Start();
            // A menu cue is set playing first. Registering LevelInfo should then stop it and start
            // LevelMusic table1. The same registration resets the score to 0, sets MaxBonusLevels
            // to 3 to match the three bonus entries, leaves the menu, turns off fixed time step
            // and opens the paths.
            Game.Instance.MusicCue = Game.Instance.SoundGroup.PlaySound("menu");
            var menuMusic = Game.Instance.MusicCue;
            State.PlayerTotalScore = 500;
            T2DSceneObject[] blocks = RegisterTable();

            Register(new T2DSceneObject(), "LevelInfo", Level());

            Assert.False(menuMusic.IsPlaying);
            Assert.Equal("table1", Game.Instance.MusicCue.Name);
            Assert.True(Game.Instance.MusicCue.IsPlaying);
            Assert.Equal(0, State.PlayerTotalScore);
            Assert.Equal(3, State.MaxBonusLevels);
            Assert.False(State.InMenu);
            Assert.False(Game.Instance.IsFixedTimeStep);
            AssertBlocks(blocks, false);
        }

        [Theory]
        [InlineData(false, false, 4, "Bonus Ball!")]
        [InlineData(true, false, 3, "Press X For\nBonus Balls")]
        [InlineData(false, true, 3, "")]
        public void BonusBallIsRealOnlyInTheFullVersionBeforeTheLevelEnds(bool trial, bool levelComplete, int continues, string message)
        {
            Start(trial);
            RegisterTable();
            Register(new T2DSceneObject(), "LevelInfo", Level());
            State.LevelComplete = levelComplete;
            // 1001 passes BonusBallPoints of 1000. During play, the full version adds a continue,
            // 3 to 4, with Bonus Ball!. The trial adds none and shows the purchase prompt, and
            // neither happens once the level is complete.
            State.PlayerTotalScore = 1001;

            Frames(1);
            Assert.Equal(continues, State.Continues);
            Assert.Equal(message, State.GameMessage);

            // After 302 more frames the message is cleared and the mission line reads Begin
            // Mission.
            Frames(302);
            Assert.Equal("", State.GameMessage);
            Assert.Equal("Begin Mission", State.CurrentMission);

            // Raising the score to 2000 leaves Continues where it was, in all three cases.
            State.PlayerTotalScore = 2000;
            Frames(1);
            Assert.Equal(continues, State.Continues);
        }

        [Fact]
        public void PathBlocksCloseDuringAMissionAndOpenAfter()
        {
            Start();
            T2DSceneObject[] blocks = RegisterTable();
            Register(new T2DSceneObject(), "LevelInfo", Level());

            // Blocks close one frame after a mission becomes active and reopen one frame after it
            // ends.
            State.MissionActive = true;
            Frames(1);
            AssertBlocks(blocks, true);

            State.MissionActive = false;
            Frames(1);
            AssertBlocks(blocks, false);
        }

        [Fact]
        public void BonusLevelSetsTheMultiplierAndPlaysItsAnimations()
        {
            Start();
            RegisterTable();
            Register(new T2DSceneObject(), "LevelInfo", Level());

            // Bonus level 1 uses the first entry: multiplier 1 and one Lights sprite. At level 2
            // the multiplier is 2 and both Flash sprites play, while Fire0 stays paused.
            Frames(1);
            Assert.Equal(1, State.BonusMultiplier);
            Assert.True(Playing("Lights0"));
            Assert.False(Playing("Flash0"));

            State.BonusLevel = 2;
            Frames(1);
            Assert.Equal(2, State.BonusMultiplier);
            Assert.True(Playing("Flash0"));
            Assert.True(Playing("Flash1"));
            Assert.False(Playing("Fire0"));
        }

        [Fact]
        public void FocusFadesInAtTheCameraHoldsFadesOutAndUnregisters()
        {
            Start();
            Register(new T2DSceneCamera { Position = new Vector2(100, 50) }, "Camera");
            SimpleMaterial material = new SimpleMaterial();
            // Registering the sprite makes its material translucent and color blended so it can
            // fade. It stays invisible until ShowObjectFocus starts it.
            T2DStaticSprite sign = Register(new T2DStaticSprite { Material = material }, "Sign",
                new ObjectFocusComponent { CameraName = "Camera", Position = new Vector2(5, 5), DisplayTime = 1, FadeInSpeed = 2, FadeOutSpeed = 2, UnregisterOnFadeOut = true });
            Assert.True(material.IsTranslucent && material.IsColorBlended);

            Frames(5);
            Assert.Equal(0f, sign.VisibilityLevel);

            ColliderActionComponent.ShowObjectFocus(new T2DSceneObject(), sign);
            Frames(1);
            // The sign is placed at the camera plus its offset: (100,50)+(5,5)=(105,55).
            Assert.Equal(new Vector2(105, 55), sign.Position);
            Assert.InRange(sign.VisibilityLevel, 0.01f, 0.1f);

            // With FadeInSpeed 2 the sign is fully visible after 36 frames and still full after 50
            // more (DisplayTime 1). It is part faded after another 20 frames, and 30 frames later
            // UnregisterOnFadeOut has removed it.
            Frames(35);
            Assert.Equal(1f, sign.VisibilityLevel);
            Frames(50);
            Assert.Equal(1f, sign.VisibilityLevel);

            Frames(20);
            Assert.InRange(sign.VisibilityLevel, 0.01f, 0.99f);
            Frames(30);
            Assert.False(sign.IsRegistered);
        }

        [Fact]
        public void OneShotRemovesItsSpriteWhenTheAnimationEnds()
        {
            Start();
            // OneShot removes the sprite when its 0.5 second animation ends: it is still
            // registered after 20 frames and gone after 35.
            T2DAnimatedSprite blast = Register(new T2DAnimatedSprite { AnimationData = { AnimationDuration = 0.5f } }, "Blast", new OneShotComponent());

            Frames(20);
            Assert.True(blast.IsRegistered);

            Frames(15);
            Assert.False(blast.IsRegistered);
        }

        [Fact]
        public void FadeoutFadesAndRemovesItsObject()
        {
            Start();
            LightingMaterial material = new LightingMaterial();
            // FadeOutOnCreate starts the fade at registration, and the LightingMaterial is made
            // translucent for it. The test expects visibility at 0.5 after 25 frames and the
            // sprite unregistered after 30 more.
            T2DStaticSprite ghost = Register(new T2DStaticSprite { Material = material }, "Ghost", new T2DFadeoutComponent { FadeOutOnCreate = true, FadeSeconds = 20 });
            Assert.True(material.IsTranslucent);

            Frames(25);
            Assert.Equal(0.5f, ghost.VisibilityLevel, 3);
            Assert.True(ghost.IsRegistered);

            Frames(30);
            Assert.False(ghost.IsRegistered);
        }

        [Fact]
        public void FadeInOnASimpleMaterialEndsAtFullVisibility()
        {
            Start();
            SimpleMaterial material = new SimpleMaterial();
            // This fade starts only when FadeIn is called, rising from visibility 0. It is at one
            // half after 25 frames and ends exactly at 1 on a SimpleMaterial.
            T2DStaticSprite sign = Register(new T2DStaticSprite { Material = material, VisibilityLevel = 0 }, "Sign", new T2DFadeoutComponent { FadeSeconds = 20 });
            Assert.True(material.IsTranslucent);

            sign.Components.FindComponent<T2DFadeoutComponent>().FadeIn();
            Frames(25);
            Assert.Equal(0.5f, sign.VisibilityLevel, 3);

            Frames(35);
            Assert.Equal(1f, sign.VisibilityLevel);
        }

        [Fact]
        public void TransformSpawnsTheAnimationAndRemovesItsOwner()
        {
            Start();
            T2DSceneObject civ = Register(new T2DSceneObject { Position = new Vector2(4, 4) }, "Civ",
                new TransformerComponent { TransformerAnimationTemplate = new T2DSceneObject { Name = "Zombie" }, TransformAnimationOffset = new Vector2(0, -1), ScorePoints = 50 });

            // Transform spawns the animation template at the owner's position plus offset,
            // (4,4)+(0,-1)=(4,3). It unregisters the owner and adds ScorePoints to both level and
            // total score, and with no effect no civilian is counted lost.
            civ.Components.FindComponent<TransformerComponent>().Transform();
            Frames(1);

            Assert.Equal(new Vector2(4, 3), TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Zombie").Position);
            Assert.False(civ.IsRegistered);
            Assert.Equal(50, State.PlayerTotalScore);
            Assert.Equal(50, State.PlayerLevelScore);
            Assert.Equal(0, State.PlayerTotalCivLost);
        }

        [Fact]
        public void TransformWithAnEffectCountsACivilianLost()
        {
            Start();
            T2DSceneObject civ = Register(new T2DSceneObject { Position = new Vector2(4, 4) }, "Civ",
                new TransformerComponent { TransformEffect = new T2DParticleEffect { Name = "Blood" }, EffectOffset = new Vector2(1, 1) });

            // With an effect instead of a template, the effect appears at (4,4)+(1,1)=(5,5), the
            // owner stays registered, and one civilian is counted lost at both level and total.
            civ.Components.FindComponent<TransformerComponent>().Transform();
            Frames(1);

            Assert.Equal(new Vector2(5, 5), TorqueObjectDatabase.Instance.FindObject<T2DParticleEffect>("Blood").Position);
            Assert.True(civ.IsRegistered);
            Assert.Equal(1, State.PlayerLevelCivLost);
            Assert.Equal(1, State.PlayerTotalCivLost);
        }

        [Fact]
        public void TimedTransformWaitsForTheGameTimer()
        {
            Start();
            T2DSceneObject civ = Register(new T2DSceneObject(), "Civ",
                new TransformerComponent { TimedTranform = true, TranformLength = 1, TransformerAnimationTemplate = new T2DSceneObject { Name = "Zombie" } });
            Register(new T2DSceneObject(), "Hostage",
                new TransformerComponent { TimedTranform = true, TranformLength = 1, TransformEffect = new T2DParticleEffect(), ScorePoints = 10 });

            // Both timed transformers use TranformLength 1. Nothing changes within 55 frames, and
            // by 65 the template one has transformed. The effect one's lost civilian and 10 points
            // are checked ten frames after that.
            Frames(55);
            Assert.True(civ.IsRegistered);
            Assert.Equal(0, State.PlayerLevelCivLost);

            Frames(10);
            Assert.False(civ.IsRegistered);
            Assert.NotNull(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Zombie"));
            Frames(10);
            Assert.Equal(1, State.PlayerLevelCivLost);
            Assert.Equal(10, State.PlayerLevelScore);
        }
    }
}
