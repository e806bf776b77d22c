/*
 * Simulates and draws the player craft: a polygon hull pushed by a thrust force along its rotated
 * axis, with a two-legged claw hung below it by revolute and angle joints. The input methods
 * mostly set per-frame values and flags. Update turns them into forces, joint targets and engine
 * pitch, then clears the flags, so input has to be given again before every Update. Load must run
 * once after construction, because Update and Draw use the leg bodies, geoms and joints that
 * MakeClaw creates. Reset returns the hull and legs to the start position.
 */
using System;
using FarseerGames.FarseerPhysics;// Physic Simulator
using FarseerGames.FarseerPhysics.Mathematics; // Vectors
using FarseerGames.FarseerPhysics.Factories; // Body & Geom Factory
using FarseerGames.FarseerPhysics.Collisions; // Geoms
using FarseerGames.FarseerPhysics.Dynamics;
using Tao.OpenGl;
using Tao.Glfw;

namespace HeliChain
{
    public class Helicopter : Sprite
    {
        /// <summary>
        /// The constructor plays EngineSoundIndex, so these indices must be assigned before any
        /// Helicopter is built.
        /// </summary>
        public static int EngineSoundIndex;
        public static int ClawOpenSoundIndex;
        public static int ClawCloseSoundIndex;
        public static int TurboSoundIndex;
        /// <summary>
        /// Torque requested for the current frame. Zero makes Update apply a self-righting torque
        /// instead.
        /// </summary>
        float turn = 0.0f;
        /// <summary>
        /// Each Update clamps thrust to [MinThrust, MaxThrust] before turbo can raise it to
        /// turboThrust for that one frame.
        /// </summary>
        float MaxThrust = 500000;
        float MinThrust = 100000;
        /// <summary>
        /// With no throttle input, thrust moves halfway toward this value on each Update: for
        /// example from 500000 to 390000, then to 335000.
        /// </summary>
        float HoverThrust = 280000;
        float thrust = 250000;
        float turboThrust = 800000;
        /// <summary>
        /// Per-frame input flags. The input methods set them, and the end of Update clears them.
        /// </summary>
        bool throttleIsOn = false;
        bool toggleClaw = false;
        bool turbo = false;
        float mountRadius = 10;
        Vector2 startPosition;
        Geom leftUpperLegGeom;
        Geom leftLowerLegGeom;
        Geom rightUpperLegGeom;
        Geom rightLowerLegGeom;
        Body leftUpperLegBody;
        Body leftLowerLegBody;
        Body rightUpperLegBody;
        Body rightLowerLegBody;
        RevoluteJoint leftShoulderRevoluteJoint;
        AngleJoint leftShoulderAngleJoint;
        RevoluteJoint rightShoulderRevoluteJoint;
        AngleJoint rightShoulderAngleJoint;
        RevoluteJoint leftKneeRevoluteJoint;
        AngleJoint leftKneeAngleJoint;
        RevoluteJoint rightKneeRevoluteJoint;
        AngleJoint rightKneeAngleJoint;
        /// <summary>
        /// The hull and all four leg geoms share group 1, so Farseer does not collide them with
        /// each other.
        /// </summary>
        int collisionGroup = 1;
        Vector2 upperLegSize = new Vector2(50, 13);
        Vector2 lowerLegSize = new Vector2(30, 13);
        /// <summary>
        /// kneeFlexed and shoulderFlexed flip together, switching the targets between open (0.4
        /// knee, 0.2 shoulder) and closed (1.4, 1.2).
        /// </summary>
        bool kneeFlexed = false;
        float kneeTargetAngle = 0.4f;
        bool shoulderFlexed = false;
        float shoulderTargetAngle = 0.2f;

        public float Thrust
        {
            get { return thrust; }
        }
        public float Altitude
        {
            get
            {
                // Height above the water line, divided by 30. It is positive while body Y is below
                // WaterLevel: WaterLevel 600 and Y 300 give 10.
                return (Game1.WaterLevel - body.Position.Y) / 30f;
            }
        }

