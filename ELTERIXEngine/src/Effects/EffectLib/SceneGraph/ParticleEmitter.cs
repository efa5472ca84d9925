/*
 * Pooled particle system attached to a scene node: a fixed set of particles is created once and
 * moved between a free stack and an active list instead of being reallocated. Each Update turns
 * elapsed time into a step, spawns particles from the pool, then ages, moves and fades the live
 * ones, returning expired ones to the pool. Render draws the live particles as point sprites.
 * Emission angles are kept in radians but exposed in degrees, and each ranged value is drawn
 * randomly between its min and max when a particle starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using Tao.OpenGl;

using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Utility;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    public class ParticleEmitter : SceneNode
    {
        /// <summary>
        /// Together these hold the particles made by the MaxParticle setter, and each particle sits
        /// in exactly one of them.
        /// </summary>
        private List<Particle> activeParticles = new List<Particle>();
        private Stack<Particle> freeParticles = new Stack<Particle>();
        protected float emissionRate;
        protected int maxParticle;
        protected float minPhi;
        protected float minTheta;
        protected float maxPhi;
        protected float maxTheta;
        protected float minSpeed;
        protected float maxSpeed;
        protected float minSize;
        protected float maxSize;
        protected float minTTL;
        protected float maxTTL;
        protected Color colorStart;
        protected Color colorEnd;
        protected float lastTime = 0f;
        private Material material;
        public int MaxParticle
        {
            get { return maxParticle; }
            // Any change rebuilds the pool: live particles vanish at once and value fresh ones are
            // created. Zero or a negative value leaves the pool empty, so nothing is emitted.
            set
            {
                maxParticle = value;
                freeParticles.Clear();
                activeParticles.Clear();
                for (int i = 0; i < maxParticle; i++)
                    freeParticles.Push(new Particle());
            }
        }
        public Vector3 Direction
        {
            // Stores the vector as one fixed direction, where phi is the angle from +Z and theta
            // the angle around Z from +X. For example, (1, 0, 0) gives phi = acos 0 = 90 degrees
            // and theta = atan2(0, 1) = 0. The vector is normalised first so that acos receives z
            // within -1 to 1.
            set
            {
                value.Normalize();
                minPhi = maxPhi = MathUtil.Acos(value.z);
                minTheta = maxTheta = (float)Math.Atan2(value.y, value.x);
            }
        }
        public float MinPhi
        {
            get { return MathUtil.RadToDeg(minPhi); }
            set { minPhi = MathUtil.DegToRad(value); }
        }
        public float MinTheta
        {
            get { return MathUtil.RadToDeg(minTheta); }
            set { minTheta = MathUtil.DegToRad(value); }
        }
        public float MaxPhi
        {
            get { return MathUtil.RadToDeg(maxPhi); }
            set { maxPhi = MathUtil.DegToRad(value); }
        }
        public float MaxTheta
        {
            get { return MathUtil.RadToDeg(maxTheta); }
            set { maxTheta = MathUtil.DegToRad(value); }
        }
        /// <summary>
        /// Single-value setters like this one set min and max together, collapsing the random range
        /// to one value; their getters return the min.
        /// </summary>
        public float Size
        {
            get { return minSize; }
            set { minSize = maxSize = value; }
        }
        public float MinSize
        {
            get { return minSize; }
            set { minSize = value; }
        }
        public float MaxSize
        {
            get { return maxSize; }
            set { maxSize = value; }
        }
        public float Speed
        {
            get { return minSpeed; }
            set { minSpeed = maxSpeed = value; }
        }
        public float MinSpeed
        {
            get { return minSpeed; }
            set { minSpeed = value; }
        }
        public float MaxSpeed
        {
            get { return maxSpeed; }
            set { maxSpeed = value; }
        }
        public float EmissionRate
        {
            get { return emissionRate; }
            set { emissionRate = value; }
        }
        public float TimeToLive
        {
            get { return minTTL; }
            set { minTTL = maxTTL = value; }
        }
        public float MinTimeToLive
        {
            get { return minTTL; }
            set { minTTL = value; }
        }
        public float MaxTimeToLive
        {
            get { return maxTTL; }
            set { maxTTL = value; }
        }

        [Category("Data"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Constant Color")]
        public Color Color
        {
            get { return colorStart; }
            set { colorStart = colorEnd = value; }
        }
        [Category("Data"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Fading Color: Start")]
        public Color ColorStart
        {
            get { return colorStart; }
            set { colorStart = value; }
        }
        [Category("Data"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Fading Color: End")]
        public Color ColorEnd
        {
            get { return colorEnd; }
            set { colorEnd = value; }
        }
        [Category("Data"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Material used by this emitter")]
        public Material Material
        {
            get { return material; }
            set { material = value; }
        }

        #region -- Constructor --
        /// <summary>
        /// Defaults emit 10 particles per step unit straight along +Z (all angles 0) at speed 0 and
        /// size 0.1, each living 10 units. MaxParticle is set last, through the property, so that
        /// the pool gets built.
        /// </summary>
        public ParticleEmitter(string pName, int max)
            : base(pName)
        {
            emissionRate = 10;
            maxSpeed = minSpeed = 0;
            minPhi = minTheta = maxPhi = maxTheta = 0;
            minSize = maxSize = 0.1f;
            maxTTL = 10;
            minTTL = 10;
            colorStart = Color.White;
            colorEnd = Color.White;
            MaxParticle = max;
        }
        #endregion

        #region -- Update --
        public override void Update(float t)
        {
            Transformation(t);
            if (lastTime == 0.0f || lastTime > t) lastTime = t; // (first)reset
            // t is scaled by 0.01, so going from t = 1000 to 1100 gives deltaTime 1. With the
            // default rate that spawns 10 particles and takes one unit off each lifetime. The
            // first call, or any call with t earlier than the last, gives deltaTime 0.
            float deltaTime = (t - lastTime) * 0.01f;
            // Spawning before aging means that new particles are also moved by this step.
            UpdateFreeParticles(deltaTime);
            UpdateActiveParticles(deltaTime);
            lastTime = t;
            UpdateChildren(t);
        }

        #region -- Render --
        public virtual void Render()
        {
            // The parent's world matrix is applied, not this node's, so the node's own position
            // spline does not move the particles and a parent must be set. The matrix stays on the
            // modelview after return.
            Gl.glMultMatrixf(parent.WorldMatrix.Data());
            if (material != null)
                material.Bind(this);

            Gl.glEnable(Gl.GL_POINT_SPRITE_ARB);
            Gl.glEnable(Gl.GL_PROGRAM_POINT_SIZE_EXT);

            Gl.glBegin(Gl.GL_POINTS);
            for (int i = 0; i < activeParticles.Count; i++)
            {
                Particle particle = activeParticles[i];
                Gl.glColor4f(particle.Color.R, particle.Color.G,
                             particle.Color.B, particle.Color.A);
                // Each point carries its random value as a 1D texture coordinate and its size in
                // w. Program point size is enabled so that a bound shader can set the size of each
                // point.
                Gl.glTexCoord1f(particle.Rand);
                Gl.glVertex4f(particle.Position.x, particle.Position.y,
                              particle.Position.z, particle.Size);
            }
            Gl.glEnd();

            Gl.glDisable(Gl.GL_PROGRAM_POINT_SIZE_EXT);
            Gl.glDisable(Gl.GL_POINT_SPRITE_ARB);

            if (material != null)
                material.Unbind();
        }
        #endregion

        public virtual void InitParticle(Particle particle)
        {
            GenerateEmissionPosition(ref particle.Position);
            GenerateEmissionDirection(ref particle.Direction);
            // Direction starts as a unit vector and is then scaled by speed in place, so it ends
            // up holding velocity: phi 90, theta 0 and speed 2 give (2, 0, 0).
            GenerateEmissionVelocity(ref particle.Direction);
            GenerateEmissionColor(ref particle.Color);
            particle.Size = GenerateEmissionSize();
            // TotalTimeToLive keeps the starting lifetime for the colour step.
            particle.TotalTimeToLive = particle.TimeToLive =
                GenerateEmissionTTL();
            particle.Rand = MathUtil.UnitRandom();
        }
        protected virtual void GenerateEmissionDirection
           (ref Vector3 dest)
        {
            float theta = MathUtil.RangeRandom(minTheta, maxTheta);
            float phi = MathUtil.RangeRandom(minPhi, maxPhi);
            dest.x = MathUtil.Cos(theta) * MathUtil.Sin(phi);
            dest.y = MathUtil.Sin(theta) * MathUtil.Sin(phi);
            dest.z = MathUtil.Cos(phi);
        }
        protected virtual void GenerateEmissionPosition
           (ref Vector3 dest)
        {
            dest = new Vector3();
        }
        protected virtual void GenerateEmissionVelocity
           (ref Vector3 dest)
        {
            dest = dest * MathUtil.RangeRandom(minSpeed, maxSpeed);
        }
        protected virtual float GenerateEmissionSize()
        {
            return MathUtil.RangeRandom(minSize, maxSize);
        }
        protected virtual void GenerateEmissionColor(ref Color color)
        {
            // Written into the existing Color because particles are reused, which restarts the
            // fade from the last life.
            color.R = colorStart.R;
            color.G = colorStart.G;
            color.B = colorStart.B;
            color.A = colorStart.A;
        }
        protected virtual float GenerateEmissionTTL()
        {
            return MathUtil.RangeRandom(minTTL, maxTTL);
        }
        protected void UpdateActiveParticles(float deltaTime)
        {
            for (int i = 0; i < activeParticles.Count; i++)
            {
                Particle particle = activeParticles[i];

                // A particle expires once its remaining life is below the step, so its lifetime
                // never goes negative.
                if (particle.TimeToLive < deltaTime)
                {
                    freeParticles.Push(particle);
                    // The next particle slides into slot i, so i steps back to update it this frame.
                    activeParticles.Remove(particle);
                    i--;
                }
                else
                {
                    particle.TimeToLive -= deltaTime;
                    particle.Position += particle.Direction * deltaTime;
                    // Each step adds deltaTime / TotalTimeToLive of the colour difference, so over
                    // a full life the whole difference is added. For example, a lifetime of 10 and
                    // a step of 1 add a tenth per update.
                    particle.Color += (colorEnd - colorStart) *
                                      (deltaTime /
                                      particle.TotalTimeToLive);
                }
            }
        }
        public void UpdateFreeParticles(float deltaTime)
        {
            // Fractions are truncated on each call, so rate 10 with deltaTime 0.25 spawns 2.
            // Spawning stops early when the pool runs out.
            int nNew = (int)(emissionRate * deltaTime);

            for (int i = 0; i < nNew; i++)
            {
                if (freeParticles.Count <= 0) break;
                Particle particle = freeParticles.Pop();
                InitParticle(particle);
                activeParticles.Add(particle);
            }
        }
        #endregion
    }
}
