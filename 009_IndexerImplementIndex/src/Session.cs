/*
 * Holds a private user property and has no other state or behavior.
 */
#region


#endregion

namespace Indexer.Implement.Index
{
    public class Session
    {
        private string user { get; set; }
        
        public Session()
        {
        }
    }
}
