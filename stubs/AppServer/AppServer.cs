// Stand-in for the application server, which can't be had here. It answers every operation of
// IKIgCingeWCF from what it is given and its own state; it has no database and runs no SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KIgCingeBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IKIgCingeWCF
    {
        private static string[] companies = new string[0];
        // Kept for the whole server, not per session.
        private static readonly Dictionary<string, object> deltas = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        private string user;
        private string company;

        /// <summary>
        /// Hosts the stand-in at net.tcp://localhost:PORT/IKIgCingeWCF, one instance per client session.
        /// </summary>
        public static ServiceHost Host(int port, string[] companyCodes)
        {
            companies = companyCodes;
            ServiceHost host = new ServiceHost(typeof(AppServer));
            host.AddServiceEndpoint(typeof(IKIgCingeWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IKIgCingeWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Host(int.Parse(args[0]), args.Skip(1).ToArray());
            Console.WriteLine("AppServer listening on port " + args[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        private void Received(string operation)
        {
            Console.WriteLine(operation + " " + user);
            if (user == null)
            {
                throw new FaultException("Se requiere iniciar sesión");
            }
        }

        private static object Item(object[] data, int index)
        {
            return data != null && data.Length > index ? data[index] : null;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + Item(pDataIN, 0));
            string name = Item(pDataIN, 0) as string;
            string password = Item(pDataIN, 1) as string;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                pDataOUT = new object[0];
                pStError = "Usuario o clave inválidos";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Received("Generic");
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Received("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Received("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Received("BuscarPathProgramaArreglo");
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
            {
                pDataOUT[i] = pArrPrograma[i] + ".exe";
            }
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Received("GenerarRMT");
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Received("AsignaEmpresa");
            string code = Item(pDataIN, 0) as string;
            if (Array.IndexOf(companies, code) < 0)
            {
                throw new FaultException("Empresa desconocida: " + code);
            }
            company = code;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Received("EjecutarSQL");
            string statement = Item(pDataIN, 0) as string;
            if (string.IsNullOrEmpty(statement))
            {
                pDataOUT = new object[0];
                pStError = "Sentencia SQL vacía";
                return 1;
            }
            pDataOUT = new object[] { statement, company };
            pStError = "";
            return 0;
        }

        public int CargarEmpresas(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Received("CargarEmpresas");
            pDataOut = companies.ToArray<object>();
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Received("AS_ApplyUpdates " + ProviderName);
            lock (deltas)
            {
                deltas[ProviderName] = Delta;
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Received("AS_GetRecords " + ProviderName);
            RecsOut = Params == null ? 0 : Params.Length;
            lock (deltas)
            {
                object delta;
                deltas.TryGetValue(ProviderName, out delta);
                return delta;
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Received("AS_DataRequest " + ProviderName);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Received("AS_GetProviderNames");
            lock (deltas)
            {
                return string.Join(";", deltas.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Received("AS_GetParams " + ProviderName);
            lock (parameters)
            {
                object kept;
                parameters.TryGetValue(ProviderName, out kept);
                return kept;
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Received("AS_RowRequest " + ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Received("AS_Execute " + ProviderName);
            lock (parameters)
            {
                parameters[ProviderName] = Params;
            }
        }
    }
}
