using System;
using Indexer.Implement.DataBase;
using Indexer.Implement.Logic;
using Indexer.Implement.Logic.Services;
 

    namespace Indexer.Implement.Index.Viewer
    {
        /// <summary>
        /// Carries no members yet; it is only passed through to the search service.
        /// </summary>
        [Serializable]
        public class PageInfo
        {


            public PageInfo()
            {
            }
        }
}
