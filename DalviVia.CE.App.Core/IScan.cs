namespace DalviVia.CE.App.Core
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The scan interface.
    /// </summary>
    public interface IScan
    {
        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        DateTime TimeStamp { get; }

        /// <summary>
        /// Gets a value indicating whether is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// The card parsed from the scan text.
        /// </summary>
        ICard Card { get; }

        /// <summary>
        /// Gets the list of properties.
        /// </summary>
        Dictionary<string, object> Properties { get; }
    }
}
