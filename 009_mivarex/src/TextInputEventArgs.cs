using System;

namespace mivarex {
    /// <summary>
    /// Generic Event argument class for text changing events
    /// </summary>
    public class TextInputEventArgs : EventArgs {
        // initializes a new instance of the TextInputEventArgs class
        public TextInputEventArgs(string text) {
            // The text is stored as passed, so handlers may receive null or an empty string.
            TextInput = text;
        }

        // the (changing) Text property value
        public string TextInput { get; private set; }
    }
}
