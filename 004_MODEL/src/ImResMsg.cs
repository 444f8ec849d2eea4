/*
 * ResMsg subclass with a Message string and an Object-typed Data.
 */
using System;

namespace MODEL
{
    public class ImResMsg : ResMsg
    {
        public string Message { get; set; }
         
        public Object Data { get; set; }
    }
}
