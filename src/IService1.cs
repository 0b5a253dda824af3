/*
 * Declares a WCF contract with two JSON POST operations. One submits a lead as a ReqStruct; the
 * other forwards a list of revenue-feed records and returns a status with an error list.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BELLENO
{
    [ServiceContract]
    public interface IService1
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "/DCB_addLeads", Method = "POST", RequestFormat = WebMessageFormat.Json,
        ResponseFormat = WebMessageFormat.Json)]
        RespStructure DCB_addLeads(ReqStruct value);

        [OperationContract]
        [WebInvoke(UriTemplate = "/SPDCBrevFeed", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        RevFeed_Resp SPDCBrevFeed(List<RevFeed_Req> value);
    }
}
