/*
 * Draws loading progress as a jittery red line: each call clears to black, sets a 45° perspective,
 * moves 3 units back and emits a line strip whose length grows with percent.
 */
namespace Demo
{
	using System;
	using ELTERIX.Engine.Core;
	using ELTERIX.Engine.Graphics;
	using ELTERIX.Engine.Mathlib;

	public class LoadingScreen : ELTERIX.Engine.Interfaces.ILoadingScreen
	{
		public void Render(float percent)
		{
			Tao.OpenGl.Gl.glClearColor(0, 0, 0, 1);
			Tao.OpenGl.Gl.glClear(Tao.OpenGl.Gl.GL_COLOR_BUFFER_BIT | Tao.OpenGl.Gl.GL_DEPTH_BUFFER_BIT);
			Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_TEXTURE_2D);

			Tao.OpenGl.Gl.glMatrixMode(Tao.OpenGl.Gl.GL_PROJECTION);
			Tao.OpenGl.Gl.glLoadIdentity();
			
			Tao.OpenGl.Glu.gluPerspective(45d, 4 / 3d, 0.1f, 100f);
			Tao.OpenGl.Gl.glMatrixMode(Tao.OpenGl.Gl.GL_MODELVIEW);
			Tao.OpenGl.Gl.glLoadIdentity();
			Tao.OpenGl.Gl.glTranslatef(0, 0, -3);
			Tao.OpenGl.Gl.glColor4f(1, 0, 0, 1);
			Tao.OpenGl.Gl.glLineWidth(2);
			Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_LINE_STRIP);

			// With step 0.01 and x = (t-0.5)*3.5, percent 1 spans x from -1.75 to about 1.75;
			// percent 0 or less emits no vertex.
			for (float t = 0; t < percent; t += 0.01f)
				Tao.OpenGl.Gl.glVertex3f((t-0.5f)*3.5f, (float)(Math.Pow(t, Math.Pow(Math.Sin(10*Math.PI*t), 3))-0.5f)*0.1f + MathUtil.UnitRandom()*0.05f, 0);
			Tao.OpenGl.Gl.glEnd();
		}
	}
}