        public Helicopter(Vector2 position, Game1 game)
        {
           // The collision polygon comes from the vertices stored in this file.
           PolygonShape heliShape = AiFileLoader.Load(@"Content\heli_body.ai");
            Vertices hv = new Vertices(heliShape.vertices);

            // Mass 950 and moment of inertia 1950.
            body = BodyFactory.Instance.CreateBody(PhysicEngine.Physics, 950, 1950);
            geometry = GeomFactory.Instance.CreatePolygonGeom(PhysicEngine.Physics, body, hv, 10);
            body.Position = position;
            geometry.CollisionGroup = collisionGroup;
            geometry.CollisionCategories = FarseerGames.FarseerPhysics.Enums.CollisionCategories.Cat1;
            geometry.FrictionCoefficient = 0.0f;
            startPosition = position;
            // Update only changes the engine sound's pitch from here on.
            Sound.Play(EngineSoundIndex);
            Sound.SetGain(EngineSoundIndex, 0.3f);
        }

        private void body_Collision(object sender, EventArgs e)
        {
            if (Math.Abs(body.Rotation) > 1)
            {
                // Death
            }            
        }

        public override void Update(double gameTime, Game1 game1)
        {
            if(turn!=0)
            {
                // An explicit turn applies the requested torque. Otherwise the torque is cleared
                // and replaced by one opposite to the current rotation, which swings the craft
                // back toward upright.
                body.ApplyTorque(turn);
            }
            else
            {
                body.ClearTorque();
                body.ApplyTorque(-body.Rotation * 100000);
            }
            // Clamping before the pitch step keeps the pitch between 0.5 at MinThrust and about
            // 1.36 at MaxThrust.
            thrust = Math.Max(MinThrust, Math.Min(MaxThrust, thrust));
            float soundPitch = (thrust - MinThrust) / (turboThrust - MinThrust);
            Sound.SetPitch(EngineSoundIndex, soundPitch*1.5f+0.5f);
            // Turbo is applied after the clamp and pitch, so it only raises this frame's force.
            // The hover pull then starts from 800000 and gives 540000, which the next clamp cuts
            // to MaxThrust.
            if (turbo)
                thrust = turboThrust;
            Vector2 newThrust = Vector2.Zero;
            double bodyRotationInRadians = body.Rotation;
            // This vector is multiplied by -thrustXYreduction below, so at rotation 0 the force is
            // (0, -thrust), against the positive-Y gravity set in PhysicEngine.
            newThrust.X = -(float)Math.Sin(bodyRotationInRadians);
            newThrust.Y = (float)Math.Cos(bodyRotationInRadians);
            // Above altitude 100, thrust drops in inverse proportion to altitude: at 200 the
            // divisor is 2, so 280000 becomes 140000. Below 100 the divisor stays 1.
            float thrustXYreduction = 1.0f / Math.Max(1, Altitude*0.01f) * thrust;
            newThrust.X = newThrust.X * -thrustXYreduction;
            newThrust.Y = newThrust.Y * -thrustXYreduction;
            // The force acts at local point (0, -100), not at the body centre, so any sideways
            // component also turns the craft.
            body.ApplyForceAtLocalPoint(newThrust, new Vector2(0, -100));
            // Only when Throttle was not called during this frame.
            if (!throttleIsOn)
            {
                float diffHoverToActualThrust = HoverThrust - thrust;
                thrust += diffHoverToActualThrust * 0.5f;
            }
            if (toggleClaw)
            {
                kneeFlexed = !kneeFlexed;
                shoulderFlexed = !shoulderFlexed;
                if (kneeFlexed)
                {
                    kneeTargetAngle = 1.4f;
                    Sound.Play(ClawCloseSoundIndex);
                }
                else
                {
                    kneeTargetAngle = 0.4f;
                    Sound.Play(ClawOpenSoundIndex);
                }
                // The shoulder target follows kneeFlexed, which always matches shoulderFlexed
                // after the flip.
                if (kneeFlexed)
                {
                    shoulderTargetAngle = 1.2f;
                }
                else
                {
                    shoulderTargetAngle = 0.2f;
                }
            }
            // The targets are written every frame with opposite signs, so the left and right legs
            // mirror each other.
            leftKneeAngleJoint.TargetAngle = -kneeTargetAngle;
            rightKneeAngleJoint.TargetAngle = kneeTargetAngle;
            leftShoulderAngleJoint.TargetAngle = -shoulderTargetAngle;
            rightShoulderAngleJoint.TargetAngle = shoulderTargetAngle;
            base.Update(gameTime, game1);
            // Clearing the flags here means a held key must call its input method again each frame
            // to keep its effect.
            throttleIsOn = false;
            turn = 0;
            toggleClaw = false;
            turbo = false;
        }

