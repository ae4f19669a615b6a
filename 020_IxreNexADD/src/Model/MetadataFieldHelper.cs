/*
 * Serializable container pairing an array of metadata fields with an RFC string, exposed through
 * plain get/set properties.
 */
using System;
using IxreNex.ADD.StampServiceReference;

namespace IxreNex.ADD.Model
{
    [Serializable]
    public class MetadataFieldHelper
    {
        private MetadataField[] metadata;
        private string rFC;

        public MetadataField[] Metadata { get => metadata; set => metadata = value; }
        public string RFC { get => rFC; set => rFC = value; }
    }
}
