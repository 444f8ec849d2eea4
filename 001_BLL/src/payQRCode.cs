/*
 * Manages payment QR code records through DAL.payQRCode, creating a new data-layer object per
 * call. Listing, insert and update are forwarded unchanged. The logic here is in how ids arrive.
 * Delete accepts either a single id or a comma-separated string. UpdateStatus applies one of two
 * status changes to each parsed id in a list.
 */
using System;
using System.Data;
using System.Collections.Generic;
using DAL;

namespace BLL
{
    /// <summary>
    /// 支付宝二维码管理
    /// </summary>
    public class payQRCode
    {
        /// <summary>  
        /// 删除二维码
        /// </summary>  
        public bool Delete(int id)
        {
            return new DAL.payQRCode().Delete(id);
        }
        /// <summary>  
        /// 删除二维码 以，分割
        /// </summary>  
        public bool Delete(string id)
        {
            // The string overload is chosen only when a comma appears after the first character,
            // so "3,4" is passed on as text and "5" is parsed as one int. A leading comma, as in
            // ",5", falls to int.Parse and throws FormatException.
            if (id.IndexOf(",") > 0)
            {
                return new DAL.payQRCode().Delete(id);
            }
            else
            {
                return new DAL.payQRCode().Delete(int.Parse(id));
            }
        }
        /// <summary>  
        /// 增加一个二维码对象实体   
        /// </summary>  
        public string Insert(MODEL.payQRCode model)
        {
            return new DAL.payQRCode().Insert(model);
        }

        /// <summary>  
        /// 列表查询  
        /// </summary>  
        public Dictionary<string, object> GetQRList(int pagesize, int nowpagenum, string payname)
        {
            DAL.payQRCode dal = new DAL.payQRCode();
            return dal.GetQRList(pagesize, nowpagenum, payname);
        }
        /// <summary>
        /// 获取二维码根据状态
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public DataTable GetQRList(int status)
        {
            DAL.payQRCode dal = new DAL.payQRCode();
            return dal.GetQRList(status);
        }
        /// <summary>
        /// 获取二维码根据状态和类型
        /// </summary>
        /// <param name="status"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public DataTable GetQRList(int status, string type)
        {
            return new DAL.payQRCode().GetQRList(status, type);
        }
        /// <summary>  
        /// 修改对象实体  支付宝二维码
        /// </summary>  
        public bool Update(MODEL.payQRCode model)
        {
            return new DAL.payQRCode().Update(model);
        }
        /// <summary>  
        /// 修改二维码状态
        /// </summary>  
        public bool UpdateStatus(string id,string make)
        {
            string[] ids = id.Split(',');
            int theid = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                if (!string.IsNullOrEmpty(ids[i]) && int.TryParse(ids[i], out theid))
                {
                    // "qy" selects UpdateStatusQ; any other value, null included, selects
                    // UpdateStatusT. Empty or non-integer ids are skipped, and true is returned
                    // regardless of the outcome.
                    if (make != "qy")
                    {
                        new DAL.payQRCode().UpdateStatusT(theid);
                    }
                    else
                    {
                        new DAL.payQRCode().UpdateStatusQ(theid);
                    }
                }
            }
            return true;
        }
    }
}
