/*
 * Exercises the game's components through the stubbed engine: each test calls Start, registers
 * scene objects carrying the components under test, then drives them by calling collision
 * handlers, posting events or running frames, and checks the shared State, the cues played and the
 * objects' positions. The helpers build a player with the game object, a mission list, or a ball
 * that can be warped. Delays in seconds are checked by counting frames, which the stub's loop runs
 * at 1/60 s each. Random behaviour is checked by repeating 60 times and asking that every possible
 * outcome appears.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Assert = Xunit.Assert;
using static StarterGame2D.Tests.TestGame;

namespace StarterGame2D.Tests
{
    public class ComponentTests
    {
        /// <summary>
        /// Registers the player sprite with its movement speeds, then an object named "Game" with a
        /// GameComponent. The scope speeds that ScopeSpeedComesFromThePlayersMovement checks are
        /// read after both objects are registered.
        /// </summary>
        private static void RegisterPlayerAndGame(float moveSpeedX, float moveSpeedY)
        {
            Register(new T2DAnimatedSprite(), "Player", new MovementComponent { MoveSpeedX = moveSpeedX, MoveSpeedY = moveSpeedY });
            Register(new T2DSceneObject(), "Game", new GameComponent());
        }

        /// <summary>
        /// The two lists run in parallel, and mission n uses index n − 1, so mission 2 is "Spinner"
        /// and needs 2 hits. The object is registered as "LevelInfo", and the mission tests rely on
        /// finding it under that name.
        /// </summary>
        private static MissionComponent RegisterMissions()
        {
            MissionComponent missions = new MissionComponent
            {
                MissionNames = { "Ramp Run", "Spinner", "Targets" },
                MissionHits = { 3, 2, 1 },
            };
            Register(new T2DSceneObject(), "LevelInfo", missions);
            return missions;
        }

        /// <summary>
        /// The start component is never registered; StartMission is called on it directly, so only
        /// its three settings decide which mission begins.
        /// </summary>
        private static void StartMission(int number, bool random = false, bool next = false)
        {
            new MissionStartComponent { MissionNumber = number, RandomMission = random, NextMission = next }.StartMission();
        }

        /// <summary>
        /// In the second row the vertical speed is 0, and both scope speeds are expected to be 50
        /// rather than the player's 30. In the first row they copy 30 and 40 unchanged.
        /// </summary>
        [Theory]
        [InlineData(30f, 40f, 30f, 40f)]
        [InlineData(30f, 0f, 50f, 50f)]
        public void ScopeSpeedComesFromThePlayersMovement(float moveX, float moveY, float scopeX, float scopeY)
        {
            Start();
            RegisterPlayerAndGame(moveX, moveY);

            Assert.Equal(scopeX, State.ScopeSpeedX);
            Assert.Equal(scopeY, State.ScopeSpeedY);
        }

        [Fact]
        public void DifficultyStepsUpOnceATickAndSpeedsTheEngine()
        {
            Start();
            RegisterPlayerAndGame(30, 40);
            State.PlayerStage = 9;

            // Stage 9 is expected to raise difficulty to 2 after one frame and multiply the time
            // scale by 1.05 and 1.1.
            Frames(1);
            Assert.Equal(2, State.LevelDifficulty);
            Assert.Equal(1.05f * 1.1f, State.GameTimeScale, 4);

            // Three more frames add only one more step: difficulty 3 and a scale of 1.05 × 1.1 ×
            // 1.2 ≈ 1.386. The engine's own TimeScale must match the state's value.
            Frames(3);
            Assert.Equal(3, State.LevelDifficulty);
            Assert.Equal(1.05f * 1.1f * 1.2f, State.GameTimeScale, 4);
            Assert.Equal(State.GameTimeScale, Game.Instance.Engine.TimeScale);
        }

        [Theory]
        [InlineData("window")]
        [InlineData("guide")]
        [InlineData("pad")]
        public void PausesWhileTheGameCannotBePlayedAndResumesAfter(string cause)
        {
            Game game = Start();
            Input("gamepad2 Start");
            RegisterPlayerAndGame(30, 40);
            // Each cause maps a flag to a way the game becomes unplayable. "window" clears
            // IsActive, "guide" opens the guide, and "pad" unplugs pad three.
            Action<bool> away = cause == "window" ? (Action<bool>)(on => game.IsActive = !on)
                : cause == "guide" ? on => Guide.IsVisible = on
                : on => GamePad.SetConnected(PlayerIndex.Three, !on);

            // Unplugging pad one is expected not to pause, so the later pause in the "pad" case
            // comes from pad three alone.
            GamePad.SetConnected(PlayerIndex.One, false);
            Frames(1);
            Assert.False(State.Paused);

            away(true);
            Frames(1);
            Assert.True(State.Paused);

            away(false);
            Frames(1);
            Assert.False(State.Paused);

            // A pause set directly must survive a frame when nothing is keeping the game away, so
            // resuming clears only the pause that the cause brought on.
            State.Paused = true;
            Frames(1);
            Assert.True(State.Paused);
        }

        [Fact]
        public void AnimationPlaysWithSoundScoreAndTheOtherObject()
        {
            Start();
            // In this stub, registration starts a sprite's animation, so the door is paused by
            // hand. That way, its playing state can only come from the bumper's component.
            T2DAnimatedSprite door = Register(new T2DAnimatedSprite { AnimationData = { AnimationDuration = 1 } }, "Door");
            door.PauseAnimation();
            T2DAnimatedSprite bumper = Register(new T2DAnimatedSprite { AnimationData = { AnimationDuration = 1 } }, "Bumper",
                new AnimationComponent { PlayMyAnimation = true, MyAnimSoundEffect = "bumper", ScorePoints = 100, PlayOtherObjAnim = door, OtherAnimSoundEffect = "door" });
            // The bumper has just been registered yet is expected to be idle. Its animation must
            // begin only with the collision below.
            Assert.False(bumper.IsAnimationPlaying);

            // A single collision is expected to play both animations and the bumper's sound before
            // the door's. It must also add the 100 points to both the total score and the level
            // score.
            Collide(ColliderActionComponent.PlayMyAnimation, bumper, new T2DSceneObject());

            Assert.True(bumper.IsAnimationPlaying);
            Assert.True(door.IsAnimationPlaying);
            Assert.Equal(new[] { "bumper", "door" }, Played);
            Assert.Equal(100, State.PlayerTotalScore);
            Assert.Equal(100, State.PlayerLevelScore);
        }

        [Fact]
        public void OtherObjectsAnimationWaitsForItsDelay()
        {
            Start();
            T2DAnimatedSprite door = Register(new T2DAnimatedSprite { AnimationData = { AnimationDuration = 5 } }, "Door");
            door.PauseAnimation();
            // The bumper has no PlayMyAnimation, so only the door's sound is expected.
            T2DAnimatedSprite bumper = Register(new T2DAnimatedSprite(), "Bumper",
                new AnimationComponent { PlayOtherObjAnim = door, OtherDelaySeconds = 0.5f, OtherAnimSoundEffect = "door" });

            Collide(ColliderActionComponent.PlayMyAnimation, bumper, new T2DSceneObject());
            // 25 frames are about 0.42 s, short of the 0.5 s delay, so the door must still be
            // paused.
            Frames(25);
            Assert.False(door.IsAnimationPlaying);

            // After 35 frames, about 0.58 s, the delay has passed and the door plays.
            Frames(10);
            Assert.True(door.IsAnimationPlaying);
            Assert.Equal(new[] { "door" }, Played);
        }

        [Fact]
        public void AnimationBeginsAMissionAndCountsAHit()
        {
            Start();
            RegisterMissions();
            T2DAnimatedSprite ramp = Register(new T2DAnimatedSprite(), "Ramp",
                new AnimationComponent { PlayMyAnimation = true, BeginMission = true, MissionObject = true },
                new MissionStartComponent { MissionNumber = 1 },
                new MissionObjectComponent { MissionNumber = 1 });

            // The handler is called directly instead of through Collide. Mission 1 starts with 3
            // hits, and the same call must also count one, leaving 2.
            ColliderActionComponent.PlayAnimationComponent(ramp, new T2DSceneObject());

            Assert.True(State.MissionActive);
            Assert.Equal("Ramp Run", State.CurrentMission);
            Assert.Equal(2, State.MissionHits);
        }

        [Fact]
        public void MissionStartsByNumber()
        {
            Start();
            RegisterMissions();
            StartMission(2);

            Assert.Equal(2, State.MissionNumber);
            Assert.Equal("Spinner", State.CurrentMission);
            Assert.Equal(2, State.MissionHits);
            Assert.True(State.MissionActive);
        }

        [Fact]
        public void NextMissionFollowsTheLastAndWrapsToTheFirst()
        {
            Start();
            RegisterMissions();
            StartMission(2);
            // "Next" goes from mission 2 to 3, and from the last mission, 3, it wraps to 1. The
            // number 0 passed here does not decide the mission.
            StartMission(0, next: true);
            Assert.Equal("Targets", State.CurrentMission);

            StartMission(0, next: true);
            Assert.Equal(1, State.MissionNumber);
            Assert.Equal("Ramp Run", State.CurrentMission);
        }

        [Fact]
        public void RandomMissionIsOneOfTheLevelsMissions()
        {
            Start();
            MissionComponent missions = RegisterMissions();
            HashSet<int> seen = new HashSet<int>();
            // With three missions, the chance that 60 random draws miss one is about 3 × (2/3)^60,
            // far below one in a billion.
            for (int i = 0; i < 60; i++)
            {
                StartMission(0, random: true, next: true);
                seen.Add(State.MissionNumber);
                Assert.Equal(missions.MissionNames[State.MissionNumber - 1], State.CurrentMission);
            }
            Assert.Equal(new HashSet<int> { 1, 2, 3 }, seen);
        }

        [Fact]
        public void MissionTargetsCountTheirOwnMissionAndEndIt()
        {
            Start();
            RegisterMissions();
            // This limit caps the bonus level that completing a mission raises.
            State.MaxBonusLevels = 2;
            MissionObjectComponent otherTarget = new MissionObjectComponent { MissionNumber = 1, NotAnimationObject = true };
            Register(new T2DSceneObject(), "Other", otherTarget);
            AnimationComponent animation = new AnimationComponent { PlayMyAnimation = true };
            MissionObjectComponent target = new MissionObjectComponent { MissionNumber = 2, OneShot = true };
            T2DAnimatedSprite sprite = Register(new T2DAnimatedSprite { AnimationData = { AnimationCycle = true } }, "Target", animation, target);
            StartMission(2);

            // This target belongs to mission 1, so it must not count while mission 2 is active.
            otherTarget.ReduceMissionHits();
            Assert.Equal(2, State.MissionHits);

            // The sprite's animation cycles, so it would play forever. The false checks below
            // therefore show the one-shot hit stopping it and clearing PlayMyAnimation, not the
            // duration running out.
            sprite.PlayAnimation();
            target.ReduceMissionHits();
            Assert.Equal(1, State.MissionHits);
            Assert.False(animation.PlayMyAnimation);
            Assert.False(sprite.IsAnimationPlaying);
            Assert.True(State.MissionActive);

            // The second hit brings mission 2 from 2 hits to 0. The mission ends, showing "Mission
            // Complete" and bonus level 2.
            target.ReduceMissionHits();
            Assert.False(State.MissionActive);
            Assert.Equal("Mission Complete", State.CurrentMission);
            Assert.Equal(2, State.BonusLevel);

            // Completing the mission again leaves the bonus level at 2, the MaxBonusLevels set
            // above.
            StartMission(2);
            target.ReduceMissionHits();
            target.ReduceMissionHits();
            Assert.Equal("Mission Complete", State.CurrentMission);
            Assert.Equal(2, State.BonusLevel);
        }

        /// <summary>
        /// The ball carries the component that lets it be warped and a physics component whose
        /// velocity a warp sets. It starts at the default position (0, 0).
        /// </summary>
        private static T2DSceneObject Ball()
        {
            return Register(new T2DSceneObject(), "Ball", new WarpObjectComponent(), new T2DPhysicsComponent());
        }

        [Fact]
        public void WarpMovesTheBallWithVelocityScoreSoundAndALife()
        {
            Start();
            T2DSceneObject exit = Register(new T2DSceneObject { Position = new Vector2(40, -20) }, "Exit");
            T2DSceneObject hole = Register(new T2DSceneObject(), "Hole",
                new WarpComponent { WarpToObject = exit, X_Velocity = 5, Y_Velocity = -7, ScorePoints = 250, ReduceLives = true, SoundEffect = "warp" });
            T2DSceneObject ball = Ball();

            // One warp is expected to move the ball onto the exit, set its velocity to the
            // configured (5, −7) and add 250 to both scores. It must also leave 2 continues and
            // play "warp".
            Collide(ColliderActionComponent.WarpObjects, hole, ball);

            Assert.Equal(exit.Position, ball.Position);
            Assert.Equal(new Vector2(5, -7), ball.Components.FindComponent<T2DPhysicsComponent>().Velocity);
            Assert.Equal(250, State.PlayerTotalScore);
            Assert.Equal(250, State.PlayerLevelScore);
            Assert.Equal(2, State.Continues);
            Assert.Equal(new[] { "warp" }, Played);
        }

        [Fact]
        public void RandomWarpLandsOnAMemberOfItsGroup()
        {
            Start();
            HashSet<float> landed = new HashSet<float>();
            for (int i = 1; i <= 3; i++)
            {
                // Exits are named "Exit1" to "Exit3", the group name followed by a number. Their X
                // positions of 10, 20 and 30 tell them apart.
                Register(new T2DSceneObject { Position = new Vector2(i * 10, 0) }, "Exit" + i);
            }
            T2DSceneObject hole = Register(new T2DSceneObject(), "Hole", new WarpComponent { RandomWarp = true, WarpGroupName = "Exit", NumOfWarps = 3 });
            T2DSceneObject ball = Ball();
            for (int i = 0; i < 60; i++)
            {
                Collide(ColliderActionComponent.WarpObjects, hole, ball);
                landed.Add(ball.Position.X);
            }
            Assert.Equal(new HashSet<float> { 10, 20, 30 }, landed);
        }

        [Fact]
        public void DelayedWarpMovesOnlyAfterItsDelay()
        {
            Start();
            T2DSceneObject exit = Register(new T2DSceneObject { Position = new Vector2(40, -20) }, "Exit");
            T2DSceneObject hole = Register(new T2DSceneObject(), "Hole", new WarpComponent { WarpToObject = exit, DelaySeconds = 1 });
            T2DSceneObject ball = Ball();

            Collide(ColliderActionComponent.WarpObjects, hole, ball);
            // 55 frames are about 0.92 s, under the 1 s delay, so the ball must still be at (0,
            // 0). After 65 frames, about 1.08 s, it is on the exit.
            Frames(55);
            Assert.Equal(default(Vector2), ball.Position);

            Frames(10);
            Assert.Equal(exit.Position, ball.Position);
        }

        [Fact]
        public void WarpCountsAMissionHitAndAPlainObjectDoesNotWarp()
        {
            Start();
            RegisterMissions();
            StartMission(1);
            T2DSceneObject exit = Register(new T2DSceneObject { Position = new Vector2(40, -20) }, "Exit");
            T2DSceneObject hole = Register(new T2DSceneObject(), "Hole",
                new WarpComponent { WarpToObject = exit, MissionObject = true }, new MissionObjectComponent { MissionNumber = 1, NotAnimationObject = true });
            T2DSceneObject ball = Ball();

            // "Wall" has no WarpComponent, so colliding with it must leave the ball where it was.
            Collide(ColliderActionComponent.WarpObjects, Register(new T2DSceneObject(), "Wall"), ball);
            Assert.Equal(default(Vector2), ball.Position);

            // The hole is a mission object of the active mission 1, so its warp must cut the
            // mission's 3 hits to 2.
            Collide(ColliderActionComponent.WarpObjects, hole, ball);
            Assert.Equal(2, State.MissionHits);
        }

        [Fact]
        public void WeaponFiresAConfiguredProjectileOnItsEvent()
        {
            Start();
            TorqueObjectType enemies = new TorqueObjectType();
            // The template itself is never registered; firing must register a copy under its name,
            // which is found below.
            T2DSceneObject bullet = new T2DSceneObject { Name = "Bullet" };
            bullet.Components.AddComponent(new T2DPhysicsComponent());
            T2DSceneObject gun = Register(new T2DSceneObject { Position = new Vector2(10, 20), Rotation = 90 }, "Gun",
                new WeaponComponent { FireWeaponEventName = "FireWeapon", ProjectileTemplate = bullet, EnemyType = enemies, Flip = true, ShotSpeed = 160, Direction = new Vector2(0, -1) });

            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("FireWeapon"), null);

            T2DSceneObject shot = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Bullet");
            Assert.NotSame(bullet, shot);
            Assert.Equal(new Vector2(10, 20), shot.Position);
            Assert.Same(enemies, shot.Collision.CollidesWith);
            Assert.Equal(90, shot.Rotation);
            Assert.True(shot.FlipX);
            // The copy takes the gun's position and rotation, and it collides with the enemy type.
            // Its velocity is Direction (0, −1) times ShotSpeed 160, giving (0, −160), not turned
            // by the gun's 90° rotation.
            Assert.Equal(new Vector2(0, -160), shot.Components.FindComponent<T2DPhysicsComponent>().Velocity);
            Assert.Equal(new[] { "30_ot_6_deer_hunter_01" }, Played);

            // Once the gun is unregistered, the same event must fire nothing: no new bullet and no
            // second cue.
            TorqueObjectDatabase.Instance.Unregister(gun);
            TorqueObjectDatabase.Instance.Unregister(shot);
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("FireWeapon"), null);
            Assert.Null(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Bullet"));
            Assert.Single(Played);
        }

        [Fact]
        public void WeaponEventCanNameTheProjectile()
        {
            Start();
            T2DSceneObject rocket = Register(new T2DSceneObject(), "Rocket");
            WeaponComponent weapon = new WeaponComponent { FireWeaponEventName = "FireRocket", ProjectileTemplate = new T2DSceneObject() };
            Register(new T2DSceneObject(), "Gun", weapon);

            // The event's data names a registered object, which replaces the weapon's template.
            // One shot's cue is still played.
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("FireRocket"), "Rocket");

            Assert.Same(rocket, weapon.ProjectileTemplate);
            Assert.Single(Played);
        }

        [Fact]
        public void DamageDestroysOnlyWhenHealthRunsOut()
        {
            Start();
            // Built but never registered. The expected results fit 5 damage per hit: the crate's 8
            // health leaves 3 after the first hit and runs out on the second.
            new WeaponComponent { HitPoints = 5 };
            T2DSceneObject crate = Register(new T2DSceneObject(), "Crate", new DestructibleComponent { Health = 8 });
            T2DSceneObject wall = Register(new T2DSceneObject(), "Wall");

            Collide(WeaponComponent.WeaponDamage, new T2DSceneObject(), crate);
            // "Wall" has no DestructibleComponent, so damage must not remove it.
            Collide(WeaponComponent.WeaponDamage, new T2DSceneObject(), wall);
            Frames(1);
            Assert.True(crate.IsRegistered);
            Assert.True(wall.IsRegistered);

            // Each check follows a frame, so a removal that waits for the next tick still counts.
            Collide(WeaponComponent.WeaponDamage, new T2DSceneObject(), crate);
            Frames(1);
            Assert.False(crate.IsRegistered);
        }
    }
}
