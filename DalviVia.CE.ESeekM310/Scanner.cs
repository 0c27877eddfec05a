using System;
using System.IO.Ports;
using DalviVia.CE.Scanner;

namespace DalviVia.CE.ESeekM310
{
   /// <summary>
   /// Represents the barcode reader of E-Seek M310
   /// </summary>
   public sealed class Scanner: SerialPort, IScanner
   {
      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      public Scanner() : base("COM2")
      {
         // Port settings are applied before Open; construction fails if COM2 is missing or already
         // held.
         try
         {
            BaudRate = 9600;
            Parity = Parity.None;
            DataBits = 8;
            StopBits = StopBits.One;
            Open();
         }
         catch(Exception ex)
         {
            // Any failure while configuring or opening surfaces as ScannerException with the
            // original as inner exception.
            throw new ScannerException("Cannot open COM port", ex);
         }
      }

      #endregion

      #region IScanner Members

      /// <summary>
      /// Checks if the scanner is a virtual scanner
      /// </summary>
      public bool IsVirtual
      {
         // This is the physical reader, so it always reports false.
         get { return false; }
      }

      /// <summary>
      /// Closes the port
      /// </summary>
      void IScanner.Close()
      {
         // The explicit IScanner members wrap port exceptions in ScannerException so callers catch
         // a single type.
         try
         {
            base.Close();
         }
         catch (Exception ex)
         {
            throw new ScannerException("Cannot close COM port", ex);
         }
      }
      
      /// <summary>
      /// Checks the number of bytes that exists in the read buffer
      /// </summary>
      int IScanner.BytesToRead
      {
         get 
         { 
            try
            {
               // Throws if the port has been closed, which is then rethrown as ScannerException.
               return base.BytesToRead; 
            }
            catch (Exception ex)
            {
               throw new ScannerException("Cannot check read buffer", ex);
            }
         }
      }

      /// <summary>
      /// Reads the existing content of the buffer
      /// </summary>
      /// <returns>Returns string</returns>
      string IScanner.ReadExisting()
      {
            try
            {
               // Returns whatever text is buffered now without waiting, possibly an empty string
               // or a partial barcode.
               return base.ReadExisting();
            }
            catch (Exception ex)
            {
               throw new ScannerException("Cannot read text", ex);
            }
         }
      #endregion
   }
}
