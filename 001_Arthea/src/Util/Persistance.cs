/*
 * File-name helpers plus XML load and save wrappers around XmlSerializer, working on files or on
 * an open reader or writer. Names get a .xml suffix, and file saves go through a temporary file,
 * so a failed serialization leaves any existing file in place.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Arthea.Util
{
    public struct Persistance
    {
        #region Static Methods

        #region Smart Functions
        public static string MakeFileName( string words )
        {
            // Turns "Dark Forest" into "dark_forest".
            return words.Replace( ' ', '_' ).ToLower( );
        }

        public static string XmlFileName( string filename )
        {
            // The suffix check is case-sensitive, so "area" becomes "area.xml" while "area.XML"
            // becomes "area.XML.xml".
            if (!filename.EndsWith( ".xml" ))
                filename += ".xml";

            return filename;
        }

        public static bool XmlFileExists( string file )
        {
            return File.Exists( XmlFileName( file ) );
        }
        #endregion

        #region Loading
        public static T Load<T>( XmlReader reader )
        {
            var serializer = new XmlSerializer( typeof( T ) );
            
            return (T) serializer.Deserialize( reader );
        }

        public static T Load<T>( string filename )
        {
            var serializer = new XmlSerializer( typeof( T ) );
            TextReader reader = new StreamReader( XmlFileName( filename ) );
            try
            {
                // The reader is closed in finally, whether deserialization succeeds or throws.
                return (T) serializer.Deserialize( reader );
            }
            finally
            {
                reader.Close( );
            }
        }
        
        public static T LoadIfExists<T>( string filename ) where T : new()
        {
            // A missing file yields a fresh T: for a reference type default(T) is null, so new T()
            // is built, while a value type's default is returned as is.
            if (!XmlFileExists(filename))
                return default(T) != null ? default(T) : new T();

            return Load<T>(filename);
        }
        #endregion

        #region Saving
        public static void Save( XmlWriter writer, object obj )
        {
            // The serializer is built for the runtime type of obj, not the declared type.
            var serializer = new XmlSerializer( obj.GetType( ) );
            serializer.Serialize( writer, obj );
        }

        public static void Save( string elementName, XmlWriter writer, IXmlSerializable obj )
        {
            writer.WriteStartElement( elementName );
            obj.WriteXml( writer );
            writer.WriteEndElement( );
        }

        public static void Save( string filename, object obj )
        {
            var serializer = new XmlSerializer( obj.GetType( ) );

            filename = XmlFileName( filename );
            // Serializing to a temporary file first means an exception deletes only that file and
            // is rethrown, leaving the target untouched.
            string tmp = Path.GetTempFileName( );
            var sw = new StreamWriter( tmp );
            try
            {
                serializer.Serialize( sw, obj );
            }
            catch
            {
                sw.Close( );
                File.Delete( tmp );
                throw;
            }
            sw.Close( );
            // Only after a complete write is the old file removed and the temporary file moved to
            // its name.
            if (File.Exists( filename ))
                File.Delete( filename );
            File.Move( tmp, filename );
        }

        #endregion

        public static FileInfo[] GetDirectoryXmlFiles( string path )
        {
            var info = new DirectoryInfo( path );
            return info.GetFiles( "*.xml" );
        }

        #endregion
    }
}
