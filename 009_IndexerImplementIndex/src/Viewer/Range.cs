/*
 * Serializable class with only an empty constructor and no members.
 */
#region

using System;

#endregion

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class Range
    {
        public Range()
        {
        }
    }
}
