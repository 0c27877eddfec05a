/*
 * Gives the shared license manager its two edition names and a per-edition character filter; both
 * methods throw ArgumentException for an unknown edition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalviVia.CE.App.LicenseManager;

namespace VeriScanCE.App
{
    public class LicenseProvider
        : ILicenseProvider
    {
        private readonly string[] _editions = new string[] {"General", "Plus"};

        public IEnumerable<string> ProductEditions
        {
            get { return _editions; }
        }

        public IEnumerable<char> GenerateSequence(IEnumerable<char> chars, string edition)
        {
            if(!_editions.Contains(edition))
            {
                throw new ArgumentException("Invalid product edition");
            }

            if(edition == "Plus")
            {
                // Keeps characters whose zero-based index n makes n+n² divisible by 3, so indexes
                // 0, 2, 3, 5, 6 are kept (n=1 gives 2 and is dropped, n=2 gives 6 and is kept).
                return chars.Where((c, n) => ((n + n * n) % 3 == 0));
            }
            else
            {
                // Keeps the odd indexes 1, 3, 5, which is every second character starting from the
                // second.
                return chars.Where((c, n) => ((1 + n) % 2 == 0));
            }
        }

        public bool IsAlgorithmSupported(LicenseAlgorithm algorithm, string edition)
        {
            if(!_editions.Contains(edition))
            {
                throw new ArgumentException("Invalid product edition");
            }
            return true;
        }
    }
}
