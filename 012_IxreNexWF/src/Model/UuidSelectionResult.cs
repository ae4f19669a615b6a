/*
 * Pairs a list of uuid strings with an isSelectAll flag, both exposed as plain read/write
 * properties.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.WF.Model
{
    public class UuidSelectionResult
    {
        #region Private Fields
        /// <summary>
        /// Starts as null. The setter stores the caller's list reference, so later changes to that
        /// list show through uuids.
        /// </summary>
        private List<string> _uuids;
        private Boolean _isSelectAll;
        #endregion

        #region Properties
        public List<string> uuids
        {
            get { return _uuids; }
            set { _uuids = value; }
        }
        public Boolean isSelectAll
        {
            get { return _isSelectAll; }
            set { _isSelectAll = value; }
        }
        #endregion
    }
}
