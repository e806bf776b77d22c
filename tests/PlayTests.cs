/*
 * Tests flight, claw, goals and sound without a window, using World to build a level and step
 * every sprite and the physics engine at 60 frames a second. Input given to World.Run is applied
 * at the start of each frame, before sprites update. Most tests load level_1; the claw test builds
 * a tiny level from the three entity strings, and the goal test works on a bare Sprite and Goal.
 */
using System;
using System.Threading;
using FarseerGames.FarseerPhysics.Mathematics;
using HeliChain;
using Xunit;

namespace HeliChain.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// The helicopter starts at X 570, over the middle of the weight below it, whose rectangle
        /// spans X 560 to 580.
        /// </summary>
        const string Heli = "<Entity><type>Heli</type><position><X>570</X><Y>415</Y></position></Entity>";
        /// <summary>
        /// A static platform from X 450 to 700 whose top is at Y 480, under both the helicopter and
        /// the weight.
        /// </summary>
        const string Platform = "<Entity><type>Rect</type><mass>1</mass><rect><Y>480</Y><X>450</X><Width>250</Width><Height>40</Height></rect><isStatic>true</isStatic></Entity>";
        const string Weight = "<Entity><type>Weight</type><mass>10</mass><rect><Y>455</Y><X>560</X><Width>20</Width><Height>20</Height></rect></Entity>";

        [Fact]
        public void HelicopterRestsOnItsPlatformClimbsWithThrottleAndSinksWithout()
        {
            World world = new World(@"Content\level_1.lvl");
            // 480 frames are eight seconds of settling; a further second must move the resting
            // helicopter by at most 3.
            world.Run(480);
            float rest = world.Heli.body.Position.Y;
            world.Run(60);
            Assert.InRange(world.Heli.body.Position.Y, rest - 3, rest + 3);
            Assert.InRange(rest, 390, 450);

            // Y grows downward, so climbing by more than 50 means a smaller Y.
            world.Run(60, () => world.Heli.Throttle(1));
            Assert.Equal(500000, world.Heli.Thrust);
            Assert.True(world.Heli.body.Position.Y < rest - 50);

            // Two seconds of lowered throttle bring thrust down to 100000, and a positive Y
            // velocity means it is falling.
            world.Run(120, () => world.Heli.Throttle(-1));
            Assert.Equal(100000, world.Heli.Thrust);
            Assert.True(world.Heli.body.LinearVelocity.Y > 0);
        }

        [Fact]
        public void TurningTiltsAndPushesSidewaysAndLettingGoLevelsTheCraft()
        {
            World world = new World(@"Content\level_1.lvl");
            world.Run(40, () => world.Heli.Throttle(1));
            // The second argument is the frame time in milliseconds, matching World's step.
            world.Run(20, () => world.Heli.Turn(1, 1000 / 60.0));
            float tilt = world.Heli.body.Rotation;
            Assert.True(tilt > 0.1f);
            Assert.True(world.Heli.body.LinearVelocity.X > 20);

            float least = tilt;
            // With no input for two seconds, the smallest rotation seen must fall below half the
            // tilt.
            world.Run(120, () => least = Math.Min(least, world.Heli.body.Rotation));
            Assert.True(least < tilt / 2);
        }

        [Fact]
        public void TurboPassesMaximumThrustAndPlaysItsSound()
        {
            World world = new World(@"Content\level_1.lvl");
            world.Run(1, () => world.Heli.Turbo());
            Assert.True(world.Heli.Thrust > 500000);
            Assert.True(Sound.IsPlaying(Helicopter.TurboSoundIndex));
        }

        [Fact]
        public void ResetPutsTheHelicopterBackAtItsStart()
        {
            World world = new World(@"Content\level_1.lvl");
            world.Run(60, () => { world.Heli.Throttle(1); world.Heli.Turn(1, 1000 / 60.0); });
            world.Heli.Reset();
            // Comparing one array checks position, rotation and velocity in a single assertion.
            Assert.Equal(new[] { 220f, 390f, 0, 0, 0 }, new[] { world.Heli.body.Position.X, world.Heli.body.Position.Y,
                world.Heli.body.Rotation, world.Heli.body.LinearVelocity.X, world.Heli.body.LinearVelocity.Y });
        }

        [Fact]
        public void ClawClosesOnATriggerCarriesAWeightAndOpensOnTheNext()
        {
            World world = World.Of(Heli + Platform + Weight);
            // Sprites follow entity order, so index 2 is the weight after the Heli and the
            // platform.
            Sprite weight = world.Sprites[2];
            world.Heli.TriggerClaw();
            world.Run(1);
            Assert.True(Sound.IsPlaying(Helicopter.ClawCloseSoundIndex));
            world.Run(120);
            world.Run(60, () => world.Heli.Throttle(1));
            Assert.True(weight.body.Position.Y < 425);
            // While carried, the weight hangs between 40 and 100 below the helicopter.
            Assert.InRange(weight.body.Position.Y - world.Heli.body.Position.Y, 40, 100);

            world.Heli.TriggerClaw();
            world.Run(1);
            Assert.True(Sound.IsPlaying(Helicopter.ClawOpenSoundIndex));
            world.Run(60);
            // After opening, the weight drops away to more than 150 below.
            Assert.True(weight.body.Position.Y - world.Heli.body.Position.Y > 150);
        }

        [Fact]
        public void WeightsAndLooseBoxesFallOntoPlatformsAndStay()
        {
            World world = new World(@"Content\level_1.lvl");
            world.Run(120);
            // Indexes follow the entity order in level_1.
            Sprite platform = world.Sprites[2], weight = world.Sprites[3], box = world.Sprites[4];
            Assert.Equal(500, platform.body.Position.Y);
            Assert.InRange(weight.body.Position.Y, 468, 472);
            Assert.InRange(box.body.Position.Y, 463, 467);
            Assert.InRange(box.body.LinearVelocity.Y, -1, 1);
        }

        [Fact]
        public void GoalNeedsTheSpriteInsideItsRectangleForTheWholeTimeOrAboveItsHeight()
        {
            // The engine is reset first, as World does, before a Sprite is made.
            PhysicEngine.Reset();
            Sprite sprite = new Sprite();
            Goal goal = new Goal(GoalType.WithinRect | GoalType.ForAmountOfMilliSeconds);
            goal.Rect = new Rectangle(0, 0, 100, 100);
            goal.MilliSeconds = 3000;
            sprite.body.Position = new Vector2(100, 100);

            Assert.False(goal.Check(sprite, 2000));
            sprite.body.Position = new Vector2(101, 50);
            Assert.False(goal.Check(sprite, 2000));
            sprite.body.Position = new Vector2(0, 0);
            Assert.False(goal.Check(sprite, 2999));
            // Only the 2999 ms plus 1 ms spent at (0, 0) is expected to complete the 3000 ms goal.
            Assert.True(goal.Check(sprite, 1));

            Goal above = new Goal(GoalType.AboveHeight);
            above.AboveHeight = 300;
            // With AboveHeight 300, Y 0 counts as above and Y 400 does not, since Y grows
            // downward.
            Assert.True(above.Check(sprite, 16));
            sprite.body.Position = new Vector2(0, 400);
            Assert.False(above.Check(sprite, 16));
        }

        [Fact]
        public void EveryClipLoadsAndOnlyTheEngineLoops()
        {
            // Init must report success, which requires every clip to load.
            Assert.True(Sound.Init());
            World world = new World(@"Content\level_1.lvl");
            Sound.Play(Helicopter.TurboSoundIndex);
            Thread.Sleep(1000);
            // A second after both are playing, the engine clip still plays while the one-shot
            // turbo clip has ended.
            Assert.True(Sound.IsPlaying(Helicopter.EngineSoundIndex));
            Assert.False(Sound.IsPlaying(Helicopter.TurboSoundIndex));
        }
    }
}
