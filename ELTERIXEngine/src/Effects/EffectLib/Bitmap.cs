/*
 * Effect that draws one texture, looked up by path, as a rectangle over the current target each
 * frame. The texture is tinted by OverrideColor and combined with what is already there through
 * the chosen source and destination blend modes.
 */
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing;

namespace ELTERIX.Engine.Effects.EffectLib
{
    public class Bitmap : Effect
    {
        private string texturePath = "";
        private Color overrideColor = new Color();
        private SrcBlendMode srcBlend;
        private DstBlendMode dstBlend;

        public string TexturePath
        {
            get { return texturePath; }
            set { texturePath = value; }
        }
        public Color OverrideColor
        {
            get { return overrideColor; }
            set { overrideColor = value; }
        }
        public SrcBlendMode SrcBlend
        {
            get { return srcBlend; }
            set { srcBlend = value; }
        }
        public DstBlendMode DstBlend
        {
            get { return dstBlend; }
            set { dstBlend = value; }
        }
        public override void Load()
        {
            // Fetching the texture once here makes the resource manager load and cache it, so the
            // per-frame lookup in Render finds it already loaded.
            Kernel.ResourceManager.Get(texturePath);
        }
        public override void PreRender()
        { }

        public override void Release()
        {}

        public override void Render(int pTime)
        {
            BaseObject.CenteredRect((Texture)Kernel.ResourceManager.Get
                            (texturePath),
                            false, 0.5f, 0.5f, 1, 1, 0,
                            overrideColor, srcBlend, dstBlend);
        }
    }
}
