/*
 * Plain data record for one particle, with public fields for position, direction, colour, size,
 * rotation speed, remaining and total lifetime, and a random value.
 */
using System;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Graphics
{
    public class Particle
    {
        // Position
        public Vector3 Position = new Vector3();

        // Color
        public Color Color = Color.White;

        // Direction
        public Vector3 Direction = new Vector3();

        // Size
        public float Size = 0.1f;

        // Rotation
        public float RotationSpeed = 0f;

        // Time to live
        public float TimeToLive = 10.0f;
        public float TotalTimeToLive = 10.0f;

        // Random
        public float Rand = 0f;
    }
}
