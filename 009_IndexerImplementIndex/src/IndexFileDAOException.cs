/*
 * Carries a plain message for errors raised by the file indexing code.
 */
using System;

namespace Indexer.Implement.Index
{
	class IndexFileDAOException : Exception {

		public IndexFileDAOException(string errorMessage) : base(errorMessage) { }
	}
}
