/*
 * userList wraps a list of UserNetList rows, each holding name strings and a double summ, and the
 * list is null until assigned.
 */
using System.Collections.Generic;

namespace MODEL
{
	public class userList
	{
        public List<UserNetList> UserNetList1
        {
            get;set;
        }
	}

    public class UserNetList
    {
        public string api_name { get; set; }

        public string api_mainname { get; set; }

        public string username { get; set; }

        public double summ { get; set; }
    }
}
