/*
 * Role record: an integer id paired with a rolename.
 */
namespace MODEL
{
    public class JurisRoleInfo
    {
        public int id { get; set; }
        public string rolename { get; set; }
    }
}
