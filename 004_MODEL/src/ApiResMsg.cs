/*
 * Response message with a string payload, built on ResMsg; the constructor sets Data to null.
 */
namespace MODEL
{
    public class ApiResMsg:ResMsg
    {
        public ApiResMsg()
        {
            Data = null;
        }
        public string Message { get; set; }

        public string Data;

    }
}
