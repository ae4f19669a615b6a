/*
 * Holds the state of one download package request as private fields behind plain get/set
 * properties. It groups identifiers and result codes for the metadata and CFDI requests, progress
 * counters, retry counters, scheduling dates and flags. Its only behavior is ToString, which
 * formats the package id, progress and status into one line. Unlike in DownloadReqDocument,
 * EstatusDescarga here is a plain int, so it prints as a number and is never mapped to a label.
 * The setters do no validation.
 */
using System;

namespace IxreNex.Models.Storage.Descargas
{
    [Serializable]
    public class DownloadReqPackage
    {
        private int _id;

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        private System.Guid _downloadGuid;

        public System.Guid DownloadGuid
        {
            get
            {
                return _downloadGuid;
            }

            set
            {
                _downloadGuid = value;
            }
        }

        /// <summary>
        /// The metadata and CFDI identifiers are kept as separate strings, each null until
        /// assigned.
        /// </summary>
        private string _satMetadataRequestId;

        public string SATMetadataRequestId
        {
            get
            {
                return _satMetadataRequestId;
            }

            set
            {
                _satMetadataRequestId = value;
            }
        }

        private string _satMetadataPackageId;

        public string SATMetadataPackageId
        {
            get
            {
                return _satMetadataPackageId;
            }

            set
            {
                _satMetadataPackageId = value;
            }
        }

        private string _satCfdiDocumentId;

        public string SATCfdiDocumentId
        {
            get
            {
                return _satCfdiDocumentId;
            }

            set
            {
                _satCfdiDocumentId = value;
            }
        }

        private string _satCfdiPackageId;

        public string SATCfdiPackageId
        {
            get
            {
                return _satCfdiPackageId;
            }

            set
            {
                _satCfdiPackageId = value;
            }
        }

        /// <summary>
        /// These request codes are non-nullable ints that default to 0, so an unset code cannot be
        /// told apart from a stored 0. PlatformCodigoSolicitud is nullable and can make that
        /// distinction.
        /// </summary>
        private int _satMetadataCodigoSolicitud;

        public int SATMetadataCodigoSolicitud
        {
            get
            {
                return _satMetadataCodigoSolicitud;
            }

            set
            {
                _satMetadataCodigoSolicitud = value;
            }
        }

        private int _satCfdiCodigoSolicitud;

        public int SATCfdiCodigoSolicitud
        {
            get
            {
                return _satCfdiCodigoSolicitud;
            }

            set
            {
                _satCfdiCodigoSolicitud = value;
            }
        }

        private string _platformRequestId;

        public string PlatformRequestId
        {
            get
            {
                return _platformRequestId;
            }

            set
            {
                _platformRequestId = value;
            }
        }

        private Nullable<int> _platformCodigoSolicitud;

        public Nullable<int> PlatformCodigoSolicitud
        {
            get
            {
                return _platformCodigoSolicitud;
            }

            set
            {
                _platformCodigoSolicitud = value;
            }
        }

        /// <summary>
        /// This is an int rather than the ECFDIDownloadStatus enum used by the document model, and
        /// ToString prints its numeric value.
        /// </summary>
        private int _estatusDescarga;

        public int EstatusDescarga
        {
            get
            {
                return _estatusDescarga;
            }

            set
            {
                _estatusDescarga = value;
            }
        }

        /// <summary>
        /// As in the document model, EsEmitidos and EsRecibidos are independent, and nothing
        /// prevents both from being set.
        /// </summary>
        private bool _esEmitidos;

        public bool EsEmitidos
        {
            get
            {
                return _esEmitidos;
            }

            set
            {
                _esEmitidos = value;
            }
        }

        private bool _esRecibidos;

        public bool EsRecibidos
        {
            get
            {
                return _esRecibidos;
            }

            set
            {
                _esRecibidos = value;
            }
        }

        /// <summary>
        /// UltimoIntento and FechaSolicitud are non-nullable and read as DateTime.MinValue until
        /// assigned.
        /// </summary>
        private System.DateTime _ultimoIntento;

        public System.DateTime UltimoIntento
        {
            get
            {
                return _ultimoIntento;
            }

            set
            {
                _ultimoIntento = value;
            }
        }

