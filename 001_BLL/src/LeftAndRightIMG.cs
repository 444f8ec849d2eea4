/*
 * Passes requests for the left and right image settings straight through to the data layer; each
 * method builds a fresh DAL.LeftAndRightIMG and returns its result unchanged, so no state is kept
 * between calls.
 */
using System.Data;

namespace BLL
{
    public class LeftAndRightIMG
    {
        /// <summary>  
        /// 增加  
        /// </summary>  
        public bool Insert()
        {
            DAL.LeftAndRightIMG dal = new DAL.LeftAndRightIMG();
            return dal.Insert();
        }
        /// <summary>  
        /// 查询  
        /// </summary>  
        public DataTable Query()
        {
            DAL.LeftAndRightIMG dal = new DAL.LeftAndRightIMG();
            return dal.Query();
        }
        /// <summary>
        /// No row key is passed here; the four values go to the data layer's Update in the same
        /// order they arrive.
        /// </summary>
        public bool Update(string img_left, string img_right, string rem, int status)
        {
            DAL.LeftAndRightIMG dal = new DAL.LeftAndRightIMG();
            return dal.Update(img_left,img_right,rem, status);
        }
        public bool Delete()
        {
            DAL.LeftAndRightIMG dal = new DAL.LeftAndRightIMG();
            return dal.Delete();
        }
    }
}
