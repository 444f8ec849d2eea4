/*
 * Abstract base for the response messages, holding success and code plus paging fields and an
 * exception text.
 */
using System;

namespace MODEL
{
    public abstract class ResMsg
    {
        /// <summary>
        /// 返回成败标识
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// 返回代码
        /// </summary>
        public int Code { get; set; }
        public int TotalCount;
        public int PageIndex;
        public int PageCount;
        public int PageSize;
        public string Exception;
        /// <summary>
        /// Zeroes the four paging counters and nulls Exception before any subclass constructor body
        /// runs.
        /// </summary>
        protected ResMsg()
        {
            TotalCount = 0;
            PageIndex = 0;
            PageCount = 0;
            PageSize = 0;
            Exception = null;
        }

    }
}
