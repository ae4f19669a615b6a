/*
 * Status and source codes used by the download entities.
 */
namespace IxreNex.XmlDownload;

public enum ECFDIStatus
{
	DESCARGANDO,
	COMPLETADO,
	CANCELADO
}

public enum EQueueStatus
{
	PENDIENTE,
	COMPLETADO,
	CANCELADO,
	EN_SCRAP
}

public enum EDownloadProcess
{
	WEBSCRAP,
	API
}
