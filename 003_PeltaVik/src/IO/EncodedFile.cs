/*
 * Reads and writes whole text files, or text held in a MemoryStream, using an encoding remembered
 * on each instance as an EncodingTypeEx value. A new instance starts with
 * FileSettings.Instance.DefaultEncodingType, and the Encoding property converts that type to and
 * from an Encoding through EncodingEx. A read lets a byte order mark override the chosen encoding,
 * then stores the detected encoding so a later write on the same instance uses it. The static
 * helpers build a throwaway instance for each call, so any encoding detected during their read is
 * not kept.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using log4net;
using PeltaVik.Text;

namespace PeltaVik.IO
{
    /// <summary>
    /// Summary description for EncodedFile.
    /// </summary>
    public class EncodedFile
    {
        #region fields (5) 

        /// <summary>
        /// indicates the encoding type.
        /// </summary>
        private EncodingTypeEx encodingType;
        
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion fields 

        #region construction (1) 

        /// <summary>
        /// Reading FileSettings.Instance here loads or creates the settings object the first time
        /// an instance is constructed.
        /// </summary>
        public EncodedFile() { this.ResetEncodingType(); }

        #endregion construction 

        #region methods (6) 

        #region public methods (14) 

        public static StreamWriter CreateText(string fileName)
        {
            // The false argument overwrites an existing file instead of appending to it.
            return new StreamWriter(fileName, false, FileSettings.Instance.DefaultEncoding);
        }

        public static string ReadText(string fileName)
        {
            EncodedFile file = new EncodedFile();
            file.FileName = fileName;
            return (file.ReadText());
        }

        public static string ReadText(string fileName, Encoding encoding)
        {
            EncodedFile file = new EncodedFile();
            file.FileName = fileName;
            // A null encoding goes through the Encoding setter, which resets the instance to the
            // settings default.
            file.Encoding = encoding;
            return (file.ReadText());
        }

        public static void WriteText(string fileName, string text)
        {
            EncodedFile file = new EncodedFile();
            file.FileName = fileName;
            file.WriteText(text);
        }

        public static void WriteText(string fileName, Encoding encoding, string text)
        {
            EncodedFile file = new EncodedFile();
            file.FileName = fileName;
            file.Encoding = encoding;
            file.WriteText(text);
        }

        public string ReadText()
        {
            return (InternalReadText(null, Encoding));
        }

        public string ReadText(Encoding encoding)
        {
            return (InternalReadText(null, encoding));
        }

        public string ReadText(MemoryStream memoryStream)
        {
            return (InternalReadText(memoryStream, Encoding));
        }

        public string ReadText(MemoryStream memoryStream, Encoding encoding)
        {
            return (InternalReadText(memoryStream, encoding));
        }

        public void ResetEncodingType()
        {
            EncodingType = FileSettings.Instance.DefaultEncodingType;
        }

        /// <summary>
        /// XmlSerializer honours ShouldSerialize methods, so EncodingType is written only when it
        /// differs from the settings default.
        /// </summary>
        public bool ShouldSerializeEncodingType()
        {
            return !(FileSettings.Instance.DefaultEncodingType == EncodingType);
        }

        public void WriteText(string text)
        {
            InternalWriteText(text, null);
        }

        public void WriteText(string text, Encoding encoding)
        {
            InternalWriteText(text, encoding);
        }

        #endregion public methods 

        #region protected methods (2)

        protected string InternalReadText(MemoryStream memoryStream, Encoding encoding)
        {
            string text = string.Empty;
            StreamReader mtr = null;
            try
            {
                // A non-null encoding is stored on the instance before the stream opens, so it
                // stays set even when opening or reading throws. Null keeps the current encoding.
                if (encoding != null)
                {
                    Encoding = encoding;
                }
                if (null != memoryStream)
                {
                    // The true argument lets a byte order mark in the data win over Encoding.
                    // Without a mark, the given encoding is used.
                    mtr = new StreamReader(memoryStream, Encoding, true);
                }
                else
                {
                    mtr = new StreamReader(this.FileName, Encoding, true);
                }
                text = mtr.ReadToEnd();
                // CurrentEncoding reflects any detected byte order mark only after reading, so it
                // is copied back here to carry the detected encoding into later writes.
                Encoding = mtr.CurrentEncoding;
            }
            finally
            {
                // Closing the reader also closes the underlying stream, including a MemoryStream
                // passed in by the caller.
                if (null != mtr) { mtr.Close(); }
            }

            return (text);
        }

        protected void InternalWriteText(string text, Encoding encoding)
        {
            StreamWriter mtw = null;
            try
            {
                if (encoding != null)
                {
                    // As with reading, a non-null encoding replaces the instance's encoding for
                    // this call and for later ones.
                    Encoding = encoding;
                }
                // FileName must be set first. The false argument truncates an existing file.
                mtw = new StreamWriter(FileName, false, Encoding);
                mtw.Write(text);
            }
            finally
            {
                if (null != mtw) { mtw.Close(); }
            }

            return;
        }

        #endregion protected methods 

        #endregion methods 

        #region properties (4) 

        [Browsable(false)]
        [XmlIgnore]
        public Encoding Encoding
        {
            // Recomputed from EncodingType on every get, so the two properties cannot disagree.
            get { return (EncodingEx.GetEncoding(EncodingType)); }
            set
            {
                if (value != null)
                {
                    // The value is kept only as an EncodingTypeEx, so the XmlIgnore'd Encoding is
                    // persisted solely through EncodingType.
                    EncodingType = EncodingEx.GetEncodingType(value);
                }
                else
                {
                    ResetEncodingType();
                }
            }
        }

        [Browsable(false)]
        public EncodingTypeEx EncodingType
        {
            get { return encodingType; }
            set
            {
                if (value != encodingType)
                {
                    encodingType = value;
                }
            }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        /// <summary>
        /// Starts empty rather than null, so a read or write before FileName is set fails when the
        /// stream is opened.
        /// </summary>
        private string fileName = string.Empty;

        #endregion properties 
    }
}
