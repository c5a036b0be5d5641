/*
 * Auto-properties without checks. The example sets FEntityNo, FEntityName, FStartDate and the text
 * fields, leaves FSerialNo, FAppVer, FDBVer and FExemptionAmount null, and passes the object with
 * its first PrvUser to the DAL's Entity.Add; the DAL's GetModel returns one.
 */
using System;
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 单位
    /// </summary>
    public class Entity
    {
        public string FEntityNo { get; set; }
        public string FEntityName { get; set; }
        public string FSerialNo { get; set; }
        public DateTime? FStartDate { get; set; }
        public string FUnitLeader { get; set; }
        public string FUnitTel { get; set; }
        public string FLinker { get; set; }
        public string FLinkerMobile { get; set; }
        public string FLinkerTel { get; set; }
        public string FAppVer { get; set; }
        public string FDBVer { get; set; }
        public string FShortName { get; set; }
        public string FBankOpenName { get; set; }
        public string FBankName { get; set; }
        public string FBankNo { get; set; }
        public decimal? FExemptionAmount { get; set; }
        public string FAddress { get; set; }
    }
}
