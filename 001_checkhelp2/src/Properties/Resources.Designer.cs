namespace checkhelp2.Properties
{
    /// <summary>The program's resources: its icon and strings (read by name through Program.GetString).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("checkhelp2.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon checkhelp
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("checkhelp"); }
        }
    }
}
