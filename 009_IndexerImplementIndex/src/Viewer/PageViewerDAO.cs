/*
 * Declares PageViewerDAO as an internal class with an empty body. It has no fields, methods or
 * constructors beyond the implicit parameterless one, so an instance holds no state.
 */
using System;

using Indexer.Interface;
using Indexer.Interface.Items;


using DalrirenLog;
using Lucene.Net.QueryParsers;


using Lucene.Net.Analysis;
using Lucene.Net.Documents;

using Lucene.Net.Search;


using Indexer.Implement.Index.Metadata;
using Indexer.Implement.Logic.Filter;
using Dalriren.FEL.Contracts.Data;

using Indexer.Implement.DataBase;
using Indexer.Implement.Logic;
using Indexer.Implement.Logic.Services;

using Indexer.Implement.WV.WS101;

namespace Indexer.Implement.Index.Viewer
{
    class PageViewerDAO
    {





    }
}
