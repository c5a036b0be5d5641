// The library's example: given a connection string, it points the DAL at the database, adds a unit
// with its first user where there is none, and prints the server's time, the unit and the users.
using System;
using System.Data;
using NetDiskPRJ.DAL;

namespace NetDiskPRJ.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            SysSetting setting = new SysSetting();
            setting.SetSqlConnectionString(args[0]);
            Console.WriteLine("DBConnectTest: " + setting.DBConnectTest());

            Entity entity = new Entity();
            if (!entity.Exists("0001"))
            {
                Model.Entity unit = new Model.Entity
                {
                    FEntityNo = "0001", FEntityName = "示例单位", FStartDate = DateTime.Today, FUnitLeader = "", FUnitTel = "", FLinker = "",
                    FLinkerMobile = "", FLinkerTel = "", FShortName = "示例", FBankOpenName = "", FBankName = "", FBankNo = "", FAddress = ""
                };
                entity.Add(unit, new Model.PrvUser { FLogID = "admin", FUserName = "管理员", Fpassword = NetDiskPRJ.Common.MD5.MD5Encrypt("admin") });
            }

            Console.WriteLine("Server time: " + setting.GetServerDatetime());
            Model.Entity model = entity.GetModel();
            Console.WriteLine("Unit: " + model.FEntityNo + " " + model.FEntityName);
            foreach (DataRow row in new PrvUser().GetList("").Tables[0].Rows)
            {
                Console.WriteLine("User: " + row["FLogID"] + " " + row["FUserName"]);
            }
        }
    }
}
