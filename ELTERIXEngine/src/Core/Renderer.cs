using Tao.FreeGlut;
using Tao.OpenGl;
using ELTERIX.Engine.Interfaces;

namespace ELTERIX.Engine.Core
{
    /// <summary>
    /// Owns the window and its OpenGL context (freeglut) and runs the frame loop: the loading
    /// screen until every effect is loaded, then the timeline until no effect is active.
    /// </summary>
    public class Renderer
    {
        private static bool glutStarted = false;
        private int window;
        private int width;
        private int height;
        private Glut.DisplayCallback display = delegate { };
        private ILoadingScreen loadingScreen;

        public ILoadingScreen LoadingScreen
        {
            get { return loadingScreen; }
            set { loadingScreen = value; }
        }

        public void StartUp()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Initializing...");
            width = Kernel.SystemVariables.GetInt("i_screen_width");
            height = Kernel.SystemVariables.GetInt("i_screen_height");
            // glutInit may run only once per process; a restarted Kernel opens a new window.
            if (!glutStarted)
            {
                Glut.glutInit();
                glutStarted = true;
            }
            Glut.glutInitDisplayMode(Glut.GLUT_DOUBLE | Glut.GLUT_RGBA | Glut.GLUT_DEPTH);
            Glut.glutInitWindowSize(width, height);
            window = Glut.glutCreateWindow("ELTERIX");
            Glut.glutDisplayFunc(display);
            // Point sprites get texture coordinates across the point, for the particle shader.
            Gl.glTexEnvi(Gl.GL_POINT_SPRITE_ARB, Gl.GL_COORD_REPLACE_ARB, Gl.GL_TRUE);
            SetDefaultViewport();
        }

        public void ShutDown()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Shutting down...");
            Glut.glutDestroyWindow(window);
        }

        public void SetDefaultViewport()
        {
            Gl.glViewport(0, 0, width, height);
        }

        public void Run()
        {
            float progress;
            while ((progress = Kernel.EffectManager.ProcessLoading()) < 1)
            {
                loadingScreen.Render(progress);
                SwapBuffers();
            }
            while (Kernel.EffectManager.DoFrame() > 0)
                SwapBuffers();
        }

        private void SwapBuffers()
        {
            Glut.glutSwapBuffers();
            Glut.glutMainLoopEvent();
        }
    }
}
