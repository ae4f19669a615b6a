/*
 * Declares PageInfo as an empty serializable class with only a public parameterless constructor.
 */
using System;
 

    namespace Indexer.Implement.Index.Viewer
    {
        [Serializable]
        public class PageInfo
        {


            public PageInfo()
            {
            }
        }
}
