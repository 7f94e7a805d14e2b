namespace KGnDsplaBD.ServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKGnDsplaWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKGnDsplaWCF {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKGnDsplaWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_GetRecords", ReplyAction="http://kactus/IKGnDsplaWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_DataRequest", ReplyAction="http://kactus/IKGnDsplaWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKGnDsplaWCF/AS_GetProviderNamesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_GetParams", ReplyAction="http://kactus/IKGnDsplaWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_RowRequest", ReplyAction="http://kactus/IKGnDsplaWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AS_Execute", ReplyAction="http://kactus/IKGnDsplaWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/ProgramLogin", ReplyAction="http://kactus/IKGnDsplaWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/Generic", ReplyAction="http://kactus/IKGnDsplaWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKGnDsplaWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/ActualizarSalidas", ReplyAction="http://kactus/IKGnDsplaWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKGnDsplaWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/GenerarRMT", ReplyAction="http://kactus/IKGnDsplaWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/AsignaEmpresa", ReplyAction="http://kactus/IKGnDsplaWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/EjecutarSQL", ReplyAction="http://kactus/IKGnDsplaWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/SendNotificationEmail", ReplyAction="http://kactus/IKGnDsplaWCF/SendNotificationEmailResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int SendNotificationEmail(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnDsplaWCF/SendFileToInterface", ReplyAction="http://kactus/IKGnDsplaWCF/SendFileToInterfaceResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int SendFileToInterface(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
