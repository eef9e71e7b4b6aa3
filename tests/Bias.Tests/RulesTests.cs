/*
 * Checks Bias's shared rules inside the running game from the "Game" collection fixture: the
 * degree-based MathUtil angle helpers, Object2D steering toward a point, and that drawing a tree
 * leaves its colour as it was.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace Bias.Tests
{
    [Collection("Game")]
    public class RulesTests : GameTest
    {
        public RulesTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void AnglesAreDegreesWithNinetyPointingDownTheScreen()
        {
            // Angles are in degrees with 90 along +Y, so a vector straight down the screen reads
            // 90. clampAngle wraps by 360 in both directions, as -90 to 270 and 450 to 90 show.
            Assert.Equal(90, MathUtil.getDirectionFromVector(new Vector2(0, 5)), 3);
            Assert.Equal(225, MathUtil.clampAngle(MathUtil.getDegreesBetween(new Vector2(10, 10), new Vector2(0, 0))), 3);
            Vector2 offset = MathUtil.getVector2Offset(10, 90);
            Assert.Equal(0, offset.X, 3);
            Assert.Equal(10, offset.Y, 3);
            Vector2 turned = MathUtil.getRotatedOffset(new Vector2(2, 0), 90);
            Assert.Equal(0, turned.X, 3);
            Assert.Equal(2, turned.Y, 3);
            Assert.Equal(270, MathUtil.clampAngle(-90), 3);
            Assert.Equal(90, MathUtil.clampAngle(450), 3);
        }

        [Fact]
        public void SetMoveToHeadsTowardsTheTarget()
        {
            Object2D mover = new Object2D(new Vector2(100, 100), Vector2.Zero, 0);

            // Going from (100, 100) to (100, 50) at speed 5, all of the speed goes into -Y, which
            // gives (0, -5).
            mover.setMoveTo(new Vector2(100, 50), 5);

            Assert.Equal(0, mover.speed.X, 3);
            Assert.Equal(-5, mover.speed.Y, 3);
        }

        [Fact]
        public void AWateredTreeDrawsFromItsBaseColourEachFrame()
        {
            Resource tree = new Resource(ResourceType.Wood, 50, 50, 0);
            Color baseColour = tree.colour;
            // draw needs an open sprite batch. The watered frame's tint must not carry over into
            // the unwatered frame's colour.
            global::Bias.Bias.spriteBatch.Begin();
            tree.watered = 1;
            tree.draw();
            tree.watered = 0;
            tree.draw();
            global::Bias.Bias.spriteBatch.End();

            Assert.Equal(baseColour, tree.colour);
        }
    }
}