        private void ApplyMouseControl(Game1 game1)
        {
            int xx, yy;
            Glfw.glfwGetMousePos(out xx, out yy);
            xx -= (int)game1.CameraCenter.X;
            yy -= (int)game1.CameraCenter.Y;
            float HeliDirection = (float)Math.Atan2(yy, xx);
            HeliDirection += (float)(Math.PI / 2f);
            float currentHeliDirection = body.Rotation;
            // Wraps the body rotation into [-pi, pi], and then the difference, so the craft does
            // not spin the long way round.
            while (currentHeliDirection > Math.PI)
            {
                currentHeliDirection -= (float)(Math.PI * 2.0f);
            }
            while (currentHeliDirection < -Math.PI)
            {
                currentHeliDirection += (float)(Math.PI * 2f);
            }
            float difference = HeliDirection - currentHeliDirection;
            if (difference > Math.PI)
            {
                difference -= (float)(Math.PI * 2f);
            }
            else if (difference < -Math.PI)
            {
                difference += (float)(Math.PI * 2f);
            }
            turn = difference * 100000;
            thrust = ((xx * xx) + (yy * yy)) / 4000f * MinThrust;
            if (yy > 0)
                thrust *= -1;
            if (Glfw.glfwGetMouseButton(Glfw.GLFW_MOUSE_BUTTON_LEFT) > 0)
            {
                TriggerClaw();
            }
        }

        public void TriggerClaw()
        {
            toggleClaw = true;
        }

        /// <summary>
        /// Changes thrust by 8000 per unit of UpOrDown and caps it at MaxThrust here. The lower
        /// bound comes from the clamp in Update. Setting throttleIsOn suspends the hover pull for
        /// this frame.
        /// </summary>
        public void Throttle(int UpOrDown)
        {
            thrust += 8000 * UpOrDown;
            if (thrust > MaxThrust) thrust = MaxThrust;
            throttleIsOn = true;
        }

        /// <summary>
        /// Sets this frame's torque, and also pushes the body sideways immediately with 250000 per
        /// unit of Direction.
        /// </summary>
        public void Turn(float Direction, double gameTime)
        {
            turn = Direction * 100000;
            body.ApplyForce(new Vector2(Direction * 250000, 0));
        }

        /// <summary>
        /// The hull quad is built in body-local coordinates, 280 by 100 around the origin, and
        /// moved to world space by the body transform. glTranslatef adds the camera offset and is
        /// undone before the legs are drawn, because DrawPolygon adds the camera itself.
        /// </summary>
        public override void Draw(Vector2 camera)
        {
            Gl.glColor3f(1, 1, 1);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, Game1.texture[1]);
            Vector2 quad1 = new Vector2(-180, -50);
            Vector2 quad2 = new Vector2(100, -50);
            Vector2 quad3 = new Vector2(-180, 50);
            Vector2 quad4 = new Vector2(100, 50);
            quad1 = body.GetWorldPosition(quad1);
            quad2 = body.GetWorldPosition(quad2);
            quad3 = body.GetWorldPosition(quad3);
            quad4 = body.GetWorldPosition(quad4);
            Gl.glTranslatef(camera.X, camera.Y, 0f);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glTexCoord2f(0, 0); Gl.glVertex2f(quad1.X, quad1.Y);
            Gl.glTexCoord2f(1, 0); Gl.glVertex2f(quad2.X, quad2.Y);
            // Only the part of the texture from v = 0 to 0.7 is mapped onto the hull.
            Gl.glTexCoord2f(1, 0.7f); Gl.glVertex2f(quad4.X, quad4.Y);
            Gl.glTexCoord2f(0, 0.7f); Gl.glVertex2f(quad3.X, quad3.Y);
            Gl.glEnd();
            Gl.glDisable(Gl.GL_TEXTURE_2D);
            Gl.glDisable(Gl.GL_BLEND);
            Gl.glTranslatef(-camera.X, -camera.Y, 0);
            // The upper legs are drawn in the white set for the hull. The lower legs use red, and
            // the centre cross uses black.
            DrawPolygon(leftUpperLegGeom, camera);
            DrawPolygon(rightUpperLegGeom, camera);
            Gl.glColor3f(1f, 0f, 0f);
            DrawPolygon(leftLowerLegGeom, camera);
            DrawPolygon(rightLowerLegGeom, camera);
            Gl.glColor3f(0, 0, 0);
            DrawCenter(body, camera);
        }

