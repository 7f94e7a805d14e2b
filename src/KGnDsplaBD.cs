/*
 * Exposes a COM-visible object that forwards COM client calls to a session-based WCF service. It
 * converts COM variants such as DBNull into the object[] shapes the service contract expects, and
 * it turns WCF errors into COMException. Clients call Set_Appserver first to open a channel, then
 * ProgramLogin, whose input is stored so the login can be replayed. On a CommunicationException,
 * and in some methods a TimeoutException, InicializaServer rebuilds the channel from the stored
 * server and port, logs in again and repeats the call once. Dispose closes the channel, or aborts
 * it if it has faulted.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace KGnDsplaBD
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identifier, so changing it breaks
    /// clients registered against the current one.
    /// </summary>
    [Guid("E86C534B-631D-4EEF-BCCF-6694BBC4D5F3"), ComVisible(true)]
    public interface IKGnDspla
    { 
        //cada metodo que programo, hacerlo aca publico para que me salga en el autocompletado
         void Set_Appserver(string server, string port);
         /// <summary>
         /// Parameters are typed object because COM passes arrays as variants; each implementation
         /// casts them to object[] before calling the service.
         /// </summary>
         int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
         int Generic(object pDataIN, out object pDataOUT);
         System.DateTime BuscarFechaServidor();
         void ActualizarSalidas(string pStCodProg);
         void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
         int GenerarRMT(object pDataIN);
         void AsignaEmpresa(object pDataIN);
         int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
         int SendNotificationEmail(object pDataIN, out object pDataOUT, out string pStError); 
         int SendFileToInterface(object pDataIN, out object pDataOUT, out string pStError);//Envio de file a server
    }
    /// <summary>
    /// AutoDual generates a class interface covering every public member, including the IAppServer
    /// methods. The ProgId lets late-bound clients create the object by name.
    /// </summary>
    [Guid("3AA3D292-8EBF-4127-9BE3-7C221FE266F6"), ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KGnDsplaBD.KGnDspla")]
    public class KGnDspla : IKGnDspla, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Appended to exception type names when a communication or timeout error is reported, so
        /// the client sees the inactivity text instead of the WCF message.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        public KGnDspla()
        {
        }
        /// <summary>
        /// Replays the connect and login sequence using the values saved by Set_Appserver and
        /// ProgramLogin, so both must have run at least once. It throws only when the login returns
        /// 1. ProgramLogin itself turns communication and timeout errors into a return of 0, so in
        /// those cases InicializaServer returns normally and the caller's retry runs on the new
        /// channel.
        /// </summary>
        void InicializaServer()
        {
            Set_Appserver(g_server, g_port);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
        }
        /// <summary>
        /// The contract requires a session, so server-side state is bound to this channel;
        /// replacing it starts a new session, which is why reconnecting is always followed by a
        /// fresh login.
        /// </summary>
        ServiceReference.IKGnDsplaWCF com;
        public void Set_Appserver(string server, string port)
        {
            g_server = server;
            g_port = port;
            // Each call aborts the current channel, faulted or not, and replaces it with a new one.
            // The values are stored first so InicializaServer can rebuild the same connection later.
            if (com != null) ((System.ServiceModel.IClientChannel)(com)).Abort();
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKGnDsplaWCF>(server, port).Channel;
        }
        /// <summary>
        /// Holds the raw login input from the last ProgramLogin call, so InicializaServer can log
        /// in again with identical data.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// g_data_out and g_Txterror only receive the outputs of the replayed login; nothing else
        /// reads them.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Saved by Set_Appserver and reused by InicializaServer to rebuild the channel against the
        /// same endpoint.
        /// </summary>
        string g_server;
        string g_port;
        
        #region IAppServer Members
        void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A null result is returned as DBNull.Value so the COM caller receives a database-null
        /// variant rather than an empty reference.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so it is caught first; server
            // faults are reported as COMException without reconnecting. The retried call runs
            // inside the catch block, so an exception from the retry leaves the method unwrapped.
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null) { return DBNull.Value; } else { return result; }
            }
            catch (System.ServiceModel.FaultException f) { throw new System.Runtime.InteropServices.COMException(f.Message); }
            catch (System.ServiceModel.CommunicationException f) { this.InicializaServer(); object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (result == null) { return DBNull.Value; } else { return result; } }
            catch (TimeoutException f) { this.InicializaServer(); object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (result == null) { return DBNull.Value; } else { return result; } }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }
        }



        /// <summary>
        /// Normalizes COM inputs before the call. For example, a DBNull Params becomes "", is not
        /// an array, and is sent as the one-element array {""}; a null CommandText becomes "".
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null) { CommandText = ""; }
            if (Params is DBNull) { Params = ""; }
            object[] my_params;
            if (Params is object[] && !(Params is DBNull))
            {
                my_params = (object[])Params;
            }
            else
            {
                my_params = new object[1];
                my_params[0] = Params;
            }
            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref my_params, ref OwnerData);
                // The caller's Params is reset to "" after every successful call, so any values
                // the service writes back into my_params are not returned to the client.
                Params = "";
                return result;

            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { this.InicializaServer(); object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref my_params, ref OwnerData); Params = ""; return result; }
            catch (TimeoutException ex) { this.InicializaServer(); object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref my_params, ref OwnerData); Params = ""; return result; }
            catch (System.Exception ex) { throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Any non-DBNull Data is cast to object[] outside the try block, so a non-array value
        /// raises InvalidCastException directly instead of a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] my_data;
            if (!(Data is DBNull))
            {
                my_data = (object[])Data;
            }
            else
            {
                my_data = new object[1];
                my_data[0] = "";
            }

            try
            {
                // A CommunicationException triggers a reconnect and login, then a single repeat of
                // this call.
                return com.AS_DataRequest(ProviderName, my_data);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { this.InicializaServer(); return com.AS_DataRequest(ProviderName, my_data); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { this.InicializaServer(); return com.AS_GetProviderNames(); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }

        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { this.InicializaServer(); return com.AS_GetParams(ProviderName, ref OwnerData);  }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { this.InicializaServer(); return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Every failure, including communication errors, becomes a COMException; there is no
        /// reconnect or retry here.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message);}
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }
        }

        #endregion

        #region Funciones esenciales para la comunicación
        /// <summary>
        /// The input is stored before the cast, so even a login that fails is the one
        /// InicializaServer replays later.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
              
                object[] my_data_in = (object[])p_data_in;
           
                object[] my_data_out;
             
                int pOut = com.ProgramLogin(my_data_in, out my_data_out, out p_txtError);
                
                p_data_out = my_data_out;
               
                return pOut;
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { p_data_out = 0; p_txtError = ex.Message; return 0; }
            catch (System.TimeoutException ex) { p_data_out = 0; p_txtError = ex.Message; return 0; }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.Message); }
        }

        /// <summary>
        /// A DBNull input is sent as {""}. Any other value is cast to object[] before the try
        /// block, so a wrong type raises InvalidCastException unwrapped.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] my_data_in;
            if (pDataIN is DBNull)
            {
                my_data_in = new object[1];
                my_data_in[0] = "";
            }
            else
            {
                my_data_in = (object[])pDataIN;
            }

            try
            {
                object[] my_data_out;
                int pOut = com.Generic(my_data_in, out my_data_out);
               
                pDataOUT = my_data_out;
                
                
                return pOut; 
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException( fex.GetType().FullName + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); }

           
        }
        #endregion

        #region Métodos Heredados Tabla
        /// <summary>
        /// This and the following wrapper methods do not reconnect. Every error becomes a
        /// COMException, with two spaces between the type name and the message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {

            try
            {
                // The cast sits inside the try block, so a non-array argument surfaces as a
                // COMException naming System.InvalidCastException.
                object[] m_arrPrograma = (object[])pArrPrograma;           
                object[] my_data_out;

                com.BuscarPathProgramaArreglo(m_arrPrograma, pStParams, pStTipUsua, pStCodUsua, out my_data_out);

                pDataOUT = my_data_out;

            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }

        #endregion

        #region Métodos Propios

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // A null pDataIN casts to a null array and is passed to the service as null; a
                // non-array value fails the cast and is reported through the general catch.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
            
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }
        

        /// <summary>
        /// Retries on both communication errors and timeouts. Each catch block re-casts pDataIN and
        /// repeats the call after InicializaServer, so the out parameters come only from the
        /// successful attempt.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError) 
        {
            try
            {
                object[] my_data_in = (object[])pDataIN;
                object[] my_data_out;
                int valOut = com.EjecutarSQL(my_data_in, out my_data_out, out pStError);
                pDataOUT = my_data_out;
                return valOut; 
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) {
                // If the service is still unreachable, the repeated call throws from inside this
                // catch block and the exception reaches the caller as the raw WCF type.
                this.InicializaServer();
                object[] my_data_in = (object[])pDataIN;
                object[] my_data_out;
                int valOut = com.EjecutarSQL(my_data_in, out my_data_out, out pStError);
                pDataOUT = my_data_out;
                return valOut; 
            }
            catch (TimeoutException fex) {
                this.InicializaServer();
                object[] my_data_in = (object[])pDataIN;
                object[] my_data_out;
                int valOut = com.EjecutarSQL(my_data_in, out my_data_out, out pStError);
                pDataOUT = my_data_out;
                return valOut; 
            }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }

        /// <summary>
        /// Plain pass-through: the input is cast to object[], and the service's out array and error
        /// text are handed back unchanged.
        /// </summary>
        public int SendNotificationEmail(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] my_data_in = (object[])pDataIN;
                object[] my_data_out;
                int valOut = com.SendNotificationEmail(my_data_in, out my_data_out, out pStError);
                pDataOUT = my_data_out;
                return valOut;
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Close on a faulted WCF channel throws, so a faulted channel is aborted instead. If
        /// Set_Appserver never ran, com is null and nothing happens.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)(com)).State == System.ServiceModel.CommunicationState.Faulted)
                    ((System.ServiceModel.IClientChannel)(com)).Abort();
                else
                    ((System.ServiceModel.IClientChannel)(com)).Close();
            }
        }
        #endregion
        //agrupo otras sentencias para el flujo de envio de archivos a otros aplicativos
        public int SendFileToInterface(object pDataIN, out object pDataOUT, out string pStError)
        {
            // Same pattern as SendNotificationEmail: there is no reconnect, and a failure leaves
            // pDataOUT and pStError unset for the caller because the method throws.
            try
            {
                object[] my_data_in = (object[])pDataIN;
                object[] my_data_out;
                int valOut = com.SendFileToInterface(my_data_in, out my_data_out, out pStError);
                pDataOUT = my_data_out;
                return valOut;
            }
            catch (System.ServiceModel.FaultException fex) { throw new System.Runtime.InteropServices.COMException(fex.Message); }
            catch (System.ServiceModel.CommunicationException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (TimeoutException fex) { throw new System.Runtime.InteropServices.COMException(fex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message); }
        }
    }
}
