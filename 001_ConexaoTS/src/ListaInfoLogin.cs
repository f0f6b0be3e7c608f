/*
 * Wraps the list of InfoLogin entries so it can be written to and read from an XML file with
 * XmlSerializer. Serializar reports a serialization error as false, and Desserealizar returns null
 * when the file is missing or cannot be read. Callers therefore test the result instead of
 * catching exceptions, except for errors raised while creating the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace ConexaoTS
{
    [Serializable]
    public class ListaInfoLogin
    {
        public List<InfoLogin> lista { get; set; }

        public static bool Serializar(ListaInfoLogin consulta, string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ListaInfoLogin));
            // File.Create truncates any existing file, and it sits outside the try, so an error
            // opening the file (for example a read-only attribute) reaches the caller as an
            // exception rather than as false.
            FileStream fileStream = File.Create(file);
            try
            {
                serializer.Serialize(fileStream, consulta);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                fileStream.Close();
            }
        }

        public static ListaInfoLogin Desserealizar(string file)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return null;
                }

                XmlSerializer serializer = new XmlSerializer(typeof(ListaInfoLogin));
                using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // DTD processing is prohibited and no resolver is set, so the reader does not
                    // fetch external entities.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                    // A file whose XML does not match the type throws here and is returned as null
                    // by the catch.
                    ListaInfoLogin lista = (ListaInfoLogin)serializer.Deserialize(XmlReader.Create(fileStream, settings));

                    return lista;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
