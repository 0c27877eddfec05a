/*
 * Serves one fixed text as scanner input: every read returns the same whole string and nothing is
 * consumed, so BytesToRead always reports its full length.
 */
using System;

namespace DalviVia.CE.Scanner
{
    public class VirtualScanner : IScanner
    {
        private readonly Random random;
        private const string TEXT = "3101001524$J119K0B2989J07KW74B]M%KSTOPEKA^SAMPLE$LEARNERS$PERMIT^123 SOME ST.^?;636022000003134=070419750908=?%" +
                                    "1012345      B  J            M601190UNKPNK            ?";
        private int _count = 0;

        public VirtualScanner()
        {
            random = new Random();
        }

        public bool IsVirtual
        {
            get { return true; }
        }

        public int BytesToRead
        {
            // Each call adds one to _count and returns the fixed length, which is never zero.
            get
            {
                _count++;
                return TEXT.Length;
            }
        }

        public string ReadExisting()
        {
            return TEXT;
        }

        public void Close()
        {
        }
    }
}
