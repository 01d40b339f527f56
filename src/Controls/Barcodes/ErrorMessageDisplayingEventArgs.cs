using System;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Represents the data that is passed to the ErrorMessageDisplaying event handler.
    /// </summary>
    public class ErrorMessageDisplayingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorMessageDisplayingEventArgs"/> class.
        /// </summary>
        /// <param name="errorMessage">The message that the barcode displays.</param>
        public ErrorMessageDisplayingEventArgs(string errorMessage)
        {
            // This is set only here; the property has no setter, so a handler can read the message
            // but cannot replace it.
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the message that the barcode displays.
        /// </summary>
        public string ErrorMessage { get; }
    }
}
