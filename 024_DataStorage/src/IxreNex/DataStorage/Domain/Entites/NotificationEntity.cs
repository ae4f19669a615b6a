/*
 * Holds a notification whose payload is an arbitrary object, with DatosJson as a JSON text view of
 * that payload and EsValida checking the minimum fields. DatosJson stores nothing itself: reading
 * serializes Datos on every call and writing replaces Datos, so both always describe the same
 * payload. Id and Tipo start as empty strings and Prioridad as 5, so a newly built instance fails
 * EsValida until Id, Tipo and CreadoEn are all set.
 */
using System;
using System.Text.Json;

namespace IxreNex.DataStorage.Domain.Entites
{
    public class NotificationEntity
    {
        // Identificador único
        private string _Id = string.Empty;
        public string Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        // Tipo de notificación
        private string _Tipo = string.Empty;
        public string Tipo
        {
            get { return this._Tipo; }
            set { this._Tipo = value; }
        }

        // Datos estructurados
        private object _Datos;
        public object Datos
        {
            get { return this._Datos; }
            set { this._Datos = value; }
        }

        // GUID de la compañía asociada
        private Guid _CompanyGuid;
        public Guid CompanyGuid
        {
            get { return this._CompanyGuid; }
            set { this._CompanyGuid = value; }
        }

        // Prioridad de la notificación
        private int _Prioridad = 5;
        public int Prioridad
        {
            get { return this._Prioridad; }
            set { this._Prioridad = value; }
        }

        // Fecha de creación
        private DateTime _CreadoEn;
        public DateTime CreadoEn
        {
            get { return this._CreadoEn; }
            set { this._CreadoEn = value; }
        }

        // Cantidad de reintentos realizados
        private int _Reintentos = 0;
        public int Reintentos
        {
            get { return this._Reintentos; }
            set { this._Reintentos = value; }
        }

        // Último error ocurrido
        private string _UltimoError;
        public string UltimoError
        {
            get { return this._UltimoError; }
            set { this._UltimoError = value; }
        }

        // Datos serializados como JSON (propiedad auxiliar)
        public string DatosJson
        {
            get 
            { 
                // A null payload yields null, not the JSON text "null".
                if (Datos == null) return null;
                return JsonSerializer.Serialize(Datos);
            }
            set 
            { 
                if (value == null)
                {
                    Datos = null;
                }
                else
                {
                    // Deserializing into object gives a JsonElement, not the type first assigned,
                    // so after a round trip Datos is a JsonElement. Malformed text throws
                    // JsonException before the assignment, leaving Datos unchanged. Example:
                    // setting "{\"a\":1}" and then reading DatosJson returns "{\"a\":1}".
                    Datos = JsonSerializer.Deserialize<object>(value);
                }
            }
        }

        // Método de validación
        public bool EsValida()
        {
            // All three conditions must hold. IsNullOrEmpty does not trim, so a whitespace Id
            // passes. Example: Id "x" and Tipo "y" with CreadoEn never set give false.
            return !string.IsNullOrEmpty(Tipo) &&
                   !string.IsNullOrEmpty(Id) &&
                   CreadoEn != DateTime.MinValue;
        }
    }
}
