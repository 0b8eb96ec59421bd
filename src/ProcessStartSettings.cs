/*
 * Holds the executable, parameters and working directory of a program to launch as three plain
 * mutable strings, with no validation or defaults.
 */
namespace alleBex
{
    internal class ProcessStartSettings
    {
        private string executable;
        private string parameters;
        private string workingDirectory;

        /// <summary>
        /// Sets nothing, so each property reads null until it is assigned.
        /// </summary>
        public ProcessStartSettings()
        {
        }

        public string Executable
        {
            get
            {
                return this.executable;
            }
            set
            {
                this.executable = value;
            }
        }

        /// <summary>
        /// Arguments are kept as one string rather than a list.
        /// </summary>
        public string Parameters
        {
            get
            {
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }

        public string WorkingDirectory
        {
            get
            {
                return this.workingDirectory;
            }
            set
            {
                this.workingDirectory = value;
            }
        }
    }
}
