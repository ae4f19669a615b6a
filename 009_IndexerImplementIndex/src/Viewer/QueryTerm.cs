/*
 * Declares QueryTerm as an empty serializable class with a public parameterless constructor.
 */
using System;

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class QueryTerm 
    {

        

        public QueryTerm()
        {

        }


        
    }


}
