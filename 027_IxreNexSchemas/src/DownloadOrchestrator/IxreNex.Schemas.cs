/*
 * Holds three plain data classes for a download orchestrator (a package record, a download request
 * and a scrapp request) and a block of static classes that import entry points from the native
 * AppKeyX.dll library. Each data class keeps private fields behind public get/set properties.
 * Every constructor and every property accessor calls one parameterless static method before it
 * reads or writes its field. The value itself passes through unchanged. No accessor validates or
 * converts anything, and nothing ties one field to another, so callers must keep any consistency
 * between them. DownloadReqPackage.ToString is the only method that builds a value: it formats
 * four properties into one line.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Diagnostics;
using IxreNex.Models;

/// <summary>
/// Imports yabqpdasx from AppKeyX.dll with the stdcall convention. Both Int32 arguments go by
/// value. The Boolean result is marshalled by default as a four-byte Win32 BOOL, so any nonzero
/// native return reads as true.
/// </summary>
public class aawbwxkpe {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean yabqpdasx(Int32 x, Int32 y);
}

/// <summary>
/// Same shape as the import above: two Int32 arguments in and a Boolean back, with no error check
/// on this side of the call.
/// </summary>
public class abxeroywj {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean codctcmub(Int32 x, Int32 y);
}

/// <summary>
/// Two-argument Boolean import from AppKeyX.dll. The DllImport binding is resolved at the first
/// call, not when the class loads.
/// </summary>
public class acbbatnax {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean tajqiwdvg(Int32 x, Int32 y);
}

/// <summary>
/// Int32-returning import. The native 32-bit result comes back as a C# int unchanged, with no range
/// or error check here.
/// </summary>
public class adfulheje {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 vaingpgzm(Int32 x, Int32 y);
}

/// <summary>
/// Void import with no arguments, the kind the property accessors below call. Any effect lies
/// wholly in native code. A missing AppKeyX.dll or entry point shows up as DllNotFoundException or
/// EntryPointNotFoundException at the first call.
/// </summary>
public class afbwqxcew {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void bexhazcjh();
}

/// <summary>
/// One-argument Int32 import: an Int32 in and an Int32 back, both passed by value.
/// </summary>
public class agkdwgdrj {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 bbllbjhff(Int32 x);
}

public class agyrgnjcu {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 lbshbnhuo(Int32 x, Int32 y);
}

public class ahewyklqk {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean bpjipjquk(Int32 x, Int32 y);
}

/// <summary>
/// Void import called by the DownloadReqPackage.UsarScrapp setter before it stores the flag.
/// </summary>
public class ahtbtpgpr {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void ocpyqvndx();
}

/// <summary>
/// One-argument Int32 import of the same shape as the one above it.
/// </summary>
public class aijtxtbxh {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 ggrulbyao(Int32 x);
}

public class alcmocypt {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 sabxieazf(Int32 x, Int32 y);
}

public class alymcncuz {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 neyjyzfam(Int32 x, Int32 y);
}

public class amirbnnbu {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean yrgouqdsx(Int32 x, Int32 y);
}

public class anfbhhkjy {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean yopehbvpv(Int32 x, Int32 y);
}

public class apmwcjeuo {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 jtflvwuel(Int32 x, Int32 y);
}

public class aqvmbadwl {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 ulihbavez(Int32 x);
}

/// <summary>
/// Void import called by the DownloadReqPackage.PackageId getter, so ToString runs it whenever it
/// reads PackageId.
/// </summary>
public class arcggtqxi {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void fxfbkbjbx();
}

public class asdzzucqg {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean zuzgsiifb(Int32 x, Int32 y);
}

public class athepfzym {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 rsgvsjirr(Int32 x, Int32 y);
}

/// <summary>
/// Void import called by the setters of DocumentosCompletados and MetadataScrappRetryCount before
/// they store their values.
/// </summary>
public class atpqeqhmx {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void qihrhybms();
}

/// <summary>
/// Void import called by the DownloadRequest.guidCompany getter and the DSLID setter.
/// </summary>
public class atyxljxhw {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void yhnaihtaf();
}

public class azfoufivq {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean qvsuwdjhb(Int32 x, Int32 y);
}

public class azhgiblax {
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 vongzoznu(Int32 x, Int32 y);
}

public class baocuvbil {
    /// <summary>
    /// Void import with no arguments. Like the others, it binds to AppKeyX.dll with the stdcall
    /// convention.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void lgalkfpnp();
}

namespace IxreNex.Schemas.DownloadOrchestrator {
    /// <summary>
    /// Record for one package of a download: identifiers, counters, retry counts and flags in plain
    /// fields with no rule linking them. For example, DocumentosCompletados may exceed
    /// TotalDocumentos, and EsEmitidos and EsRecibidos may both be true.
    /// </summary>
    public class DownloadReqPackage {
        
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from debugger variable windows.
        /// Inspecting an instance therefore shows the properties, and evaluating them runs their
        /// accessors, including the call each makes first.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int id;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Guid downloadGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string documentId;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string packageId;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string cfdiRequestId;
        
        /// <summary>
        /// The download status is held as a plain int, and ToString prints it as a number.
        /// DownloadRequest keeps its own EstatusDescarga as a string, so a value needs converting
        /// to move between the two classes.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int estatusDescarga;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool esEmitidos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool esRecibidos;
        
        /// <summary>
        /// The constructor does not set DateTime fields, so they start at DateTime.MinValue. A
        /// record read before assignment reports that value.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime ultimoIntento;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string mensaje;
        
        /// <summary>
        /// totalDocumentos and documentosCompletados feed the completados/total part of ToString.
        /// Neither is range-checked, so a negative count or a completed count above the total
        /// prints as stored.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int totalDocumentos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int documentosCompletados;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime fechaSolicitud;
        
        /// <summary>
        /// Separate retry counters for the two metadata paths. This class only stores them;
        /// incrementing and any cap belong to callers, and in unchecked code an increment past
        /// int.MaxValue wraps to int.MinValue.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int metadataRetryCount;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int metadataScrappRetryCount;
        
        /// <summary>
        /// Held as a string. DownloadRequest has its own companyGuid field exposed as guidCompany;
        /// the two are separate objects and are not kept in step.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string guidCompany;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int prioridad;
        
        /// <summary>
        /// Both flags default to false until a setter runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool usarScrapp;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool metadataDescargada;
        
        /// <summary>
        /// Sets no fields. Every member keeps its default (0, false, null, DateTime.MinValue or
        /// Guid.Empty), and the only work is the one static call.
        /// </summary>
        public DownloadReqPackage() {
            vvgzcdvuw.ayfzkyyzp();
        }
        
        /// <summary>
        /// Each accessor makes its call before touching the field. If that call throws, the getter
        /// returns nothing and the setter leaves the old value in place.
        /// </summary>
        public int Id {
            get {
                notoqzzpp.qlolualcf();
                return this.id;
            }
            set {
                rqvkowook.dmbqrrmku();
                this.id = value;
            }
        }
        
        /// <summary>
        /// The Guid is a value type, so a get returns a copy and a set stores the caller's value.
        /// </summary>
        public System.Guid DownloadGuid {
            get {
                iuxqnzium.qjseinirz();
                return this.downloadGuid;
            }
            set {
                taxrfowvq.edlkivcug();
                this.downloadGuid = value;
            }
        }
        
        public string DocumentId {
            get {
                iprhqgkqx.cbmybavew();
                return this.documentId;
            }
            set {
                jfiihmnnn.jokvxiwdo();
                this.documentId = value;
            }
        }
        
        /// <summary>
        /// Reading PackageId requires AppKeyX.dll to load, because the getter calls the
        /// arcggtqxi.fxfbkbjbx import declared above. That includes the read inside ToString.
        /// </summary>
        public string PackageId {
            get {
                arcggtqxi.fxfbkbjbx();
                return this.packageId;
            }
            set {
                lifblecri.bjrwvwquk();
                this.packageId = value;
            }
        }
        
        public string CfdiRequestId {
            get {
                uyszjtayn.alyiyunsk();
                return this.cfdiRequestId;
            }
            set {
                epxjnjdqt.sqlvfuata();
                this.cfdiRequestId = value;
            }
        }
        
        public int EstatusDescarga {
            get {
                ltvfknslw.ocfxspdbz();
                return this.estatusDescarga;
            }
            set {
                hsugeqpad.bnxkvvbih();
                this.estatusDescarga = value;
            }
        }
        
        /// <summary>
        /// EsEmitidos and EsRecibidos are independent: setting one does not clear the other.
        /// </summary>
        public bool EsEmitidos {
            get {
                wyympbtjn.vubmqhvmw();
                return this.esEmitidos;
            }
            set {
                iprhqgkqx.cbmybavew();
                this.esEmitidos = value;
            }
        }
        
        public bool EsRecibidos {
            get {
                afbwqxcew.bexhazcjh();
                return this.esRecibidos;
            }
            set {
                zrpkqkotj.qmuaumxqk();
                this.esRecibidos = value;
            }
        }
        
        /// <summary>
        /// Stored as given. No time zone or Kind conversion happens on the way in or out.
        /// </summary>
        public System.DateTime UltimoIntento {
            get {
                wyympbtjn.vubmqhvmw();
                return this.ultimoIntento;
            }
            set {
                ibntngvze.jackjundl();
                this.ultimoIntento = value;
            }
        }
        
        public string Mensaje {
            get {
                cjseghxnt.ezbnhptnt();
                return this.mensaje;
            }
            set {
                vjrxixjrs.eqylgxjfy();
                this.mensaje = value;
            }
        }
        
        public int TotalDocumentos {
            get {
                ekyjyrmza.urwamgtlc();
                return this.totalDocumentos;
            }
            set {
                swsxnpjdm.nfsldpeye();
                this.totalDocumentos = value;
            }
        }
        
        /// <summary>
        /// ToString reads this through the property, so the getter's call runs there too.
        /// </summary>
        public int DocumentosCompletados {
            get {
                wyympbtjn.vubmqhvmw();
                return this.documentosCompletados;
            }
            set {
                atpqeqhmx.qihrhybms();
                this.documentosCompletados = value;
            }
        }
        
        public System.DateTime FechaSolicitud {
            get {
                ofzpvxulh.ygallpfnl();
                return this.fechaSolicitud;
            }
            set {
                dhyrdtwew.llxceaqpf();
                this.fechaSolicitud = value;
            }
        }
        
        /// <summary>
        /// The getter and setter both store and return the raw count. Resetting or raising it is up
        /// to the caller.
        /// </summary>
        public int MetadataRetryCount {
            get {
                vaqzhkoiw.crbsajeah();
                return this.metadataRetryCount;
            }
            set {
                afbwqxcew.bexhazcjh();
                this.metadataRetryCount = value;
            }
        }
        
        public int MetadataScrappRetryCount {
            get {
                niyaddrse.jcewayvfi();
                return this.metadataScrappRetryCount;
            }
            set {
                atpqeqhmx.qihrhybms();
                this.metadataScrappRetryCount = value;
            }
        }
        
        public string GuidCompany {
            get {
                ibntngvze.jackjundl();
                return this.guidCompany;
            }
            set {
                uemjiagsk.cmzfooipq();
                this.guidCompany = value;
            }
        }
        
        /// <summary>
        /// Prioridad is stored as given, with no range check, so any int, including a negative one,
        /// is kept.
        /// </summary>
        public int Prioridad {
            get {
                njvoryuei.wwcxrviah();
                return this.prioridad;
            }
            set {
                twpoftxum.oambgdnbn();
                this.prioridad = value;
            }
        }
        
        public bool UsarScrapp {
            get {
                jfaxoowix.tktxquljn();
                return this.usarScrapp;
            }
            set {
                ahtbtpgpr.ocpyqvndx();
                this.usarScrapp = value;
            }
        }
        
        public bool MetadataDescargada {
            get {
                bhtfbtuvu.ljwoeeozm();
                return this.metadataDescargada;
            }
            set {
                jfaxoowix.tktxquljn();
                this.metadataDescargada = value;
            }
        }
        
        /// <summary>
        /// Builds a one-line summary from PackageId, DocumentosCompletados, TotalDocumentos and
        /// EstatusDescarga. It reads them through the properties, not the fields, so four more
        /// accessor calls run besides the ones written here.
        /// </summary>
        public override string ToString() {
            vazeiucwz.wbbiqhfob();
            // The format refers to slots {0} to {3}, so string.Format throws FormatException if
            // the array holds fewer than four elements. Whichever slot a value is stored in
            // decides which placeholder it fills.
            string format = "Paquete:{0}, completados/total:{1}/{2} estatus:{3}";
            // The array length and every index come from Int32 imports called with fixed
            // arguments, so the layout is known only at run time. An index outside the array
            // throws IndexOutOfRangeException, and two stores to one slot keep only the later
            // value.
            object[] args = new object[cyztmlkwi.rhjtxcryb(-467027503)];
            // string.Format renders a null PackageId as an empty string, not as an error. The int
            // properties are boxed when stored in the object array.
            args[lkuufbgcw.rkqvqqfqq(1347181869)] = this.PackageId;
            args[qqmdtofun.vvtcmzazb(-1847870175)] = this.DocumentosCompletados;
            args[xeyntlekc.xidvhabkp(300797474)] = this.TotalDocumentos;
            args[cyztmlkwi.rhjtxcryb(-467027498)] = this.EstatusDescarga;
            // Example: if PackageId "A7", DocumentosCompletados 3, TotalDocumentos 10 and
            // EstatusDescarga 2 land in slots 0, 1, 2 and 3, the result is "Paquete:A7,
            // completados/total:3/10 estatus:2".
            string result = string.Format(format, args);
            return result;
        }
    }
    
    public partial class DownloadRequest {
        
        /// <summary>
        /// DownloadRequest holds a range bounded by fechaInicial and fechaFinal, the
        /// IncluyeRecibidos and IncluyeEmitidos flags each paired with its own EDownloadProgress
        /// value, and error and retry timing. Nothing checks that fechaInicial comes before
        /// fechaFinal.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int id;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string rfc;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Guid downloadGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime fechaSolicitud;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime fechaInicial;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime fechaFinal;
        
        /// <summary>
        /// A status as a string. The estatus field near the end of the class is a separate string;
        /// setting one leaves the other unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string estatusDescarga;
        
        /// <summary>
        /// There are three EDownloadProgress fields: this overall one and one each for the
        /// Recibidos and Emitidos sides. Nothing derives the overall value from the other two.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private EDownloadProgress progress;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string fielId;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string error;
        
        /// <summary>
        /// Nullable DateTime fields use null for no value. Callers should test HasValue first,
        /// because reading .Value on an empty one throws InvalidOperationException.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> fechaError;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> reintentarDespuesDe;
        
        /// <summary>
        /// A nullable bool has three states: true, false, or null for not set.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<bool> soloElementosCancelados;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool incluyeRecibidos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private EDownloadProgress estatusRecibidos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool incluyeEmitidos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private EDownloadProgress estatusEmitidos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string directorio;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int totalDocumentos;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string companyGuid;
        
        /// <summary>
        /// Nullable Guid, null until assigned. By contrast, downloadGuid defaults to Guid.Empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.Guid> dslId;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int prioridad;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string estatus;
        
        /// <summary>
        /// As in DownloadReqPackage, the constructor makes one static call and leaves every field
        /// at its default.
        /// </summary>
        public DownloadRequest() {
            xdrrzwwia.xjdslnili();
        }
        
        public int Id {
            get {
                sarwjaqrf.ggeueaxrf();
                return this.id;
            }
            set {
                afbwqxcew.bexhazcjh();
                this.id = value;
            }
        }
        
        public string Rfc {
            get {
                usnelswvk.dwdqavfbv();
                return this.rfc;
            }
            set {
                zrpkqkotj.qmuaumxqk();
                this.rfc = value;
            }
        }
        
        /// <summary>
        /// The property name DownloadGUID differs in case from DownloadReqPackage.DownloadGuid, so
        /// code that binds by name must use each class's own spelling.
        /// </summary>
        public System.Guid DownloadGUID {
            get {
                dhyrdtwew.llxceaqpf();
                return this.downloadGuid;
            }
            set {
                esjojioes.drydkpvya();
                this.downloadGuid = value;
            }
        }
        
        public System.DateTime FechaSolicitud {
            get {
                vzkseilpc.qmiidvaao();
                return this.fechaSolicitud;
            }
            set {
                vnybuhktf.fielypnqn();
                this.fechaSolicitud = value;
            }
        }
        
        public System.DateTime FechaInicial {
            get {
                usnelswvk.dwdqavfbv();
                return this.fechaInicial;
            }
            set {
                fatnznvct.bnqkvloln();
                this.fechaInicial = value;
            }
        }
        
        public System.DateTime FechaFinal {
            get {
                omxtfviet.saizsjddg();
                return this.fechaFinal;
            }
            set {
                vazeiucwz.wbbiqhfob();
                this.fechaFinal = value;
            }
        }
        
        public string EstatusDescarga {
            get {
                jfaxoowix.tktxquljn();
                return this.estatusDescarga;
            }
            set {
                yxmxgiwmy.cljskhqci();
                this.estatusDescarga = value;
            }
        }
        
        /// <summary>
        /// Returns the stored EDownloadProgress unchanged. EstatusRecibidos and EstatusEmitidos are
        /// separate and do not change when this is set.
        /// </summary>
        public EDownloadProgress Progress {
            get {
                uyszjtayn.alyiyunsk();
                return this.progress;
            }
            set {
                ecrekmrqy.tqslgemjg();
                this.progress = value;
            }
        }
        
        public string FielId {
            get {
                ltvfknslw.ocfxspdbz();
                return this.fielId;
            }
            set {
                ecrekmrqy.tqslgemjg();
                this.fielId = value;
            }
        }
        
        /// <summary>
        /// Setting Error does not set FechaError, and clearing one leaves the other as it was.
        /// Callers set both when they record a failure.
        /// </summary>
        public string Error {
            get {
                hixujmvev.qexzimqoc();
                return this.error;
            }
            set {
                voalpkdmw.xpsvzfeng();
                this.error = value;
            }
        }
        
        public System.Nullable<System.DateTime> FechaError {
            get {
                jzrqxtpmm.xpmiqqtkw();
                return this.fechaError;
            }
            set {
                dhyrdtwew.llxceaqpf();
                this.fechaError = value;
            }
        }
        
        /// <summary>
        /// The property is spelled ReintenarDespuesde, while its field is reintentarDespuesDe. Code
        /// that binds by property name must use the property's spelling.
        /// </summary>
        public System.Nullable<System.DateTime> ReintenarDespuesde {
            get {
                ekyjyrmza.urwamgtlc();
                return this.reintentarDespuesDe;
            }
            set {
                ltvfknslw.ocfxspdbz();
                this.reintentarDespuesDe = value;
            }
        }
        
        /// <summary>
        /// Passing null stores the unset state rather than false.
        /// </summary>
        public System.Nullable<bool> SoloElementosCancelados {
            get {
                eqdcklpne.uirovmilb();
                return this.soloElementosCancelados;
            }
            set {
                niyaddrse.jcewayvfi();
                this.soloElementosCancelados = value;
            }
        }
        
        /// <summary>
        /// IncluyeRecibidos only records the flag. EstatusRecibidos is not reset or checked when it
        /// changes.
        /// </summary>
        public bool IncluyeRecibidos {
            get {
                vnybuhktf.fielypnqn();
                return this.incluyeRecibidos;
            }
            set {
                ofzpvxulh.ygallpfnl();
                this.incluyeRecibidos = value;
            }
        }
        
        public EDownloadProgress EstatusRecibidos {
            get {
                esjojioes.drydkpvya();
                return this.estatusRecibidos;
            }
            set {
                slqfflxmz.xigtujdeo();
                this.estatusRecibidos = value;
            }
        }
        
        /// <summary>
        /// The same pattern as IncluyeRecibidos, paired with EstatusEmitidos.
        /// </summary>
        public bool IncluyeEmitidos {
            get {
                pburjniky.bxkfjlhhi();
                return this.incluyeEmitidos;
            }
            set {
                vjrxixjrs.eqylgxjfy();
                this.incluyeEmitidos = value;
            }
        }
        
        public EDownloadProgress EstatusEmitidos {
            get {
                afbwqxcew.bexhazcjh();
                return this.estatusEmitidos;
            }
            set {
                fatnznvct.bnqkvloln();
                this.estatusEmitidos = value;
            }
        }
        
        public string Directorio {
            get {
                wyympbtjn.vubmqhvmw();
                return this.directorio;
            }
            set {
                uyszjtayn.alyiyunsk();
                this.directorio = value;
            }
        }
        
        /// <summary>
        /// A plain int with no link to any DownloadReqPackage counts: the two are not summed or
        /// compared here.
        /// </summary>
        public int TotalDocumentos {
            get {
                epxjnjdqt.sqlvfuata();
                return this.totalDocumentos;
            }
            set {
                jfaxoowix.tktxquljn();
                this.totalDocumentos = value;
            }
        }
        
        /// <summary>
        /// The public name guidCompany exposes the field companyGuid, so name-based binding sees
        /// guidCompany.
        /// </summary>
        public string guidCompany {
            get {
                atyxljxhw.yhnaihtaf();
                return this.companyGuid;
            }
            set {
                opcrgkgyv.xtzdsstdo();
                this.companyGuid = value;
            }
        }
        
        /// <summary>
        /// DSLID reads and writes dslId; null means the value has not been set.
        /// </summary>
        public System.Nullable<System.Guid> DSLID {
            get {
                qfyfntgfu.xkkfunapm();
                return this.dslId;
            }
            set {
                atyxljxhw.yhnaihtaf();
                this.dslId = value;
            }
        }
        
        public int Prioridad {
            get {
                sfsacilki.dduvowofx();
                return this.prioridad;
            }
            set {
                rtuafpewd.nnnuluwvr();
                this.prioridad = value;
            }
        }
        
        public string Estatus {
            get {
                yznkyrhxo.unrwlsyza();
                return this.estatus;
            }
            set {
                uyszjtayn.alyiyunsk();
                this.estatus = value;
            }
        }
    }
    
    /// <summary>
    /// Small record of a date, a last request time, a running request count and an Rfc string. The
    /// class does not update totalSolicitudes or ultimaSolicitud itself, so a caller recording a
    /// request has to set both.
    /// </summary>
    public class DownloadScrappRequest {
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int id;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime fecha;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime ultimaSolicitud;
        
        /// <summary>
        /// A plain int count. No increment, bound or overflow check lives in this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int totalSolicitudes;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string rfc;
        
        /// <summary>
        /// Like the other constructors, it makes one static call and leaves every field at its
        /// default, with Fecha and UltimaSolicitud at DateTime.MinValue.
        /// </summary>
        public DownloadScrappRequest() {
            vaqzhkoiw.crbsajeah();
        }
        
        public int Id {
            get {
                zkiokodxp.fyzakfbcz();
                return this.id;
            }
            set {
                vjrxixjrs.eqylgxjfy();
                this.id = value;
            }
        }
        
        public System.DateTime Fecha {
            get {
                gfcnqaokf.deaucldry();
                return this.fecha;
            }
            set {
                eqdcklpne.uirovmilb();
                this.fecha = value;
            }
        }
        
        public System.DateTime UltimaSolicitud {
            get {
                errgofazi.ezuqrekrt();
                return this.ultimaSolicitud;
            }
            set {
                xdrrzwwia.xjdslnili();
                this.ultimaSolicitud = value;
            }
        }
        
        /// <summary>
        /// The setter accepts any int, including values that go down, so the count is only as
        /// accurate as its callers keep it.
        /// </summary>
        public int TotalSolicitudes {
            get {
                wffpfyocs.tvmopbwlz();
                return this.totalSolicitudes;
            }
            set {
                irmqembrm.cswljheyi();
                this.totalSolicitudes = value;
            }
        }
        
        /// <summary>
        /// Stored as given, with no trimming, case change or format check. A null Rfc is kept as
        /// null.
        /// </summary>
        public string Rfc {
            get {
                jfiihmnnn.jokvxiwdo();
                return this.rfc;
            }
            set {
                iuxqnzium.qjseinirz();
                this.rfc = value;
            }
        }
    }
}
