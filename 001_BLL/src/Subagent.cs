/*
 * Runs the subagent's description through Pub.Repstr, then returns the DAL's add_subagent result.
 */
using MODEL;
using DAL;

namespace BLL
{
    public class Subagent
    {
        public bool add_subagent(MODEL.Subagent s)
        {
            s.Description = new Pub().Repstr(s.Description);
            return new DAL.AdminSubAgent().add_subagent(s);
        }
    }
}
