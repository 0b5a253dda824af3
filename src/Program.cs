using System;
using System.Configuration;
using System.ServiceModel.Web;
using System.Threading;

namespace BELLENO
{
    // Hosts Service1 as IIS does in production (BELLENO/Service1.svc), at the address in App.config.
    public class Program
    {
        static void Main()
        {
            WebServiceHost host = Start();
            Console.WriteLine("BELLENO listening at " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static WebServiceHost Start()
        {
            WebServiceHost host = new WebServiceHost(typeof(Service1), new Uri(ConfigurationManager.AppSettings["address"]));
            host.Open();
            return host;
        }
    }
}