        private string _mensaje;

        public string Mensaje
        {
            get
            {
                return _mensaje;
            }

            set
            {
                _mensaje = value;
            }
        }

        /// <summary>
        /// Nothing here keeps DocumentosCompletados at or below TotalDocumentos, or keeps either
        /// value non-negative.
        /// </summary>
        private int _totalDocumentos;

        public int TotalDocumentos
        {
            get
            {
                return _totalDocumentos;
            }

            set
            {
                _totalDocumentos = value;
            }
        }

        private int _documentosCompletados;

        public int DocumentosCompletados
        {
            get
            {
                return _documentosCompletados;
            }

            set
            {
                _documentosCompletados = value;
            }
        }

        private System.DateTime _fechaSolicitud;

        public System.DateTime FechaSolicitud
        {
            get
            {
                return _fechaSolicitud;
            }

            set
            {
                _fechaSolicitud = value;
            }
        }

        /// <summary>
        /// MetadataRetryCount and MetadataScrappRetryCount are plain ints with no limit or reset in
        /// this class.
        /// </summary>
        private int _metadataRetryCount;

        public int MetadataRetryCount
        {
            get
            {
                return _metadataRetryCount;
            }

            set
            {
                _metadataRetryCount = value;
            }
        }

        private int _metadataScrappRetryCount;

        public int MetadataScrappRetryCount
        {
            get
            {
                return _metadataScrappRetryCount;
            }

            set
            {
                _metadataScrappRetryCount = value;
            }
        }

        private System.Guid _guidCompany;

        public System.Guid GuidCompany
        {
            get
            {
                return _guidCompany;
            }

            set
            {
                _guidCompany = value;
            }
        }

        /// <summary>
        /// The priority is only stored; nothing in this class orders packages by it.
        /// </summary>
        private int _prioridad;

        public int Prioridad
        {
            get
            {
                return _prioridad;
            }

            set
            {
                _prioridad = value;
            }
        }

        /// <summary>
        /// UsarScrapp, MetadataDescargada, CFDIDescargada and ErrorenFiel default to false and
        /// change only through their setters.
        /// </summary>
        private bool _usarScrapp;

        public bool UsarScrapp
        {
            get
            {
                return _usarScrapp;
            }

            set
            {
                _usarScrapp = value;
            }
        }

        private bool _metadataDescargada;

        public bool MetadataDescargada
        {
            get
            {
                return _metadataDescargada;
            }

            set
            {
                _metadataDescargada = value;
            }
        }

        private bool _cfdiDescargada;

        public bool CFDIDescargada
        {
            get
            {
                return _cfdiDescargada;
            }

            set
            {
                _cfdiDescargada = value;
            }
        }

        /// <summary>
        /// This date is nullable, and null leaves it unset. No comparison against the current time
        /// is made in this class.
        /// </summary>
        private Nullable<DateTime> _reintentarDespuesDe;

        public Nullable<System.DateTime> ReintenarDespuesde
        {
            get
            {
                return _reintentarDespuesDe;
            }

            set
            {
                _reintentarDespuesDe = value;
            }
        }

        private bool _errorEnFiel;

        public bool ErrorenFiel
        {
            get
            {
                return _errorEnFiel;
            }

            set
            {
                _errorEnFiel = value;
            }
        }

        /// <summary>
        /// For example, package id "P1" with 3 of 10 completed and status 2 gives "Paquete:P1,
        /// completados/total:3/10 estatus:2". A null SATMetadataPackageId prints as nothing,
        /// because string.Format renders null arguments as empty text. The other identifiers are
        /// left out, so two packages with the same metadata package id and counts print alike.
        /// </summary>
        public override string ToString()
        {
            var msg = "Paquete:{0}, completados/total:{1}/{2} estatus:{3}";
            return string.Format(msg, this.SATMetadataPackageId, this.DocumentosCompletados, this.TotalDocumentos, this.EstatusDescarga);
        }

        /// <summary>
        /// Every field keeps its default: strings are null, numbers 0, flags false, non-nullable
        /// dates DateTime.MinValue and nullable ones null.
        /// </summary>
        public DownloadReqPackage()
        {
        }
    }
}
