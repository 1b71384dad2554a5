/*
 * Carries a URI and JSON text as strings. The empty constructor leaves both null until set.
 */
using DorreRio.Models;
using System;

namespace DorreRio.Models
{
    public class TopSaleMessageCenterArgs
    {
        public TopSaleMessageCenterArgs()
        {
        }

        public TopSaleMessageCenterArgs(string uri, string jsonData)
        {
            Uri = uri;
            JsonData = jsonData;
        }

        public string Uri { get; set; }
        public string JsonData { get; set; }
    }
}
