/*
 * Lets the user pick local XML files, converts them to document metadata and serializes that to a
 * file in a temp directory. It then reports the document type and whether the page should reload.
 * OpenSelectedFiles shows the dialog and keeps only paths that still exist. It deletes any earlier
 * output file and converts the files behind a WaitForm progress window. It also logs the file
 * count and the entry-assembly version through BitacoraWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyvaTec.Bitacora;
using IxreNex.ADD;
using IxreNex.ADD.Utilities;
using IxreNex.Logger;
using IxreNex.WF.Entities;
using IxreNex.WF.Entities.ConfiguracionClases;
using IxreNex.WF.Entities.Enums;
using IxreNex.WF.Interfaces;
using SATScrapper.UserInterface;

namespace IxreNex.WF.ExecuteProcess
{
    public abstract class AOpenFiles
    {
        internal ExecuteProcessResult OpenSelectedFiles(string initialPath, string fileNameSelectedPath, int typeDoc)
        {

            WaitForm waitForm = null;

            // These defaults come from the Expedidos member and are returned unchanged when the
            // dialog is cancelled or an exception occurs before the result is updated.
            ExecuteProcessResult result = new ExecuteProcessResult
            {
                typeDocuments = RecuperacionCFDI.Expedidos.GetHashCode(),
                reloadPage = RecuperacionCFDI.Expedidos.GetHashCode() == 1 ? true : false
            };

            try
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.Multiselect = true; // Enable multiselect
                openFileDialog.Filter = "XML Files (*.xml)|*.xml";
                if (Directory.Exists(initialPath)) // Validate and set initial directory
                {
                    openFileDialog.InitialDirectory = initialPath;

                }

                string xmlversion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();

                BitacoraWriter.SetFileData("xmlversion", xmlversion);

                var filesPath = new List<string>();

                var fullPathFiles = new ADDManager();

                fullPathFiles.DocumentsType = typeDoc;

                var aDDTempDir = fullPathFiles.GetTempDirectory();

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // process selected files

                    openFileDialog.FileNames.ToList().ForEach(filename =>
                    {
                        // Paths that no longer exist when the dialog returns are dropped, so the
                        // count shown and logged can be below the number selected.
                        if (File.Exists(filename))
                        {
                            filesPath.Add(filename);
                        }
                    });

                    // Plain concatenation adds no separator: a directory "C:\Temp\" and name
                    // "sel.dat" give "C:\Temp\sel.dat".
                    var fileName = string.Concat(aDDTempDir, fileNameSelectedPath);

                    try
                    {
                        // Deleting first means that when no files remain to convert, no output
                        // from an earlier run is left behind; a failed delete is ignored.
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                    catch
                    {

                    }

                    waitForm = new WaitForm();

                    waitForm.lblTitle.Text = $"Procesando {filesPath.Count} comprobantes desde ruta local";
                    waitForm.ShowProgress(filesPath.Count);
                    // Lets the form paint before the conversion blocks this UI thread.
                    Application.DoEvents();

                    BitacoraWriter.SetFileData("cfdilocal", filesPath.Count.ToString());

                    if (filesPath.Count > 0)
                    {
                        // waitForm.Step is handed to the converter as a callback so it can advance
                        // the progress bar.
                        var extractedMetadata = new ADDManager().ConvertXMLToDocuments(filesPath, () => waitForm.Step());
                        Serializer.SerializeObjectToFile(extractedMetadata, fileName);
                    }

                    result.typeDocuments = typeDoc;

                    result.reloadPage = filesPath.Count > 0 ? true : false;

                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ocurrió un error al leer los archivos seleccionados.");
            }
            finally
            {
                // Null when the dialog was cancelled or the error came before the form was
                // created.
                if (waitForm != null)
                {
                    waitForm.Close();
                }
            }

            return result;
        }
    }
}
