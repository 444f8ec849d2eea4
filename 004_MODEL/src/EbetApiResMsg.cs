/*
 * ResMsg subclass carrying a Message and an untyped object payload.
 */
namespace MODEL
{
    public class EbetApiResMsg : ResMsg
    {
        public string Message { get; set; }
        public object Data { get; set; }


    }
}
