/*
 * Holds the data shapes used for logging in, tracking retrieved documents and describing a query,
 * plus a minimal file logger. The two login types derive from LoginData and store their
 * credentials in the base-class properties, so code holding any of them as LoginData reads the
 * same Cer, Key, RFC and Password. Document records one item's location, descriptive strings,
 * retrieval and upload flags, an attempt counter and an error text. QueryParameter gathers state,
 * issuer, type, date parts and a target directory as plain settable properties with no checks.
 */
using System;
using System.IO;
using IxreNex.Models;
using IxreNex.Common;
using IxreNex.DataStorage;

namespace SyvaTec.Common
{
    public class Configuration
    {
        /// <summary>
        /// These three strings have no defaults, so each is null until a caller sets it.
        /// </summary>
        public string type { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }
    public class FIELLoginData : LoginData
    {
        public new string Cer { get { return base.Cer; } set { base.Cer = value; } }
        public new string Key { get { return base.Key; } set { base.Key = value; } }
        public string CerB64 { get; set; }
        public string KeyB64 { get; set; }
        public bool processSelenium { get; set; }

        /// <summary>
        /// These assignments go to the Cer and Key declared here. They hide the LoginData members
        /// of the same name and store into them, so code holding this object as LoginData reads
        /// the same values.
        /// </summary>
        public FIELLoginData(string cer, string key, string password)
        {
            Cer = cer;
            Key = key;
            Password = password;
        }
    }

    public class Document
    {
        public string UUID { get; set; }
        public string IssuerRFC { get; set; }
        public string IssuerName { get; set; }
        public string ReceiverRFC { get; set; }
        public string ReceiverName { get; set; }
        public string EmissionDate { get; set; }
        public string CertificationDate { get; set; }
        public string PAC { get; set; }
        public string Total { get; set; }
        public string Effect { get; set; }
        public string State { get; set; }
        public string CancelationDate { get; set; }
        public string URL { get; set; }
        public bool Retrieved { get; set; }
        public bool Uploaded { get; set; }
        public bool Selected { get; set; }
        public string XML { get; set; }
        /// <summary>
        /// Both constructors start this at zero, and nothing in this class ever increments it.
        /// </summary>
        public int NumberOfAttemptsToDownload { get; set; }
        /// <summary>
        /// Both constructors set this to an empty string instead of leaving it null, so it starts
        /// out non-null.
        /// </summary>
        public string Error { get; set; }
        public string UrlCancel { get; set; }
        public string EstadoCancelacion { get; set; }
        public string UrlAcuseCancel { get; set; }
        public bool topDownload { get; set; }

        public Document()
        {
            // Assigning false here only restates the bool default. Retrieved, Selected and
            // topDownload are likewise false from the start.
            Uploaded = false;
            NumberOfAttemptsToDownload = 0;
            Error = "";
        }

        /// <summary>
        /// This constructor sets only URL, UUID and IssuerRFC. Every other string except Error
        /// stays null, and every flag stays false.
        /// </summary>
        public Document(string url, string uuid, string RFC)
        {
            URL = url;
            UUID = uuid;
            IssuerRFC = RFC;
            NumberOfAttemptsToDownload = 0;
            Error = "";
        }
    }
    public class LoginData
    {
        public string Password { get; set; }
        public string Cer { get; set; }
        public string Key { get; set; }
        public string RFC { get; set; }

        public LoginData()
        {

        }
    }
    public class Logger
    {
        /// <summary>
        /// The writer opens with append set to false, so each call replaces the file's contents and
        /// only the latest message remains. On Windows, a path that starts with a backslash
        /// resolves against the root of the current drive, not the working directory.
        /// </summary>
        public static void Write(string message)
        {
            StreamWriter SW = new StreamWriter(@"\log.txt", false);
            SW.WriteLine(message);
            // Close flushes the buffered text to disk and releases the file, which lets the next
            // call reopen it.
            SW.Close();
        }
    }
    public class PasswordLoginData : LoginData
    {
        public new string RFC { get { return base.RFC; } set { base.RFC = value; } }

        /// <summary>
        /// RFC here hides LoginData.RFC and stores into it, so a reference typed as either class
        /// sees the value set below.
        /// </summary>
        public PasswordLoginData(string rfc, string password)
        {
            RFC = rfc;
            Password = password;
        }
    }
    public class QueryParameter
    {
        /// <summary>
        /// All four integers start at zero and none is range-checked here, so a zero Month or Day
        /// passes through unchanged.
        /// </summary>
        public int State { get; set; }
        public string Issuer { get; set; }
        public string Type { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        public bool ForzarDescargaPorDia { get; set; }
        public string Complement { get; set; }
        public string Directory { get; set; }

        public QueryParameter()
        {
        }
    }

}
