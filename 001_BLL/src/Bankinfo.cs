/*
 * Bank-record operations over DAL.Bankinfo. Single-record calls pass through. Delete and
 * UpdateStatus accept comma-separated id lists and combine the per-id results into one boolean.
 */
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
            // Empty pieces are skipped, and a non-numeric piece only sets the result to false. So
            // "1,x,2" acts on 1 and 2 and returns false, while an empty input returns true.
            string[] ids = id.Split(',');
            int reid = 0;
            bool b = true;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]))
                {
                    if (int.TryParse(ids[i], out reid))
                    {
                        // The DAL call sits left of && so it runs for every id even after an
                        // earlier failure. Swapping the operands would stop further deletes once b
                        // is false.
                        b = new DAL.Bankinfo().Delete(reid) && b;
                    }
                    else
                    {
                        b = false;
                    }
                }
            }
           
            return b;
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
            bool b = true;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]))
                {
                    if (int.TryParse(ids[i], out reid))
                    {
                        // Exactly "qy" selects UpdateStatusQ. Any other make, including null,
                        // selects UpdateStatusT. The per-id rules are the same as in Delete.
                        if (make!="qy")
                        {
                               b = new DAL.Bankinfo().UpdateStatusT(reid) && b;
                        }
                        else
                        {
                            b = new DAL.Bankinfo().UpdateStatusQ(reid) && b;
                        }
                     
                    }
                    else
                    {
                        b = false;
                    }
                }
            }
            return b;
        }
    }
}
