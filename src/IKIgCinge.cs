/*
 * Declares the COM-visible contract, under a fixed interface GUID, that KIgCinge implements for
 * COM clients. Data crosses as object values, which KIgCinge casts to object[] before forwarding;
 * integer results and out error strings report status.
 */
using System;
using System.Runtime.InteropServices;

namespace KIgCingeBD
{
    [ComVisible(true)]
    [Guid("EF0BEF33-AF67-407C-B358-33CD7BD45831")]
    public interface IKIgCinge
    {
        void Set_Appserver(String valueA, String valueB);

        /// <summary>
        /// KIgCinge keeps the input passed here and replays it when it reconnects.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

       void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int CargarEmpresas(object pDataIn, out object pDataOut, out string pStError);
    }
}
