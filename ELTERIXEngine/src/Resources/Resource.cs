namespace ELTERIX.Engine.Resources
{
    /// <summary>
    /// Something the ResourceManager caches by Path. Load marks it loaded.
    /// </summary>
    public class Resource
    {
        private string path = "";
        private bool isLoaded;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }
        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        public virtual void Load()
        {
            isLoaded = true;
        }

        public virtual void Release()
        {
        }
    }
}
