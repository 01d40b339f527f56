using System;
using Infragistics.Portable.Runtime;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Represents the data that is passed to the <see cref="DataChanged1DBarcodeEvent"/> event handler.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        private String _newData;
        /// <summary>
        /// Initializes a new instance of the <see cref="DataChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newData">The new value of the <see cref="XamGridBarcode.TextBlockContent"/>.</param>
        public DataChangedEventArgs(String newData)
            : base()
        {
            // A null newData is not rejected and passes through to NewData unchanged.
            this.NewData = newData;
        }
        
        /// <summary>
        /// Gets the actual value of the <see cref="XamGridBarcode.TextBlockContent"/>.
        /// </summary>
        [DontObfuscate]
        public String NewData 
        {
            get { return this._newData; }
            // The private setter makes NewData read-only after construction, so every handler sees
            // the same value.
            private set { this._newData = value; }
        }
    }
}
