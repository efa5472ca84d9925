namespace ELTERIX.Engine.Interfaces
{
    /// <summary>
    /// Drawn by the Renderer while the effects load; percent runs from 0 to 1.
    /// </summary>
    public interface ILoadingScreen
    {
        void Render(float percent);
    }
}
