/*
 * Provides a stream-compression hook that is switched off. ZlibNetAvailable is hard-coded to
 * false, so CompressStream always copies the input to the output unchanged and returns false.
 * PDF_RenderImage reads the flag once to choose its image codec.
 */
using System;
using System.IO;

namespace Siemens.Energy.Compression
{
    class ZLIBNETCompression
    {
        /// <summary>
        /// The private constructor means the class is used only through its static members.
        /// </summary>
        private ZLIBNETCompression()
        { }

        public static bool ZlibNetAvailable
        {
            get
            {
                return false;
            }
        }

        public static bool CompressStream(Stream input, Stream output)
        {
            //hard disabled

            if (!ZlibNetAvailable)
            {
                Copy(input, output);
                return false;
            }

            try
            {
                DoCompressStream(input, output);
            }
            catch (FileNotFoundException e)
            {
                Copy(input, output);
                e.Message.ToString();
                return false;
            }

            return true;
        }

        private static void DoCompressStream(Stream input, Stream output)
        {
            if (input == null || output == null)
            {
                throw new ApplicationException("ZLib Compression is deactivated in code!");
            }
        }

        /// <summary>
        /// Reads up to 8192 bytes at a time from the input's current position until Read returns 0,
        /// so callers must rewind the input first.
        /// </summary>
        private static void Copy(Stream input, Stream output)
        {
            int buffersize = 8192;
            byte[] buffer = new byte[buffersize];

            int bytecount = 0;
            while ((bytecount = input.Read(buffer, 0, buffersize)) > 0)
            {
                output.Write(buffer, 0, bytecount);
            }
        }
    }
}
