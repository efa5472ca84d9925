using System.Collections.Generic;
using Tao.OpenGl;
using ELTERIX.Engine.Core;

namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// Tracks the FBO being drawn into (null for the window) with a stack to save and restore it.
    /// </summary>
    public class RenderTargetManager
    {
        private FBO active;
        private Stack<FBO> saved = new Stack<FBO>();

        public FBO Active
        {
            get { return active; }
            set
            {
                active = value;
                if (active != null)
                    active.Bind();
                else
                {
                    Gl.glBindFramebufferEXT(Gl.GL_FRAMEBUFFER_EXT, 0);
                    Kernel.Renderer.SetDefaultViewport();
                }
            }
        }

        public void Push()
        {
            saved.Push(active);
        }

        public void Pop()
        {
            Active = saved.Pop();
        }
    }
}
