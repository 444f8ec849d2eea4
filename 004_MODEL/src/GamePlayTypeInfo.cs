/*
 * Pairs a numeric id with a gamePlayName string.
 */
namespace MODEL
{
    public class GamePlayTypeInfo
    {
        public int id { get; set; }
        public string  gamePlayName { get; set; }
    }
}
