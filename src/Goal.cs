using System;

namespace HeliChain
{
    /// <summary>
    /// Values are not all distinct bits: ForAmountOfMilliSeconds (22) also contains the bits of 2
    /// and 4, and 100 and 50 overlap others, so flag checks can match more than the name says.
    /// </summary>
    [Flags]
    public enum GoalType
    {
        None = 0,
        WithinRect = 1,
        NotWithinRect = 100,
        NotWithinRotationSpan = 2,
        WithinRotationSpan = 50,
        BelowHeight = 4,
        AboveHeight = 8,
        ForAmountOfMilliSeconds = 22
        
    }

    public class Goal
    {
        public GoalType goalType;
        public Rectangle Rect;
        public float[] RotationSpan;
        public float BelowHeight = 0;
        public float AboveHeight = 0;
        public int MilliSeconds = 0;
        int GoalDuration = 0;

        public Goal(GoalType type)
        {
            goalType = type;
        }

        public void SetRotationSpan(float fromAngle, float toAngle)
        {
            RotationSpan = new float[] { fromAngle, toAngle };
        }

        /// <summary>
        /// Call once per frame with that frame's milliseconds; the time counts up across calls and
        /// any failed test sets it back to zero.
        /// </summary>
        public bool Check(Sprite sprite, double gameTime)
        {
            if ((goalType & GoalType.AboveHeight) == GoalType.AboveHeight)
            {
                if (sprite.body.Position.Y <= AboveHeight)
                    return Fail();
            }
            if ((goalType & GoalType.WithinRect) == GoalType.WithinRect)
            {
                // Bounds include the edges; Y grows downward, so Rect.Y is the top.
                if (Rect.Y > sprite.body.Position.Y) return Fail();
                if (Rect.Bottom < sprite.body.Position.Y) return Fail();
                if (Rect.X > sprite.body.Position.X) return Fail();
                if (Rect.Right < sprite.body.Position.X) return Fail();
            }

            if ((goalType & GoalType.ForAmountOfMilliSeconds) == GoalType.ForAmountOfMilliSeconds)
            {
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
