/*
 * Records one card scan: the scanned text, the time of the scan and an optional parsed card, plus
 * an empty property bag that callers can fill. The shorter constructors pass null for the card or
 * DateTime.Now for the time, and all of them finish in the four-argument constructor.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using System.Collections.Generic;

    public sealed class CardScan : IScan
    {
        public readonly DateTime ScanTime;
        private readonly string text;
        private readonly Card card;

        internal Card Card
        {
            get { return card; }
        }


        public CardScan(string text)
            : this(null, DateTime.Now, text)
        {
        }

        public CardScan(DateTime scanTime, string text)
            : this(null, scanTime, text)
        {
        }

        public CardScan(Card card, string text)
            : this(card, DateTime.Now, text)
        {
        }

        public CardScan(Card card, DateTime scanTime, string text)
        {
            // A null card leaves the field null, so IsValid is false for scans built without a
            // card.
            if (card != null)
            {
                this.card = card;
            }

            ScanTime = scanTime;
            this.text = text;
            Properties = new Dictionary<string, object>();
        }

        public DateTime TimeStamp
        {
            get { return ScanTime; }
        }

        /// <summary>
        /// True only when a card is present and its ID is neither null nor empty.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return Card != null && !string.IsNullOrEmpty(Card.ID);
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// The explicit interface member returns the same card object as the internal Card
        /// property.
        /// </summary>
        ICard IScan.Card
        {
            get
            {
                return card;
            }
        }

        public Dictionary<string, object> Properties
        {
            get;
            private set;
        }
    }
}
