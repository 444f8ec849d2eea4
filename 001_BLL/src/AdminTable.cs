/*
 * Business rules for administrator accounts, layered over DAL.AdminTable. Text input goes through
 * Repstr, and passwords then also go through MD5_3 (both come from AdminPub or Pub) before
 * reaching the DAL. This keeps stored and compared passwords in the same form. Calls that take an
 * id or role pass straight through.
 */
using System.Web;
using System.Data;

namespace BLL
{
    public class AdminTable : AdminPub
    {

        public int GetAdminRoleId(string username)
        {
            return new DAL.AdminTable().GetAdminRoleId(username);
        }

        public bool UpadminRole(int id, int roleid)
        {
            return new DAL.AdminTable().UpadminRole(id, roleid);
        }

        public  bool addadmin(string username, string password)
        {
            Pub p = new Pub();
            username = p.Repstr(username);
            password = p.Repstr(password);
            // Repstr runs before MD5_3 here, as in read_login and UpdatePwd. Changing the order in
            // only one of these places would make logins stop matching stored values.
            password = MD5_3(password);
            return new DAL.AdminTable().addadmin(username, password);
        }

        public bool updateErrorInfo( string userName)
        {
            Pub p = new Pub();
            userName = p.Repstr(userName);
            return new DAL.AdminTable().updateErrorInfo(userName);
        }
        
        public bool clearErrorInfo(string userName)
        {
            Pub p = new Pub();
            userName = p.Repstr(userName);
            return new DAL.AdminTable().clearErrorInfo(userName);
        }

        public MODEL.AdminTable GetErrorInfo(string userName)
        {
            Pub p = new Pub();
            userName = p.Repstr(userName);
            return new DAL.AdminTable().GetErrorInfo(userName);
        }
        public bool deladmin(int id)
        {
            return new DAL.AdminTable().deladmin(id);
        }

        public bool read_exists(string username)
        {
            return new DAL.AdminTable().read_exists(new Pub().Repstr(username));
        }
        public bool read_login(MODEL.AdminTable ad)
        {
            // Overwrites the caller's model fields, so after the call ad.Password holds the hashed
            // value rather than what was typed.
            ad.Administrator = Repstr(ad.Administrator);
            ad.Password = Repstr(ad.Password);
            ad.Password = MD5_3(ad.Password);
            return new DAL.AdminTable().read_login(ad);
        }

        public System.Data.DataTable ReadAdminList()
        {
            return new DAL.AdminTable().ReadAdminList();
        }

        public bool UpdatePwd(string username, string password)
        {
            // Only the password is cleaned and hashed. The username goes to the DAL as given.
            password = new Pub().Repstr(password);
            password = MD5_3(password);
            return new DAL.AdminTable().UpdatePwd(username, password);
        }
    }
}
