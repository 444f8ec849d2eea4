/*
 * Sends an HTTP GET to a URL and returns the response body decoded as UTF-8.
 */
using System.Text;

namespace BLL
{
    public class UtilsHelper
    {

        public static string HttpGet(string url)
        {
            using (System.Net.WebClient web = new System.Net.WebClient())
            {
              // The using block disposes the WebClient even if DownloadData throws.
              return  Encoding.UTF8.GetString(web.DownloadData(url)); 
            }
        }
    }
}
