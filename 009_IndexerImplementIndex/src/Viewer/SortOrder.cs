/*
 * Declares SortOrder as an empty serializable class with a parameterless constructor.
 */
using System;

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class SortOrder
    {
        public SortOrder()
        {

        }
    }
}
