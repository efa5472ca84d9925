/*
 * Checks the math library against numbers worked by hand: Spline interpolation and modifiers, the
 * Spline3 constant and keys, and Matrix4 transform order, storage layout and perspective inverse.
 */
using Xunit;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Tests
{
    public class MathTests
    {
        [Fact]
        public void SplineInterpolatesHoldsOutsideItsKeysAndAppliesItsModifierByOp()
        {
            Spline s = new Spline();
            // With no keys the spline gives 0; with flat keys 0 at 0 and 1 at 10 the midpoint is
            // 0.5, and outside the keys the end values hold.
            Assert.Equal(0f, s.Evaluate(5));
            s.AddFlatKey(0, 0);
            s.AddFlatKey(10, 1);
            Assert.Equal(0.5f, s.Evaluate(5), 4);
            Assert.InRange(s.Evaluate(2.5f), 0.01f, 0.3f);
            Assert.Equal(0f, s.Evaluate(-3));
            Assert.Equal(1f, s.Evaluate(30));
            // Sin(pi/2 + t * 0) * 2 is a constant 2.
            s.Modifier = new ModifierSinus(Modifier.Operation.Add, 1.5707964f, 0, 2);
            // Add gives the spline's 1 at t=10 plus 2, so 3; Modulation gives 1 times 2, so 2.
            Assert.Equal(3f, s.Evaluate(10), 4);
            s.Modifier = new ModifierSinus(Modifier.Operation.Modulation, 1.5707964f, 0, 2);
            Assert.Equal(2f, s.Evaluate(10), 4);
        }

        [Fact]
        public void Spline3GivesItsConstantWithoutKeysAndInterpolatesWithThem()
        {
            Spline3 c = new Spline3(1, 2, 3);
            // Without keys Evaluate returns the constant at any time.
            Assert.Equal(2f, c.Evaluate(7).Y);
            c.Constant = new Vector3(4, 5, 6);
            Assert.Equal(6f, c.Evaluate(7).Z);
            c.AddKey(0, new Vector3(0, 0, 0));
            c.AddKey(10, new Vector3(10, 20, 30), new Vector3(), new Vector3());
            // Halfway between the keys at 0 and 10 the value is half of (10, 20, 30).
            Vector3 mid = c.Evaluate(5);
            Assert.Equal(new[] { 5f, 10f, 15f }, new[] { mid.x, mid.y, mid.z });
        }

        [Fact]
        public void MatrixAppliesScaleThenRotationThenTranslationAndGivesColumnMajorData()
        {
            Matrix4 m = new Matrix4();
            m.Translate(1, 2, 3);
            m.RotateZ(90);
            m.Scale(2, 2, 2);
            // (1,0,0) scaled by 2 is (2,0,0), turned 90 degrees about Z is (0,2,0) and moved by
            // (1,2,3) is (1,4,3): scale applies first and translation last.
            Vector3 p = new Vector3(1, 0, 0) * m;
            Assert.Equal(1f, p.x, 4);
            Assert.Equal(4f, p.y, 4);
            Assert.Equal(3f, p.z, 4);

            // The constructor takes rows, so 5, 6, 7 sit in the last column; column-major Data
            // puts them at 12 to 14, with d[3] the 0 at the foot of the first column.
            float[] d = new Matrix4(1, 0, 0, 5, 0, 1, 0, 6, 0, 0, 1, 7, 0, 0, 0, 1).Data();
            Assert.Equal(new[] { 5f, 6f, 7f, 0f }, new[] { d[12], d[13], d[14], d[3] });

            Matrix4 t = new Matrix4();
            t.Translate(1, 0, 0);
            Matrix4 s = new Matrix4();
            s.Scale(2, 2, 2);
            // In t * s the right factor applies first: (1,0,0) scales to (2,0,0), then moves to x
            // = 3.
            Assert.Equal(3f, (new Vector3(1, 0, 0) * (t * s)).x, 4);

            // The inverse undoes the projection, so after dividing by w, z is back at -5.
            Vector4 v = Matrix4.InversePerspectiveMatrix(45, 4 / 3f, 0.1f, 100) * (Matrix4.PerspectiveMatrix(45, 4 / 3f, 0.1f, 100) * new Vector4(1, 2, -5, 1));
            Assert.Equal(-5f, v.z / v.w, 3);
        }
    }
}
