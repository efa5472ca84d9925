/*
 * Wraps an OpenGL EXT framebuffer object whose attachments all share one square size. The
 * constructor allocates the framebuffer and attaches depth either as a supplied depth texture or
 * as its own 24-bit renderbuffer. It then attaches an optional first colour texture, checks
 * completeness and returns to the default framebuffer. AttachColor adds more colour targets later,
 * Bind and Unbind switch rendering in and out and set the viewport to match, and Release frees the
 * GL objects it created.
 */
using System;
using System.Collections.Generic;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Exceptions;
using Tao.OpenGl;
using ELTERIX.Engine.Graphics.Texturing;

namespace ELTERIX.Engine.Graphics
{
    public class FBO
    {
        // FrameBufferObject ID
        private int fboID;
        // Depth renderbuffer ID, 0 with a depth texture
        private int depthBufferID;
        /// <summary>
        /// Edge length in pixels for every attachment and for the viewport set in Bind.
        /// </summary>
        private int size = 0;
        
        // Multiple render targets
        List<Texture2d> colorMaps = new List<Texture2d>();
        public List<Texture2d> ColorMap
        {
            get { return this.colorMaps; }
        }

        // Z-Buffer
        private Texture2d depthMap;
        public Texture2d DepthMap
        {
            get { return this.depthMap; }
        }

        //
        // Constructors / Destructors
        //
        public FBO(Texture2d pColorMap, Texture2d pDepthMap) : this(pColorMap, pDepthMap, Kernel.SystemVariables.GetInt("i_rendertarget_size")) { }
        /// <summary>
        /// pSize is used for both width and height; a null pColorMap gives a depth-only
        /// framebuffer, and a null pDepthMap makes the constructor create its own depth
        /// renderbuffer.
        /// </summary>
        public FBO(Texture2d pColorMap, Texture2d pDepthMap, int pSize)
        {
            size = pSize;
            // Set color and depth maps
            if (pColorMap != null)
            {
                colorMaps.Add(pColorMap);
            }
            this.depthMap = pDepthMap;

            // Get a framebuffer id and bind it
            int[] tmp = new int[1];
            Gl.glGenFramebuffersEXT(1, tmp);
            fboID = tmp[0];
            // Stays bound while attachments are made, since the attach calls act on the bound
            // framebuffer, and is reset only after the status check.
            Gl.glBindFramebufferEXT(Gl.GL_FRAMEBUFFER_EXT, fboID);

            // Has depth map?
            if (depthMap == null)
            {
                // Add a render buffer
                Gl.glGenRenderbuffersEXT(1, tmp);
                depthBufferID = tmp[0];
                Gl.glBindRenderbufferEXT(Gl.GL_RENDERBUFFER_EXT, tmp[0]);
                Gl.glRenderbufferStorageEXT(Gl.GL_RENDERBUFFER_EXT, Gl.GL_DEPTH_COMPONENT24_ARB, pSize, pSize);
                Gl.glFramebufferRenderbufferEXT(Gl.GL_FRAMEBUFFER_EXT, Gl.GL_DEPTH_ATTACHMENT_EXT, Gl.GL_RENDERBUFFER_EXT, tmp[0]);
            }
            else
            {
                // The depth texture's storage is created at pSize by pSize before it is attached.
                this.depthMap.CreateDepth(pSize, pSize);

                // Attach the depth buffer
                Gl.glFramebufferTexture2DEXT(Gl.GL_FRAMEBUFFER_EXT, Gl.GL_DEPTH_ATTACHMENT_EXT, Gl.GL_TEXTURE_2D, depthMap.ID, 0);
            }

            // Has color map?
            if (colorMaps.Count == 0)
            {
                // Disable color buffers
                Gl.glDrawBuffer(Gl.GL_NONE);
                // With no colour attachment, draw and read buffers are set to none so a depth-only
                // framebuffer can pass the completeness check.
                Gl.glReadBuffer(Gl.GL_NONE);
            }
            else
            {
                // Add a texture to this FBO
                colorMaps[0].Create(pSize, pSize);

                // Attach the color buffer
                Gl.glFramebufferTexture2DEXT(Gl.GL_FRAMEBUFFER_EXT, Gl.GL_COLOR_ATTACHMENT0_EXT, Gl.GL_TEXTURE_2D, colorMaps[0].ID, 0);
            }

            // Throws an ELTERIXException for any status other than complete.
            CheckFramebufferStatus();

            // Reset framebuffer
            Gl.glBindFramebufferEXT(Gl.GL_FRAMEBUFFER_EXT, 0);
        }

