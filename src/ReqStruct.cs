/*
 * Groups the sections of one lead. Service1 serializes the object as received and posts it onward,
 * so a missing section is sent as null.
 */
using System.Collections.Generic;

namespace BELLENO
{
    public  class ReqStruct
    {
        public DCBPolicyDetails dcbPolicyDetails { get; set; }
        public DcbProposerDetails dcbProposerDetails { get; set; }
        public List<DcbInsuredMemberDetail> dcbInsuredMemberDetails { get; set; }
        public DcbPermanentCommDetails dcbPermanentCommDetails { get; set; }
        public DcbMailingCommDetails dcbMailingCommDetails { get; set; }
        public DcbAgentDetails dcbAgentDetails { get; set; }
    }
}
