// Plain stand-in for the application server behind IKGnDsplaWCF, run under Mono: it keeps each provider's rows in
// memory and answers the other calls simply, so that KGnDspla can be run and tested without the real server.
// Start: mono AppServer.exe PORT USER PASSWORD
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using KGnDsplaBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    class Server : IKGnDsplaWCF
    {
        class Provider { public List<object> Rows = new List<object>(); public object Params; }

        public static string User, Password;
        static readonly Dictionary<string, Provider> Providers = new Dictionary<string, Provider>();
        bool logged;

        static string Show(object value)
        {
            var array = value as object[];
            return array == null ? Convert.ToString(value) : "[" + string.Join(", ", array.Select(Show)) + "]";
        }

        static void Log(string operation, params object[] args)
        {
            Console.WriteLine(operation + "(" + string.Join(", ", args.Select(Show)) + ")");
        }

        void Start(string operation, params object[] args)
        {
            Log(operation, args);
            if (!logged) throw new FaultException("Sesión no iniciada");
        }

        static Provider Find(string name, bool create)
        {
            Provider provider;
            if (!Providers.TryGetValue(name, out provider))
            {
                if (!create) throw new FaultException("Proveedor desconocido: " + name);
                Providers[name] = provider = new Provider();
            }
            return provider;
        }

        static int Echo(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "";
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0]))) { pStError = "Datos de entrada vacíos"; return 1; }
            pDataOUT = pDataIN;
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Start("AS_ApplyUpdates", ProviderName, Delta, MaxErrors);
            lock (Providers) Find(ProviderName, true).Rows.AddRange((object[])Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Start("AS_GetRecords", ProviderName, Count, Options, CommandText, Params);
            lock (Providers)
            {
                var provider = Find(ProviderName, false);
                provider.Params = Params;
                var rows = (Count < 0 ? provider.Rows : provider.Rows.Take(Count)).ToArray();
                RecsOut = rows.Length;
                return rows;
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data) { Start("AS_DataRequest", ProviderName, Data); return Data; }

        public object AS_GetProviderNames()
        {
            Start("AS_GetProviderNames");
            lock (Providers) return Providers.Keys.ToArray<object>();
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Start("AS_GetParams", ProviderName);
            lock (Providers) return Find(ProviderName, false).Params;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) { Start("AS_RowRequest", ProviderName, Row, RequestType); return Row; }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Start("AS_Execute", ProviderName, CommandText, Params);
            lock (Providers) Find(ProviderName, true).Params = Params;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Log("ProgramLogin", pDataIN);
            logged = Convert.ToString(pDataIN[0]) == User && Convert.ToString(pDataIN[1]) == Password;
            pDataOUT = logged ? new object[] { User } : null;
            pStError = logged ? "" : "Usuario o contraseña incorrectos";
            return logged ? 0 : 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT) { Start("Generic", pDataIN); pDataOUT = pDataIN; return pDataIN.Length; }

        public DateTime BuscarFechaServidor() { Start("BuscarFechaServidor"); return DateTime.Now; }

        public void ActualizarSalidas(string pStCodProg) { Start("ActualizarSalidas", pStCodProg); }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Start("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN) { Start("GenerarRMT", pDataIN); return pDataIN.Length; }

        public void AsignaEmpresa(object[] pDataIN) { Start("AsignaEmpresa", pDataIN); }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) { Start("EjecutarSQL", pDataIN); return Echo(pDataIN, out pDataOUT, out pStError); }

        public int SendNotificationEmail(object[] pDataIN, out object[] pDataOUT, out string pStError) { Start("SendNotificationEmail", pDataIN); return Echo(pDataIN, out pDataOUT, out pStError); }

        public int SendFileToInterface(object[] pDataIN, out object[] pDataOUT, out string pStError) { Start("SendFileToInterface", pDataIN); return Echo(pDataIN, out pDataOUT, out pStError); }
    }

    // Mono ignores [ServiceKnownType(typeof(object[]))] on synchronous operations: the serializer is told of it here.
    class KnownArrays : DataContractSerializerOperationBehavior
    {
        public KnownArrays(OperationDescription operation) : base(operation) { }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, knownTypes.Concat(new[] { typeof(object[]) }));
        }
    }

    // Mono's own fault reply has no RelatesTo and cannot write an empty code, so the client would wait for its timeout.
    class Faults : IErrorHandler
    {
        public bool HandleError(Exception error) { return true; }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            var code = new FaultCode("Sender", "http://www.w3.org/2003/05/soap-envelope");
            fault = Message.CreateMessage(version, MessageFault.CreateFault(code, error.Message), "http://www.w3.org/2005/08/addressing/soap/fault");
            fault.Headers.RelatesTo = OperationContext.Current.IncomingMessageHeaders.MessageId;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            Server.User = args[1];
            Server.Password = args[2];
            var address = "net.tcp://localhost:" + args[0] + "/IKGnDsplaWCF";
            var host = new ServiceHost(typeof(Server));
            var endpoint = host.AddServiceEndpoint(typeof(IKGnDsplaWCF), new NetTcpBinding(SecurityMode.None), address);
            foreach (var operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownArrays(operation));
            }
            host.Open();
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers) dispatcher.ErrorHandlers.Add(new Faults());
            Console.WriteLine("Escuchando en " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