        /// <summary>
        /// Binds, creates the texture at this FBO's size, attaches it at the next colour point and
        /// enables drawing to every attachment; e.g. after one constructor colour map the new one
        /// goes to COLOR_ATTACHMENT1 and draw buffers become ATTACHMENT0 and ATTACHMENT1.
        /// </summary>
        public void AttachColor(Texture2d colorMap)
        {
            this.Bind();
            colorMaps.Add(colorMap);
            int num = colorMaps.Count - 1;
            colorMaps[num].Create(size, size);
            Gl.glFramebufferTexture2DEXT(Gl.GL_FRAMEBUFFER_EXT, Gl.GL_COLOR_ATTACHMENT0_EXT + num, Gl.GL_TEXTURE_2D, colorMaps[num].ID, 0);

            // Select the different color attachment points for texturing
            int[] a = new int[num + 1];
            for (int i = 0; i <= num; i++)
            {
                a[i] = Gl.GL_COLOR_ATTACHMENT0_EXT + i;
            }
            Gl.glDrawBuffersARB(num + 1, a);
            CheckFramebufferStatus();
            // Unbind also restores the renderer's default viewport, so it is not left at the FBO
            // size.
            this.Unbind();
        }

        //
        // Member functions
        //
        public void Bind()
        {
            // State: Binded
            Gl.glBindFramebufferEXT(Gl.GL_FRAMEBUFFER_EXT, fboID);
            // Set view port size to framebuffer size
            Gl.glViewport(0, 0, size, size);
        }
        public void Unbind()
        {
            // State: Unbinded
            Gl.glBindFramebufferEXT(Gl.GL_FRAMEBUFFER_EXT, 0);
            Kernel.Renderer.SetDefaultViewport();
        }
        /// <summary>
        /// Clears colour and depth of whichever framebuffer is currently bound, so Bind must come
        /// first to clear this one.
        /// </summary>
        public void Clear(Color color)
        {
            Gl.glClearColor(color.R, color.G, color.B, color.A);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
        }
        /// <summary>
        /// Deletes the framebuffer and its depth renderbuffer; the textures stay with their owners.
        /// </summary>
        public void Release()
        {
            Gl.glDeleteRenderbuffersEXT(1, ref depthBufferID);
            Gl.glDeleteFramebuffersEXT(1, ref fboID);
        }
        /// <summary>
        /// Checks the currently bound framebuffer, so callers bind first; every status but
        /// complete, including unlisted values, raises an ELTERIXException.
        /// </summary>
        public static void CheckFramebufferStatus()
        {
            // check FBO status
            int status = Gl.glCheckFramebufferStatusEXT(Gl.GL_FRAMEBUFFER_EXT);
            switch (status)
            {
                case Gl.GL_FRAMEBUFFER_COMPLETE_EXT:
                    break;
                case Gl.GL_FRAMEBUFFER_UNSUPPORTED_EXT:
                    throw new ELTERIXException("Unsupported framebuffer format\n");
                case Gl.GL_FRAMEBUFFER_INCOMPLETE_MISSING_ATTACHMENT_EXT:
                    throw new ELTERIXException("Framebuffer incomplete, missing attachment\n");
                case Gl.GL_FRAMEBUFFER_INCOMPLETE_ATTACHMENT_EXT:
                    throw new ELTERIXException("Framebuffer incomplete, duplicate attachment\n");
                case Gl.GL_FRAMEBUFFER_INCOMPLETE_DIMENSIONS_EXT:
                    throw new ELTERIXException("Framebuffer incomplete, attached images must have same dimensions\n");
                case Gl.GL_FRAMEBUFFER_INCOMPLETE_FORMATS_EXT:
                    throw new ELTERIXException("Framebuffer incomplete, attached images must have same format\n");
                case Gl.GL_FRAMEBUFFER_INCOMPLETE_DRAW_BUFFER_EXT:
                    throw new ELTERIXException("Framebuffer incomplete, missing draw buffer\n");
                case Gl.GL_FRAMEBUFFER_INCOMPLETE_READ_BUFFER_EXT:
                    throw new ELTERIXException("Framebuffer incomplete, missing read buffer\n");
                default:
                    throw new ELTERIXException("FBO error");
            }
        }
    }
}
