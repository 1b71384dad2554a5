/*
 * Three report list views numbered explicitly: DoctorCall 1, Trade 2, Exception 3.
 */
using System;

namespace DorreRio.Enums
{
    public enum ReportListView
    {
        DoctorCall = 1,
        Trade = 2,
        Exception = 3,
    }
}
