/*
 * Renders a scene with deferred shading. RenderScene first draws every object into a G-buffer of
 * three color textures plus depth. It then lights that buffer with one full-screen quad per light,
 * blended additively into a separate color target. Finally it composes the lit result through an
 * anti-alias shader into whatever target was active when it began. Spot lights render a shadow
 * depth map before their pass, and SSAO, when enabled, multiplies the image by an occlusion pass
 * that uses 32 random unit vectors built in Load. The three frame buffers are static, so all
 * instances share them, and Load must run before RenderScene.
 */
using System;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Core;
using Tao.OpenGl;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    public class DeferredRender: Scene
    {
        private bool ssao;
        public bool SSAO
        {
            get { return ssao; }
            set { ssao = value; }
        }

        private bool debug;
        public bool Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        private Texture2d noiseMap;
        private Shader deferredShaderSpot;
        private Shader deferredShaderPoint;
        private Shader deferredShaderDirectional;
        private Shader ssaoShader;
        private Shader antiAliasShader;
        /// <summary>
        /// Holds 32 unit vectors flattened as x, y, z triples; Load fills it and RenderSSAO uploads
        /// it as 32 vec3 values.
        /// </summary>
        private float[] sv = new float[32 * 3];
        
        /// <summary>
        /// These are the corners of the unit square in the 0..1 orthographic space that DrawQuad
        /// sets up. Because y is flipped there, v2 (0,0) is the top-left corner and v1 (0,1) is the
        /// bottom-left.
        /// </summary>
        private static Vector2 v1 = new Vector2(0, 1);
        private static Vector2 v2 = new Vector2(0, 0);
        private static Vector2 v3 = new Vector2(1, 0);
        private static Vector2 v4 = new Vector2(1, 1);
        /// <summary>
        /// Maps each clip-space axis from -1..1 to 0..1 through x' = 0.5x + 0.5, so x = -1 becomes
        /// 0 and x = 1 becomes 1, which puts light-projected points into shadow-map texture and
        /// depth range.
        /// </summary>
        private static Matrix4 biasMatrix = new Matrix4(0.5f, 0.0f, 0.0f, 0.5f,
                                                        0.0f, 0.5f, 0.0f, 0.5f,
                                                        0.0f, 0.0f, 0.5f, 0.5f,
                                                        0.0f, 0.0f, 0.0f, 1);

        /// <summary>
        /// These buffers are static, so every instance shares them; Load creates each one only
        /// once, on the first instance that loads.
        /// </summary>
        private static FBO gbuffer = null;
        private static FBO shadowMap = null;
        private static FBO colorMap = null;


        public override void Load()
        {
            if (gbuffer == null)
            {
                // The constructor supplies color attachment 0 and the depth attachment, and two
                // more color attachments follow. The light passes read attachment 0 as normalMap,
                // attachment 1 as colorMap and attachment 2 as specularMap.
                gbuffer = new FBO(new Texture2d(), new Texture2d());
                gbuffer.AttachColor(new Texture2d());
                gbuffer.AttachColor(new Texture2d());
            }
            if (colorMap == null)
            {
                colorMap = new FBO(new Texture2d(), new Texture2d());
            }
            if (shadowMap == null)
            {
                // The shadow pass needs only light-space depth, so this buffer has a depth
                // attachment and no color attachment.
                shadowMap = new FBO(null, new Texture2d());
            }

            deferredShaderSpot        = (Shader)Kernel.ResourceManager.Get("shaders/deferred/deferredSpot.shader");
            deferredShaderPoint       = (Shader)Kernel.ResourceManager.Get("shaders/deferred/deferredPoint.shader");
            deferredShaderDirectional = (Shader)Kernel.ResourceManager.Get("shaders/deferred/deferredDirectional.shader");
            ssaoShader                = (Shader)Kernel.ResourceManager.Get("shaders/deferred/ssao.shader");
            antiAliasShader           = (Shader)Kernel.ResourceManager.Get("shaders/deferred/aa.shader");
            noiseMap                  = (Texture2d)Kernel.ResourceManager.Get("textures/nojzi.png");

            //
            // Generate SSAO sphere
            //
            for (int i = 0; i < 32; i++)
            {
                // Theta spans a full turn and phi spans 0..π. The formulas below give length 1
                // because sin²φ(cos²θ+sin²θ)+cos²φ = 1; for example, theta 0 and phi π/2 give (1,
                // 0, 0). The values are random on each Load.
                float theta = MathUtil.UnitRandom() * 2.0f * (float)Math.PI;
                float phi = MathUtil.UnitRandom() * (float)Math.PI;

                sv[i * 3] = MathUtil.Cos(theta) * MathUtil.Sin(phi);
                sv[i * 3 + 1] = MathUtil.Sin(theta) * MathUtil.Sin(phi);
                sv[i * 3 + 2] = MathUtil.Cos(phi);
            }
        }

        private void DrawQuad()
        {
            // The four far-plane corners of normalized device space (z = 1) go through the inverse
            // projection, one corner per screen corner. All four components are passed per vertex
            // on texture unit 1, so the shader receives them interpolated across the quad.
            Matrix4 invPersp = ActiveCamera.InversePerspectiveMatrix;
            Vector4 invPersp1 = new Vector4(-1.0f, 1.0f, 1.0f, 1.0f);
            invPersp1 = invPersp * invPersp1;
            Vector4 invPersp2 = new Vector4(1, 1, 1, 1);
            invPersp2 = invPersp * invPersp2;
            Vector4 invPersp3 = new Vector4(-1, -1, 1, 1);
            invPersp3 = invPersp * invPersp3;
            Vector4 invPersp4 = new Vector4(1, -1, 1, 1);
            invPersp4 = invPersp * invPersp4;

            // Both matrices are pushed here and popped after the draw, so callers get their camera
            // matrices back.
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();
            // Bottom 1 and top 0 flip y, so y = 0 is the top edge of the screen.
            Glu.gluOrtho2D(0.0, 1.0, 1.0, 0.0);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();
            Gl.glDisable(Gl.GL_LIGHTING);

            Gl.glBegin(Gl.GL_QUADS);
            // Each vertex pairs its texture coordinate with the far-plane corner for the same
            // screen corner; for example, v1 at the bottom-left gets (0,0) and the (-1,-1) corner.
            Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0_ARB, 0, 0);
            Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1_ARB, invPersp3.x, invPersp3.y, invPersp3.z, invPersp3.w);
            Gl.glVertex2f(v1.x, v1.y);
            Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0_ARB, 0, 1);
            Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1_ARB, invPersp1.x, invPersp1.y, invPersp1.z, invPersp1.w);
            Gl.glVertex2f(v2.x, v2.y);
            Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0_ARB, 1, 1);
            Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1_ARB, invPersp2.x, invPersp2.y, invPersp2.z, invPersp2.w);
            Gl.glVertex2f(v3.x, v3.y);
            Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0_ARB, 1, 0);
            Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1_ARB, invPersp4.x, invPersp4.y, invPersp4.z, invPersp4.w);
            Gl.glVertex2f(v4.x, v4.y);
            Gl.glEnd();

            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPopMatrix();
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPopMatrix();
        }
        private void UploadGBuffer()
        {
            // Push saves the caller's target so that Pop returns to it; RenderObjects fills the
            // G-buffer while the G-buffer is active.
            Kernel.EffectManager.RenderTarget.Push();
            Kernel.EffectManager.RenderTarget.Active = gbuffer;

            gbuffer.Clear(Color.Black);

            RenderObjects();

            Kernel.EffectManager.RenderTarget.Pop();
        }
        private void RenderShadowMap(Light light)
        {
            // The depth test must be on so that the nearest surface wins in the depth map;
            // RenderSpotLight turns it off again for its quad.
            Gl.glEnable(Gl.GL_DEPTH_TEST);

            Kernel.EffectManager.RenderTarget.Push();
            Kernel.EffectManager.RenderTarget.Active = shadowMap;

            shadowMap.Clear(Color.Black);

            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPushMatrix();
            // The light's projection and view replace the camera matrices while shadows are drawn;
            // both are pushed so the camera matrices come back afterwards.
            Gl.glLoadMatrixf(light.GetLightProjectionMatrix().Data());
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPushMatrix();
            Gl.glLoadMatrixf(light.GetLightModelViewMatrix().Data());

            RenderShadows();

            // When a light pass inside RenderLights calls this method, popping the target returns
            // to colorMap.
            Kernel.EffectManager.RenderTarget.Pop();
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPopMatrix();
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPopMatrix();

            shadowMap.DepthMap.Bind();
            // With compare mode on, sampling this depth texture returns the result of comparing
            // the given r coordinate against the stored depth (passing when less or equal) instead
            // of the raw depth. The mode stays set on the texture after this method returns.
            shadowMap.DepthMap.SetParameteri(Gl.GL_TEXTURE_COMPARE_MODE, Gl.GL_COMPARE_R_TO_TEXTURE);
            shadowMap.DepthMap.SetParameteri(Gl.GL_TEXTURE_COMPARE_FUNC, Gl.GL_LEQUAL);
            shadowMap.DepthMap.Unbind();
        }
        private void RenderLights()
        {
            // Any nonzero FogType turns on linear fixed-function fog between FogNear and FogFar;
            // every light shader also receives the same value as fogType.
            if (FogType != 0)
            {
                Gl.glEnable(Gl.GL_FOG);
                Gl.glFogfv(Gl.GL_FOG_COLOR, FogColor.Data());
                Gl.glFogi(Gl.GL_FOG_MODE, Gl.GL_LINEAR);
                Gl.glFogf(Gl.GL_FOG_START, FogNear);
                Gl.glFogf(Gl.GL_FOG_END, FogFar);
            }
            else
            {
                Gl.glDisable(Gl.GL_FOG);
            }

            // Bind color-depth texture for writing
            Kernel.EffectManager.RenderTarget.Push();
            Kernel.EffectManager.RenderTarget.Active = colorMap;

            // The target is cleared to transparent so the additive light passes start from zero in
            // every channel.
            colorMap.Clear(Color.Transparent);

            foreach (Light light in lightList)
            {
                // Each light runs between a modelview push and pop, so one light cannot leave its
                // matrices for the next; a light whose type matches no case is skipped.
                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glPushMatrix();

                switch (light.Type)
                {
                    case Light.LightType.Point:
                        RenderPointLight(light);
                        break;

                    case Light.LightType.SpotLight:
                        RenderSpotLight(light);
                        break;

                    case Light.LightType.Directional:
                        RenderDirectionalLight(light);
                        break;
                }

                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glPopMatrix();
            }

            Kernel.EffectManager.RenderTarget.Pop();
        }
        private void RenderDirectionalLight(Light light)
        {	
            // SetActive gets its own push and pop, so any change it makes to the modelview matrix
            // does not reach the full-screen quad.
            Gl.glPushMatrix();
            light.SetActive();
            Gl.glPopMatrix();

            // Bind G-Buffer
            gbuffer.ColorMap[0].Bind(0);
            gbuffer.DepthMap.Bind(1);
            gbuffer.ColorMap[1].Bind(2);
            gbuffer.ColorMap[2].Bind(3);

            deferredShaderDirectional.Bind();
            deferredShaderDirectional.setTextureSampler("normalMap", 0);
            deferredShaderDirectional.setTextureSampler("depthMap", 1);
            deferredShaderDirectional.setTextureSampler("colorMap", 2);
            deferredShaderDirectional.setTextureSampler("specularMap", 3);

            deferredShaderDirectional.setUniform1i("fogType", FogType);
            // lightNum is the total light count passed as a float, not the index of this light.
            deferredShaderDirectional.setUniform1f("lightNum", lightList.Count);

            // Calculate planes for linear depth extraction
            deferredShaderDirectional.setUniform2f("planes", -ActiveCamera.ZFar / (ActiveCamera.ZFar - ActiveCamera.ZNear),
                                                             -ActiveCamera.ZFar * ActiveCamera.ZNear / (ActiveCamera.ZFar - ActiveCamera.ZNear));

            // With ZNear 0.1 and ZFar 100, the planes come to about -1.001 and -0.1001. The depth
            // test is off so the full-screen quad is never rejected. ONE, ONE blending adds each
            // light into colorMap, so two lights giving 0.3 and 0.4 in a channel store 0.7.
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_ONE, Gl.GL_ONE);
            DrawQuad();
            Gl.glDisable(Gl.GL_BLEND);

            // Unbind G-Buffer
            gbuffer.ColorMap[0].Unbind(0);
            gbuffer.DepthMap.Unbind(1);
            gbuffer.ColorMap[1].Unbind(2);
            gbuffer.ColorMap[2].Unbind(3);

            deferredShaderDirectional.Unbind();
        }
        /// <summary>
        /// Follows the same steps as RenderDirectionalLight, using the point-light shader; no
        /// shadow map is rendered for this light type.
        /// </summary>
        private void RenderPointLight(Light light)
        {	
            Gl.glPushMatrix();
            light.SetActive();
            Gl.glPopMatrix();

            // Bind G-Buffer
            gbuffer.ColorMap[0].Bind(0);
            gbuffer.DepthMap.Bind(1);
            gbuffer.ColorMap[1].Bind(2);
            gbuffer.ColorMap[2].Bind(3);

            deferredShaderPoint.Bind();
            deferredShaderPoint.setTextureSampler("normalMap", 0);
            deferredShaderPoint.setTextureSampler("depthMap", 1);
            deferredShaderPoint.setTextureSampler("colorMap", 2);
            deferredShaderPoint.setTextureSampler("specularMap", 3);

            deferredShaderPoint.setUniform1i("fogType", FogType);
            deferredShaderPoint.setUniform1f("lightNum", lightList.Count);

            // Calculate planes for linear depth extraction
            deferredShaderPoint.setUniform2f("planes", -ActiveCamera.ZFar / (ActiveCamera.ZFar - ActiveCamera.ZNear),
                                                       -ActiveCamera.ZFar * ActiveCamera.ZNear / (ActiveCamera.ZFar - ActiveCamera.ZNear));

            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_ONE, Gl.GL_ONE);
            DrawQuad();
            Gl.glDisable(Gl.GL_BLEND);

            // Unbind G-Buffer
            gbuffer.ColorMap[0].Unbind(0);
            gbuffer.DepthMap.Unbind(1);
            gbuffer.ColorMap[1].Unbind(2);
            gbuffer.ColorMap[2].Unbind(3);

            deferredShaderPoint.Unbind();
        }
        private void RenderSpotLight(Light light)
        {	
            // The shadow map is drawn first, under the pushed colorMap target; RenderShadowMap
            // pops back to colorMap before this light's quad is drawn.
            RenderShadowMap(light);
            // Read right to left: the inverse camera view takes a camera-space position back to
            // world space, the light's view and projection carry it into light clip space, and
            // biasMatrix moves it into 0..1 texture space for the shadow lookup.
            Matrix4 tMatrix = biasMatrix * light.GetLightProjectionMatrix() * light.GetLightModelViewMatrix() * ActiveCamera.InverseViewMatrix;

            Gl.glPushMatrix();
            light.SetActive();
            Gl.glPopMatrix();

            // Bind G-Buffer
            gbuffer.ColorMap[0].Bind(0);
            gbuffer.DepthMap.Bind(1);
            gbuffer.ColorMap[1].Bind(2);
            gbuffer.ColorMap[2].Bind(3);

            // Bind ShadowMap
            shadowMap.DepthMap.Bind(4);

            deferredShaderSpot.Bind();
            deferredShaderSpot.setTextureSampler("normalMap", 0);
            deferredShaderSpot.setTextureSampler("depthMap", 1);
            deferredShaderSpot.setTextureSampler("colorMap", 2);
            deferredShaderSpot.setTextureSampler("specularMap", 3);
            deferredShaderSpot.setTextureSampler("shadowMap", 4);

            deferredShaderSpot.setUniform1i("fogType", FogType);
            deferredShaderSpot.setUniform1f("lightNum", lightList.Count);
            // Calculate planes for linear depth extraction
            deferredShaderSpot.setUniform2f("planes", -ActiveCamera.ZFar / (ActiveCamera.ZFar - ActiveCamera.ZNear),
                                                      -ActiveCamera.ZFar * ActiveCamera.ZNear / (ActiveCamera.ZFar - ActiveCamera.ZNear));
            // The shadow map drawn by RenderShadowMap for this light uses the same projection and
            // modelview matrices, so the two always match.
            deferredShaderSpot.setUniformMatrix4f("lightMatrix", false, tMatrix.Data());

            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_ONE, Gl.GL_ONE);
            DrawQuad();
            Gl.glDisable(Gl.GL_BLEND);

            // Unbind G-Buffer
            gbuffer.ColorMap[0].Unbind(0);
            gbuffer.DepthMap.Unbind(1);
            gbuffer.ColorMap[1].Unbind(2);
            gbuffer.ColorMap[2].Unbind(3);

            shadowMap.DepthMap.Unbind(4);

            deferredShaderSpot.Unbind();
        }
        private void RenderSSAO()
        {
            // DST_COLOR, ZERO blending stores the source times the destination, so the occlusion
            // output darkens what is already in the target; for example, 0.5 drawn over 0.8 stores
            // 0.4.
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_DST_COLOR, Gl.GL_ZERO);

            gbuffer.DepthMap.Bind(0);
            noiseMap.Bind(1);

            ssaoShader.Bind();
            ssaoShader.setTextureSampler("depthMap", 0);
            ssaoShader.setTextureSampler("noiseMap", 1);
            // The count of 32 must match the 32 triples that Load writes into sv.
            ssaoShader.setUniform3fv("sv", 32, sv);
            ssaoShader.setUniformMatrix4f("projectionMatrix", false, ActiveCamera.PerspectiveMatrix.Data());
            ssaoShader.setUniform2f("planes", -ActiveCamera.ZFar / (ActiveCamera.ZFar - ActiveCamera.ZNear),
                                                -ActiveCamera.ZFar * ActiveCamera.ZNear / (ActiveCamera.ZFar - ActiveCamera.ZNear));
            DrawQuad();

            gbuffer.DepthMap.Unbind(0);
            noiseMap.Unbind(1);

            ssaoShader.Unbind();

            Gl.glDisable(Gl.GL_BLEND);
        }
        private void AntiAlias()
        {
            // With the depth test on and the function GL_ALWAYS, every fragment passes and depth
            // is still written, which GL skips when the test is disabled. The method restores the
            // test to off and the function to GL_LESS at the end.
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDepthFunc(Gl.GL_ALWAYS);

            // RenderLights has already popped colorMap, so the lit result is combined with the
            // G-buffer normals and depth and drawn into the target that was active before
            // RenderScene.
            gbuffer.ColorMap[0].Bind(0);
            colorMap.ColorMap[0].Bind(1);
            gbuffer.DepthMap.Bind(2);			

            antiAliasShader.Bind();
            antiAliasShader.setTextureSampler("normalMap", 0);
            antiAliasShader.setTextureSampler("colorMap", 1);
            antiAliasShader.setTextureSampler("depthMap", 2);

            DrawQuad();
        
            gbuffer.ColorMap[0].Unbind(0);
            colorMap.ColorMap[0].Unbind(1);
            gbuffer.DepthMap.Unbind(2);

            antiAliasShader.Unbind();

            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glDepthFunc(Gl.GL_LESS);
        }

        public override void RenderScene()
        {
            // The camera projection and view are loaded once here for the G-buffer pass; the light
            // and shadow passes push and pop around their own matrices.
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadMatrixf(ActiveCamera.PerspectiveMatrix.Data());
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadMatrixf(ActiveCamera.ViewMatrix.Data());

            // The order matters: the lights read the G-buffer, AntiAlias reads the lit colorMap,
            // SSAO multiplies the composed image, and particles are drawn on top.
            UploadGBuffer();
            RenderLights();
            AntiAlias();
            if (ssao)
            {
                RenderSSAO();
            }
            RenderParticles();

            if (debug)
            {
                // Each G-buffer texture is drawn as a 0.25 by 0.25 rect centered at x 0.125, with
                // y at 0.125, 0.375, 0.625 and 0.875, which tiles one column 0.25 wide.
                BaseObject.CenteredRect(gbuffer.ColorMap[0], false, 0.125f, 0.125f, 0.25f, 0.25f, 0.0f, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
                BaseObject.CenteredRect(gbuffer.ColorMap[1], false, 0.125f, 0.375f, 0.25f, 0.25f, 0.0f, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
                BaseObject.CenteredRect(gbuffer.ColorMap[2], false, 0.125f, 0.625f, 0.25f, 0.25f, 0.0f, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
                BaseObject.CenteredRect(gbuffer.DepthMap,    false, 0.125f, 0.875f, 0.25f, 0.25f, 0.0f, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
            }
        }
    }
}