        /// <summary>
        /// Hangs the claw 20 units below the hull position. This must run before Update or Draw,
        /// which use the legs and joints.
        /// </summary>
        public void Load(PhysicsSimulator physicsSimulator)
        {
            Vector2 clawPosition = body.Position + new Vector2(0, 20);
            clawPosition = MakeClaw(physicsSimulator, clawPosition);
        }

        /// <summary>
        /// Lays out each leg horizontally, starting mountRadius from the claw point. The left upper
        /// leg centre ends up at ClawPosition.X - 35 (10 + 25), and the left lower leg centre at
        /// ClawPosition.X - 75 (10 + 50 + 15).
        /// </summary>
        private Vector2 MakeClaw(PhysicsSimulator physicsSimulator, Vector2 ClawPosition)
        {
            float legMass = 2.5f;
            float legFriction = 0f;
            // Bodies and geoms go to PhysicEngine.Physics, while joints are added to the
            // physicsSimulator argument, so Load should receive that same simulator.
            leftUpperLegBody = BodyFactory.Instance.CreateRectangleBody(PhysicEngine.Physics, upperLegSize.X, upperLegSize.Y, legMass);
            leftUpperLegGeom = GeomFactory.Instance.CreateRectangleGeom(PhysicEngine.Physics, leftUpperLegBody, upperLegSize.X, upperLegSize.Y);
            leftUpperLegBody.Position = ClawPosition - new Vector2(mountRadius, 0) - new Vector2(upperLegSize.X / 2, 0);
            leftUpperLegGeom.FrictionCoefficient = legFriction;
            leftUpperLegGeom.CollisionGroup = collisionGroup;

            leftLowerLegBody = BodyFactory.Instance.CreateRectangleBody(PhysicEngine.Physics, lowerLegSize.X, lowerLegSize.Y, legMass);
            leftLowerLegGeom = GeomFactory.Instance.CreateRectangleGeom(PhysicEngine.Physics, leftLowerLegBody, lowerLegSize.X, lowerLegSize.Y);
            leftLowerLegBody.Position = ClawPosition - new Vector2(mountRadius, 0) - new Vector2(upperLegSize.X, 0) - new Vector2(lowerLegSize.X / 2, 0);
            leftLowerLegGeom.FrictionCoefficient = legFriction;
            leftLowerLegGeom.CollisionGroup = collisionGroup;

            rightUpperLegBody = BodyFactory.Instance.CreateRectangleBody(PhysicEngine.Physics, upperLegSize.X, upperLegSize.Y, legMass);
            rightUpperLegGeom = GeomFactory.Instance.CreateRectangleGeom(PhysicEngine.Physics, rightUpperLegBody, upperLegSize.X, upperLegSize.Y);
            rightUpperLegBody.Position = ClawPosition + new Vector2(mountRadius, 0) + new Vector2(upperLegSize.X / 2, 0);
            rightUpperLegGeom.FrictionCoefficient = legFriction;
            rightUpperLegGeom.CollisionGroup = collisionGroup;

            rightLowerLegBody = BodyFactory.Instance.CreateRectangleBody(PhysicEngine.Physics, lowerLegSize.X, lowerLegSize.Y, legMass);
            rightLowerLegGeom = GeomFactory.Instance.CreateRectangleGeom(PhysicEngine.Physics, rightLowerLegBody, lowerLegSize.X, lowerLegSize.Y);
            rightLowerLegBody.Position = ClawPosition + new Vector2(mountRadius, 0) + new Vector2(upperLegSize.X, 0) + new Vector2(lowerLegSize.X / 2, 0);
            rightLowerLegGeom.FrictionCoefficient = legFriction;
            rightLowerLegGeom.CollisionGroup = collisionGroup;

            // Each shoulder pins an upper leg to the hull at its mount point. Each knee pins a
            // lower leg to its upper leg, 60 units (10 + 50) out from the claw point.
            leftShoulderRevoluteJoint = new RevoluteJoint(body, leftUpperLegBody, ClawPosition - new Vector2(mountRadius, 0));
            leftShoulderAngleJoint = new AngleJoint(body, leftUpperLegBody);
            // Update overwrites this on its first call with ±shoulderTargetAngle, which is 0.2
            // while the claw is open.
            leftShoulderAngleJoint.TargetAngle = -0.4f;
            physicsSimulator.Add(leftShoulderRevoluteJoint);
            physicsSimulator.Add(leftShoulderAngleJoint);

            rightShoulderRevoluteJoint = new RevoluteJoint(body, rightUpperLegBody, ClawPosition + new Vector2(mountRadius, 0));
            rightShoulderAngleJoint = new AngleJoint(body, rightUpperLegBody);
            rightShoulderAngleJoint.TargetAngle = 0.4f;
            physicsSimulator.Add(rightShoulderRevoluteJoint);
            physicsSimulator.Add(rightShoulderAngleJoint);
            
            
            leftKneeRevoluteJoint = new RevoluteJoint(leftUpperLegBody, leftLowerLegBody, ClawPosition - new Vector2(mountRadius, 0) - new Vector2(upperLegSize.X, 0));
            leftKneeAngleJoint = new AngleJoint(leftUpperLegBody, leftLowerLegBody);
            leftKneeAngleJoint.TargetAngle = -kneeTargetAngle;
            physicsSimulator.Add(leftKneeRevoluteJoint);
            physicsSimulator.Add(leftKneeAngleJoint);

            rightKneeRevoluteJoint = new RevoluteJoint(rightUpperLegBody, rightLowerLegBody, ClawPosition + new Vector2(mountRadius, 0) + new Vector2(upperLegSize.X, 0));
            rightKneeAngleJoint = new AngleJoint(rightUpperLegBody, rightLowerLegBody);
            rightKneeAngleJoint.TargetAngle = kneeTargetAngle;
            physicsSimulator.Add(rightKneeRevoluteJoint);
            physicsSimulator.Add(rightKneeAngleJoint);

            return ClawPosition;
        }

        /// <summary>
        /// The turbo sound starts only if it is not already playing, so calling this every frame
        /// does not restart it.
        /// </summary>
        internal void Turbo()
        {
            turbo = true;
            if (!Sound.IsPlaying(TurboSoundIndex))
            {
                Sound.Play(TurboSoundIndex);
            }
        }

        /// <summary>
        /// Clears the hull's forces and motion and moves it to where it was built. All four legs
        /// are placed on the hull centre rather than in their laid-out positions. Thrust restarts
        /// at the minimum.
        /// </summary>
        internal void Reset()
        {
            body.ClearForce();
            body.ClearTorque();
            body.Position = startPosition;
            body.Rotation = 0;
            body.LinearVelocity = Vector2.Zero;
            body.AngularVelocity = 0;
            leftUpperLegBody.Position = body.Position;
            leftLowerLegBody.Position = body.Position;
            rightUpperLegBody.Position = body.Position;
            rightLowerLegBody.Position = body.Position;
            thrust = MinThrust;
        }
    }
}
