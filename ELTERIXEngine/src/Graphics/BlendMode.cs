using Tao.OpenGl;

namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// GL source blend factors. Zero with DstBlendMode.Zero draws without blending.
    /// </summary>
    public enum SrcBlendMode
    {
        Zero = Gl.GL_ZERO, One = Gl.GL_ONE, DstColor = Gl.GL_DST_COLOR, OneMinusDstColor = Gl.GL_ONE_MINUS_DST_COLOR,
        SrcAlpha = Gl.GL_SRC_ALPHA, OneMinusSrcAlpha = Gl.GL_ONE_MINUS_SRC_ALPHA,
        DstAlpha = Gl.GL_DST_ALPHA, OneMinusDstAlpha = Gl.GL_ONE_MINUS_DST_ALPHA, SrcAlphaSaturate = Gl.GL_SRC_ALPHA_SATURATE
    }

    /// <summary>
    /// GL destination blend factors.
    /// </summary>
    public enum DstBlendMode
    {
        Zero = Gl.GL_ZERO, One = Gl.GL_ONE, SrcColor = Gl.GL_SRC_COLOR, OneMinusSrcColor = Gl.GL_ONE_MINUS_SRC_COLOR,
        SrcAlpha = Gl.GL_SRC_ALPHA, OneMinusSrcAlpha = Gl.GL_ONE_MINUS_SRC_ALPHA,
        DstAlpha = Gl.GL_DST_ALPHA, OneMinusDstAlpha = Gl.GL_ONE_MINUS_DST_ALPHA
    }
}
