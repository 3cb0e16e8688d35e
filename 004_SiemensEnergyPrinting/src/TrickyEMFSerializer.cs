/*
 * Turns a GDI+ Metafile into the raw bytes of its enhanced metafile using gdi32 calls.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// Summary description for TrickyEMFSerializer.
    /// </summary>
    internal class TrickyEMFSerializer
    {
        [DllImport("gdi32")]
        public static extern int GetEnhMetaFileBits(int hemf, int cbBuffer, byte[] lpbBuffer);
        [DllImport("gdi32")]
        public static extern bool DeleteEnhMetaFile(int hemf);
        [DllImport("gdi32")]
        public static extern IntPtr SetEnhMetaFileBits(int cbBuffer, byte [] lpBuffer);

        public static byte[] DoTheTrick(Metafile mf)
        {
            // Works on a clone because GetHenhmetafile leaves the Metafile it is called on
            // unusable, so the caller's object stays intact.
            mf = mf.Clone() as Metafile;
            IntPtr emfHandle = mf.GetHenhmetafile();
            // A zero size and a null buffer ask only for the number of bytes needed, so the buffer
            // can be sized exactly.
            int emfSize = GetEnhMetaFileBits(emfHandle.ToInt32(), 0, null);

            // create buffer to hold EMF bits
            byte[] emfBits = new byte[emfSize];

            // initialize the array with the EMF bits
            int NumBits = GetEnhMetaFileBits(emfHandle.ToInt32(), emfSize, emfBits);
            if (NumBits <= 0)
            {
                throw new SystemException("DoTheTrick.GetEnhMetaFileBits");
            }

            // deallocate the emf handle
            if (!DeleteEnhMetaFile(emfHandle.ToInt32()))
            {
                throw new SystemException("DoTheTrick.DeleteEnhMetaFile");
            }

	             return emfBits;
	         }
	     }
}
