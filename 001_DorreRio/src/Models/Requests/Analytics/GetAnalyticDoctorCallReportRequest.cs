/*
 * Doctor call report query request that adds nothing to the UserEmail and LevelCode inherited from
 * GetRequestBase.
 */
using DorreRio.Models.Requests.Base;

namespace DorreRio.Models.Requests.Analytics
{
    public class GetAnalyticDoctorCallReportRequest : GetRequestBase
    {

    }
}
