/*
 * Holds a software version object and two integer values, alfa and beta, both starting at zero, as
 * plain read/write properties with no checks.
 */
namespace checkhelp2.Common
{
    public class ActualSWVersion
    {
        private SWVersion.SWVersion software_version = new SWVersion.SWVersion();
        public SWVersion.SWVersion Software_Version
        {
            get { return software_version; }
            set { software_version = value; }
        }

        int alfa_version = 0;
        public int Alfa_Version
        {
            get { return alfa_version; }
            set { alfa_version = value; }
        }

        int beta_version = 0;
        public int Beta_Version
        {
            get { return beta_version; }
            set { beta_version = value; }
        }
    }
}
