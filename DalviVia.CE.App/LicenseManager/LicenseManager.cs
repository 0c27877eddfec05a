/*
 * Declares the edition name constants, the selectable license algorithms, and a provider contract.
 * A provider lists its editions, builds a character sequence from input characters for an edition,
 * and reports algorithm support per edition.
 */
using System.Collections.Generic;

namespace DalviVia.CE.App.LicenseManager
{
    public static class ProductEditions
    {
        public const string General = "General";
        public const string Plus = "Plus";
    }

    public enum LicenseAlgorithm
    {
		Base,
		KeyXor,
    }

    public interface ILicenseProvider
    {
        IEnumerable<string> ProductEditions { get; }
        IEnumerable<char> GenerateSequence(IEnumerable<char> chars, string edition);
        bool IsAlgorithmSupported(LicenseAlgorithm algorithm, string edition);
    }

}
