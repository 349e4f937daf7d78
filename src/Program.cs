using System.ServiceProcess;

namespace PriviRo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Only this service is hosted, and Run blocks until the service control manager stops
            // it.
            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[]
			{
				new LordaniaYazilimTimer()
			};
            ServiceBase.Run(servicesToRun);
        }
    }
}
