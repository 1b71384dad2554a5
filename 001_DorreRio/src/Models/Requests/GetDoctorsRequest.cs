/*
 * Declares no members, so its JSON shape is exactly that of GetRequestBase.
 */
using DorreRio.Models.Requests.Base;
using Newtonsoft.Json;

namespace DorreRio.Models.Requests
{
    public class GetDoctorsRequest : GetRequestBase
    {
    }
}
