namespace mivarex {
    /// <summary>
    /// DataPair... used to show information with a title i.e. on charges page
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataPair<T>
        where T : class {
        // initializes a new instance of the DataPair class
        public DataPair(T title, T value) {
            // Both members share the type T, so a title and its value are stored as the same
            // reference type; nothing here checks either for null.
            Title = title;
            Value = value;
        }

        // the (display) title of the value i.e. Name
        public T Title { get; private set; }
        
        // the value to be shown i.e. eftpos
        public T Value { get; private set; }
    }

     /// <summary>
    /// DataPair... used to show information with a title i.e. on keypad page
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TT"></typeparam>
    public class DataPair<T, TT>
        where T : class
        where TT : struct {
        // initializes a new instance of the DataPair class
        public DataPair(T title, TT value) {
            // TT is constrained to a value type, so Value always holds a value and can never be
            // null.
            Title = title;
            Value = value;
        }
        
        // the (display) Title of the value i.e. total
        public T Title { get; private set; }
        
        // the value to be shown i.e. 34.4
        public TT Value { get; private set; }
    }
}
