/*
 * Holds a package's file name, name, version and text content, and writes that content to XML
 * through EncodedStream instead of directly. The getter of EncodedStream compresses the UTF-8
 * bytes of Stream with GZip, puts the uncompressed byte count in front and returns the result as
 * base-64. The setter reverses those steps and stores the decoded text back into Stream. The
 * ShouldSerializeXXX methods leave empty values out of the XML, and the ResetXXX methods set each
 * value back to an empty string.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class PackageInfo
    {
        private string fileName       = string.Empty;
        private string name           = string.Empty;
        private string stream         = string.Empty;
        private string version        = string.Empty;
        /// <summary>
        /// GZIP compression of the <see cref="Stream"/> property encoded as a base-64 string.
        /// </summary>
        public string EncodedStream
        {
            get
            {
                // An empty or null Stream yields null here, which agrees with
                // ShouldSerializeEncodedStream returning false.
                var content = this.Stream;
                if (string.IsNullOrEmpty(content))
                    return null;

                // Convert the package content to bytes 
                var buffer = Encoding.UTF8.GetBytes(content);

                // GZip the bytes...
                using (var memoryStream = new MemoryStream())
                {
                    // leaveOpen is true so that disposing the GZipStream flushes its last
                    // compressed block into memoryStream without closing memoryStream before
                    // ToArray reads it.
                    using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
                    {
                        gzipStream.Write(buffer, 0, buffer.Length);
                    }

                    memoryStream.Position = 0;
                    byte[] compressed = memoryStream.ToArray();

                    // Prepend the GZip bytes with an integer representing the length of the raw data...
                    var b = new byte[compressed.Length + 4];
                    // The layout is four length bytes followed by the GZip data. For content of 3
                    // UTF-8 bytes that compresses to N bytes, b is N + 4 bytes long with 3 in the
                    // first four. BitConverter writes that count in the machine's byte order, and
                    // the setter reads it back the same way.
                    Buffer.BlockCopy(compressed, 0, b, 4, compressed.Length);
                    Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, b, 0, 4);

                    return Convert.ToBase64String(b);
                }
            }
            set
            {
                // A null or empty value leaves Stream as it was instead of clearing it.
                if (string.IsNullOrEmpty(value))
                    return;

                // Convert the encoded content into bytes 
                byte[] encoded = Convert.FromBase64String(value);

                using (var memoryStream = new MemoryStream())
                {
                    // The first four bytes give the uncompressed byte count, which limits how much
                    // is read back below. A count of zero gives an empty Stream.
                    int offset = BitConverter.ToInt32(encoded, 0);
                    if (offset < 0)
                        throw new InvalidDataException("The package content has an invalid length.");

                    // Only the bytes after the four-byte length prefix are GZip data.
                    memoryStream.Write(encoded, 4, encoded.Length - 4);
                    memoryStream.Position = 0;

                    using (var output = new MemoryStream())
                    {
                        using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                        {
                            var chunk = new byte[4096];
                            int remaining = offset;
                            int read;
                            // Reads chunks of at most 4096 bytes until the count from the prefix
                            // is reached or the GZip data ends, whichever comes first. If the data
                            // ends early, Stream gets only what was read.
                            while (remaining > 0 && (read = gzipStream.Read(chunk, 0, Math.Min(chunk.Length, remaining))) > 0)
                            {
                                output.Write(chunk, 0, read);
                                remaining -= read;
                            }
                        }

                        // GetBuffer can return an array longer than the written data, so decoding
                        // is limited to output.Length.
                        this.Stream = Encoding.UTF8.GetString(output.GetBuffer(), 0, (int)output.Length);
                    }
                }
            }
        }
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }
        public string Name
        {
            get 
            { 
                return this.name; 
            }
            set 
            {
                this.name = value;
            }
        }
        /// <summary>
        /// Not written to XML itself, because EncodedStream carries this content in compressed
        /// form.
        /// </summary>
        [XmlIgnore]
        public string Stream
        {
            get 
            { 
                return this.stream; 
            }
            set 
            {
                this.stream = value;
            }
        }
        public string Version
        {
            get 
            { 
                return this.version; 
            }
            set 
            {
                this.version = value;
            }
        }

        #region ResetXXX Methods

        public void ResetEncodedStream()
        {
            this.ResetStream();
        }
        public void ResetFileName()
        {
            this.FileName = string.Empty;
        }
        public void ResetName()
        {
            this.Name = string.Empty;
        }
        public void ResetStream()
        {
            this.Stream = string.Empty;
        }
        public void ResetVersion()
        {
            this.Version = string.Empty;
        }

        #endregion

        #region ShouldSerializeXXX Methods

        /// <summary>
        /// EncodedStream is written only when Stream has content.
        /// </summary>
        public bool ShouldSerializeEncodedStream()
        {
            return this.ShouldSerializeStream();
        }
        public bool ShouldSerializeFileName()
        {
            return !String.IsNullOrEmpty(this.FileName);
        }
        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(this.Name);
        }
        public bool ShouldSerializeStream()
        {
            return !String.IsNullOrEmpty(this.Stream);
        }
        public bool ShouldSerializeVersion()
        {
            return !String.IsNullOrEmpty(this.Version);
        }

        #endregion
    }
}
