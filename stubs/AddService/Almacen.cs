// Stand-in for the store of the ADD document server (part of the local SACI server), which can't
// be had here: companies, documents with their metadata, and each company's latest upload, kept
// as JSON and XML files in a folder, so that they outlive a restart of the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace AddService
{
    public class Empresa
    {
        public Guid Id { get; set; }
        public Guid DSLID { get; set; }
        public string RFC { get; set; }
        public string RazonSocial { get; set; }
        /// <summary>Versión del esquema con que se guardan sus documentos.</summary>
        public int Esquema { get; set; }
    }

    public class Documento
    {
        public Guid Empresa { get; set; }
        public Guid Guid { get; set; }
        public string Uuid { get; set; }
        public string Archivo { get; set; }
        public Dictionary<string, string> Metadatos { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// Lo que guarda el ADD. Cada cambio se escribe en la carpeta en el acto.
    /// </summary>
    public class Almacen
    {
        private readonly object _sync = new object();
        private readonly string _carpeta;
        private readonly List<Empresa> _empresas;
        private readonly List<Documento> _documentos;

        public Almacen(string carpeta)
        {
            _carpeta = carpeta;
            Directory.CreateDirectory(Path.Combine(carpeta, "documentos"));
            Directory.CreateDirectory(Path.Combine(carpeta, "ultimacarga"));
            _empresas = Leer<List<Empresa>>("empresas.json") ?? new List<Empresa>();
            _documentos = Leer<List<Documento>>("documentos.json") ?? new List<Documento>();
        }

        public List<Empresa> Empresas()
        {
            lock (_sync) return _empresas.ToList();
        }

        /// <summary>La empresa por su id o por su DSLID (el índice de sus documentos).</summary>
        public Empresa Empresa(string id)
        {
            lock (_sync) return _empresas.FirstOrDefault(e => e.Id.ToString().Equals(id, StringComparison.OrdinalIgnoreCase) || e.DSLID.ToString().Equals(id, StringComparison.OrdinalIgnoreCase));
        }

        public Empresa AgregarEmpresa(string rfc, string razonSocial, int esquema)
        {
            lock (_sync)
            {
                var empresa = new Empresa { Id = Guid.NewGuid(), DSLID = Guid.NewGuid(), RFC = rfc, RazonSocial = razonSocial, Esquema = esquema };
                _empresas.Add(empresa);
                Guardar("empresas.json", _empresas);
                return empresa;
            }
        }

        public bool BorrarEmpresa(Empresa empresa)
        {
            lock (_sync)
            {
                bool borrada = _empresas.Remove(empresa);
                Guardar("empresas.json", _empresas);
                return borrada;
            }
        }

        public void CambiarEsquema(Empresa empresa, int esquema)
        {
            lock (_sync)
            {
                empresa.Esquema = esquema;
                Guardar("empresas.json", _empresas);
            }
        }

        public List<Documento> Documentos(Guid empresa)
        {
            lock (_sync) return _documentos.Where(d => d.Empresa == empresa).ToList();
        }

        /// <summary>
        /// Guarda el archivo de un documento. Un CFDI cuyo UUID ya está en la empresa reemplaza al
        /// guardado y conserva su guid y sus metadatos.
        /// </summary>
        public Documento GuardarDocumento(Guid empresa, string archivo, byte[] contenido, Guid? guid = null)
        {
            string uuid = LeerUuid(contenido);
            lock (_sync)
            {
                var documento = _documentos.FirstOrDefault(d => d.Empresa == empresa && (guid.HasValue ? d.Guid == guid.Value : uuid != null && d.Uuid == uuid));
                if (documento == null)
                {
                    if (guid.HasValue)
                        return null;
                    documento = new Documento { Empresa = empresa, Guid = Guid.NewGuid() };
                    _documentos.Add(documento);
                }
                documento.Uuid = uuid ?? documento.Uuid;
                documento.Archivo = archivo;
                File.WriteAllBytes(Path.Combine(_carpeta, "documentos", documento.Guid + Path.GetExtension(archivo)), contenido);
                Guardar("documentos.json", _documentos);
                return documento;
            }
        }

        public bool CambiarMetadatos(Guid empresa, string guid, Dictionary<string, string> campos)
        {
            lock (_sync)
            {
                var documento = _documentos.FirstOrDefault(d => d.Empresa == empresa && d.Guid.ToString().Equals(guid, StringComparison.OrdinalIgnoreCase));
                if (documento == null)
                    return false;
                foreach (var campo in campos)
                    documento.Metadatos[campo.Key] = campo.Value;
                Guardar("documentos.json", _documentos);
                return true;
            }
        }

        public List<string> ValoresMetadato(Guid? empresa, string campo)
        {
            lock (_sync)
                return _documentos.Where(d => empresa == null || d.Empresa == empresa)
                    .Select(d => d.Metadatos.TryGetValue(campo, out var v) ? v : null)
                    .Where(v => !string.IsNullOrWhiteSpace(v)).Distinct().OrderBy(v => v).ToList();
        }

        public string UltimaCarga(Guid empresa)
        {
            string archivo = Path.Combine(_carpeta, "ultimacarga", empresa + ".json");
            return File.Exists(archivo) ? File.ReadAllText(archivo) : "[]";
        }

        public void GuardarUltimaCarga(Guid empresa, string json)
        {
            File.WriteAllText(Path.Combine(_carpeta, "ultimacarga", empresa + ".json"), json);
        }

        /// <summary>El UUID del timbre fiscal de un CFDI; null si el archivo no es uno.</summary>
        private static string LeerUuid(byte[] contenido)
        {
            try
            {
                using (var stream = new MemoryStream(contenido))
                {
                    var timbre = XDocument.Load(stream).Descendants().FirstOrDefault(e => e.Name.LocalName == "TimbreFiscalDigital");
                    return timbre?.Attribute("UUID")?.Value.ToUpperInvariant();
                }
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        private T Leer<T>(string nombre)
        {
            string archivo = Path.Combine(_carpeta, nombre);
            return File.Exists(archivo) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(archivo)) : default(T);
        }

        private void Guardar(string nombre, object valor)
        {
            File.WriteAllText(Path.Combine(_carpeta, nombre), JsonConvert.SerializeObject(valor, Formatting.Indented));
        }
    }
}
