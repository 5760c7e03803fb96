namespace mivarex
{
    /// <summary>
    /// One name/value attribute handed to a restyled control as context.
    /// </summary>
    public class ControlAttribute
    {
        public ControlAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
