/*
 * Page class with only an empty constructor and no load handler.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public class dataCollection : System.Web.UI.Page
    {
        public dataCollection()
        {

        }
    }
}
