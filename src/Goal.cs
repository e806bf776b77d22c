/*
 * Holds a sprite goal as a set of combinable flags with their limits, and tests it once per call.
 * Check looks only at AboveHeight, WithinRect and ForAmountOfMilliSeconds. A failed position test
 * returns false and resets the timer; with the timed flag set, the frame times passed in are
 * summed until they reach MilliSeconds.
 */
using System;

namespace HeliChain
{
    [Flags]
    public enum GoalType
    {
        None = 0,
        WithinRect = 1,
        NotWithinRect = 16,
        NotWithinRotationSpan = 2,
        WithinRotationSpan = 32,
        BelowHeight = 4,
        AboveHeight = 8,
        ForAmountOfMilliSeconds = 64
        
    }

    public class Goal
    {
        public GoalType goalType;
        public Rectangle Rect;
        public float[] RotationSpan;
        public float BelowHeight = 0;
        public float AboveHeight = 0;
        public int MilliSeconds = 0;
        /// <summary>
        /// Milliseconds the checked conditions have held without a break.
        /// </summary>
        int GoalDuration = 0;

        public Goal(GoalType type)
        {
            goalType = type;
        }

        public void SetRotationSpan(float fromAngle, float toAngle)
        {
            RotationSpan = new float[] { fromAngle, toAngle };
        }

        public bool Check(Sprite sprite, double gameTime)
        {
            if ((goalType & GoalType.AboveHeight) == GoalType.AboveHeight)
            {
                // Y grows downward, so above the height is a smaller Y.
                if (sprite.body.Position.Y >= AboveHeight)
                    return Fail();
            }
            if ((goalType & GoalType.WithinRect) == GoalType.WithinRect)
            {
                // Points on the edges count as inside.
                if (Rect.Y > sprite.body.Position.Y) return Fail();
                if (Rect.Bottom < sprite.body.Position.Y) return Fail();
                if (Rect.X > sprite.body.Position.X) return Fail();
                if (Rect.Right < sprite.body.Position.X) return Fail();
            }

            if ((goalType & GoalType.ForAmountOfMilliSeconds) == GoalType.ForAmountOfMilliSeconds)
            {
                // Example: with MilliSeconds at 3000 and 20 ms frames, the 150th passing check in
                // a row returns true.
                GoalDuration += (int)Math.Round(gameTime, 0);
                if (GoalDuration >= MilliSeconds)
                {
                    return true;
                }
                return false;
            }
            return true;
            
        }

        bool Fail()
        {
            GoalDuration = 0;
            return false;
        }
    }
}
