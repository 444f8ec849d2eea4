using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace BLL
{
   public class Bankinfo
    {
        public bool Delete(string id)
        {
            string[] ids = id.Split(',');
            int reid = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]))
                {
                    if (int.TryParse(ids[i], out reid))
                    {
                        new DAL.Bankinfo().Delete(reid);
                    }
                }
            }
           
            return true;
        }

        public Dictionary<string, object> GetbankList(int pagesize, int nowpagenum, string bank)
        {
            return new DAL.Bankinfo().GetbankList(pagesize, nowpagenum, bank);
        }

        public bool Insert(MODEL.BankinfoTB model)
        {
            return new DAL.Bankinfo().Insert(model);
        }

        public DataTable QueryByID(int id)
        {
            return new DAL.Bankinfo().QueryByID(id);
        }

        public DataTable QueryByStatus(int status)
        {
            return new DAL.Bankinfo().QueryByStatus(status);
        }

        public bool Update(MODEL.BankinfoTB model)
        {
            return new DAL.Bankinfo().Update(model);
        }

        public bool UpdateStatus(string id,string make)
        {
            string[] ids = id.Split(',');
            int reid = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]))
                {
                    if (int.TryParse(ids[i], out reid))
                    {
                        if (make!="qy")
                        {
                               new DAL.Bankinfo().UpdateStatusT(reid);
                        }
                        else
                        {
                            new DAL.Bankinfo().UpdateStatusQ(reid);
                        }
                     
                    }
                }
            }
            return true;
        }
    }
}
