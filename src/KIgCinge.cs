/*
 * Exposes a COM object that forwards the IKIgCinge and Midas.IAppServer operations to a WCF
 * session channel held in com, turning COM variants into object[] on the way in. Set_Appserver
 * must run first to build the channel. ProgramLogin records its input so InicializaServer can
 * later rebuild the channel and log in again. AS_ApplyUpdates, AS_GetRecords and EjecutarSQL
 * reconnect and retry once after a communication error or timeout. AS_DataRequest,
 * AS_GetProviderNames, AS_GetParams and AS_RowRequest retry only after a communication error, and
 * the rest never retry. Most failures that are not retried reach the caller as COMException.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;

namespace KIgCingeBD
{
    [ComVisible(true)]
    [Guid("8A60E6CF-DEDD-41ED-8795-1DC7E438211A")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KIgCingeBD.KIgCinge")]
    public class KIgCinge : IKIgCinge, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Session channel created by Set_Appserver and null before that call. It is cast to
        /// IClientChannel to abort or close it, and it is replaced whenever InicializaServer
        /// reconnects.
        /// </summary>
        private KIgCingeBD.ServiceReference.IKIgCingeWCF com;
        /// <summary>
        /// Input of the most recent ProgramLogin call, which InicializaServer replays to log in
        /// again on a new channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the output and error text of the replayed login. Only g_Txterror is read, as the
        /// COMException message when that login returns 1.
        /// </summary>
        private object g_data_out;
        private String g_Txterror;
        /// <summary>
        /// Endpoint values from the last Set_Appserver call, reused by InicializaServer to reach
        /// the same endpoint.
        /// </summary>
        private String g_host;
        private String g_port;

        /// <summary>
        /// Inactivity notice appended to the exception type name when a timeout, or in some methods
        /// a communication error, is reported instead of retried.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";


        /// <summary>
        /// Does no setup, so com stays null until Set_Appserver. Any forwarding call made earlier
        /// fails with a NullReferenceException, which the general catch turns into a COMException.
        /// </summary>
        public KIgCinge()
        {
        }

        /// <summary>
        /// Reconnects after a dropped session. It builds a new channel to the stored endpoint and
        /// replays the stored login on it before the caller repeats its request.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            // Only a result of 1 counts as failure. ProgramLogin returns 0 on a communication
            // error or timeout, so in that case nothing is thrown here and the caller's retry runs
            // on the new channel.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Each call replaces the channel. The previous channel, usually faulted after a dropped
        /// connection, is aborted here. The two values are kept so InicializaServer can rebuild
        /// the same endpoint.
        /// </summary>
        public void Set_Appserver(String valueA, String valueB)
        {
            g_host = valueA;
            g_port = valueB;
            if (com != null)
            {
                ((System.ServiceModel.IClientChannel)com).Abort();
            }
            ServiceWrapper<KIgCingeBD.ServiceReference.IKIgCingeWCF> service = new ServiceWrapper<ServiceReference.IKIgCingeWCF>(valueA, valueB);
            com = service.Channel;
        }


        /// <summary>
        /// Retries once after a communication error or timeout. The retry runs inside a catch
        /// block, so the sibling handlers cannot catch a failure there. That failure reaches the
        /// caller as the raw WCF or timeout exception, not as a COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its handler must stay before
            // the communication handler. Otherwise a SOAP fault sent by the service would trigger
            // a reconnect and a repeated call.
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, which COM interop hands to the client as a
                // Null variant rather than Empty.
                if (result == null)
                {
                    return (DBNull.Value);
                }
                return result;

            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException exception)
            {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return (DBNull.Value);
                }
                return result;
            }
            catch (System.TimeoutException e2)
            {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return (DBNull.Value);
                }
                return result;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Normalizes COM arguments first. A null CommandText becomes an empty string, and Params
        /// always reaches the service as object[]. For example, DBNull becomes "" and is sent as
        /// [""], a scalar 5 is sent as [5], and an object[] is sent unchanged. The method retries
        /// once after a communication error or timeout, like AS_ApplyUpdates.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }

            if (Params is DBNull)
            {
                Params = "";
            }

            object[] p_params;
            if (Params is object[] && !(Params is DBNull))
            {
                p_params = (object[])Params;
            }
            else
            {
                p_params = new object[1];
                p_params[0] = Params;
            }
            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p_params, ref OwnerData);
                // Params is reset to an empty string after the call, so whatever the service wrote
                // back into p_params is not returned to the COM caller.
                Params = "";
                return result;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e1)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p_params, ref OwnerData);
                Params = "";
                return result;
            }
            catch (System.TimeoutException e2)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p_params, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Data is cast to object[] before the try. A non-array value therefore throws
        /// InvalidCastException straight to the caller instead of a COMException, while DBNull is
        /// sent as [""].
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] p_data;
            if (!(Data is DBNull))
            {
                p_data = (object[])Data;
            }
            else
            {
                p_data = new object[1];
                p_data[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, p_data);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e1)
            {
                // Only a communication error is retried here; a timeout is reported with the
                // inactivity notice.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, p_data);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern as AS_DataRequest: one reconnect and retry after a
        /// communication error, and no retry after a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e1)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e1)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Row is forwarded as given, with no DBNull or array conversion, unlike Data in
        /// AS_DataRequest.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e1)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Never retries. A communication error becomes a COMException carrying that error's own
        /// message, and a timeout carries the inactivity notice.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {
                throw new System.Runtime.InteropServices.COMException(commE.Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// A faulted channel is aborted because WCF's Close throws on a faulted channel. Otherwise
        /// Close ends the session normally.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                System.ServiceModel.IClientChannel channel = (System.ServiceModel.IClientChannel)com;
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }

        /// <summary>
        /// A communication error or timeout does not throw. Instead the method returns 0, sets
        /// p_data_out to the boxed integer 0 and puts the exception message in p_txtError. A
        /// non-array p_data_in fails the cast inside the try and comes back as a COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the service call, so even a login that fails or throws leaves its
                // input for InicializaServer to replay.
                g_data_in = p_data_in;
                object[] ad_data_in = (object[])p_data_in;
                object[] ad_data_out;

                int result = com.ProgramLogin(ad_data_in, out ad_data_out, out p_txtError);
                p_data_out = ad_data_out;
                return result;
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException comE)
            {
                p_data_out = 0;
                p_txtError = comE.Message;
                return 0;
            }
            catch (System.TimeoutException timeE)
            {
                p_data_out = 0;
                p_txtError = timeE.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as [""]. Any other value must be object[], and that cast runs
        /// before the try, so a mismatch throws InvalidCastException rather than a COMException. No
        /// retry: communication errors and timeouts both become a COMException with the inactivity
        /// notice.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pObj;
            if (pDataIN is DBNull)
            {
                pObj = new object[1];
                pObj[0] = "";
            }
            else
            {
                pObj = (object[])pDataIN;
            }

            try
            {
                object[] pOUT;
                int mResult = com.Generic(pObj, out pOUT);

                pDataOUT = pOUT;
                return mResult;
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {

                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// No retry. Communication errors and timeouts become a COMException whose message is the
        /// exception type name, two spaces and the inactivity notice, e.g. "System.TimeoutException
        /// " followed by Message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {

            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {
                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }


        }

        /// <summary>
        /// Reports errors the same way as BuscarFechaServidor, without reconnecting.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);

            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {

                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// The cast of pArrPrograma is inside the try, so a non-array argument surfaces as a
        /// COMException beginning "System.InvalidCastException  ".
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pObj = (object[])pArrPrograma;
                object[] pOUT;

                com.BuscarPathProgramaArreglo(pObj, pStParams, pStTipUsua, pStCodUsua, out pOUT);

                pDataOUT = pOUT;

            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {
                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged. Errors are reported as in
        /// BuscarFechaServidor, without reconnecting.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] pObj = (object[])pDataIN;
                return com.GenerarRMT(pObj);
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {

                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Uses the same cast-then-forward shape as GenerarRMT, for a call with no result.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] pObj = (object[])pDataIN;
                com.AsignaEmpresa(pObj);

            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {

                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Reconnects and retries once after a communication error or timeout. pObj and pOUT are
        /// scoped to the try block, so each catch recasts pDataIN and declares its own. A failure
        /// during the retry escapes as the raw exception, as in AS_ApplyUpdates.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pObj = (object[])pDataIN;
                object[] pOUT;
                int iSt = com.EjecutarSQL(pObj, out pOUT, out pStError);
                pDataOUT = pOUT;
                return iSt;
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException e1)
            {
                // If the replayed login returns 1, InicializaServer throws a COMException that
                // reaches the caller, and the SQL request is not repeated.
                InicializaServer();
                object[] pObj = (object[])pDataIN;
                object[] pOUT;
                int iSt = com.EjecutarSQL(pObj, out pOUT, out pStError);
                pDataOUT = pOUT;
                return iSt;
            }
            catch (System.TimeoutException e2)
            {
                InicializaServer();
                object[] pObj = (object[])pDataIN;
                object[] pOUT;
                int iSt = com.EjecutarSQL(pObj, out pOUT, out  pStError);
                pDataOUT = pOUT;
                return iSt;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }




        }

        /// <summary>
        /// Never retries, unlike EjecutarSQL, which has the same signature. Communication errors
        /// and timeouts become a COMException with the inactivity notice.
        /// </summary>
        public int CargarEmpresas(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pObj = (object[])pDataIn;
                object[] pOUT;
                int iSt = com.CargarEmpresas(pObj, out pOUT, out pStError);
                pDataOut = pOUT;
                return iSt;
            }
            catch (System.ServiceModel.FaultException faultM)
            {
                throw new System.Runtime.InteropServices.COMException(faultM.Message);
            }
            catch (System.ServiceModel.CommunicationException commE)
            {

                throw new System.Runtime.InteropServices.COMException(commE.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e2)
            {
                throw new System.Runtime.InteropServices.COMException(e2.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
    }
}
