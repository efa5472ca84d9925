using System.Diagnostics;

namespace ELTERIX.Engine.Core
{
    /// <summary>
    /// The timeline clock in milliseconds since Start; with Loop on it wraps at Length.
    /// </summary>
    public class Timer
    {
        private Stopwatch clock = new Stopwatch();
        private int length;
        private bool loop;

        public int Length
        {
            get { return length; }
            set { length = value; }
        }
        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }
        public int Milliseconds
        {
            get
            {
                int ms = (int)clock.ElapsedMilliseconds;
                return loop && length > 0 ? ms % length : ms;
            }
        }

        public void Start()
        {
            clock.Reset();
            clock.Start();
        }
    }
}
