namespace ELTERIX.Engine.Effects
{
    /// <summary>
    /// One item of the timeline: active from Start (inclusive) to End (exclusive) milliseconds on
    /// its Layer, which EffectManager.AddEffect sets.
    /// </summary>
    public abstract class Effect
    {
        private int start;
        private int end;
        private int layer;
        private bool enabled = true;

        public int Start
        {
            get { return start; }
            set { start = value; }
        }
        public int End
        {
            get { return end; }
            set { end = value; }
        }
        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public abstract void Load();
        public abstract void PreRender();
        public abstract void Render(int pTime);
        public abstract void Release();

        /// <summary>
        /// pTime, relative to Start, as a fraction of the effect's length.
        /// </summary>
        public float PercentComplete(int pTime)
        {
            return (float)pTime / (float)(end - start);
        }
    }
}
