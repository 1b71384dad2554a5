using System;

namespace DorreRio.Enums
{
    /// <summary>
    /// Six navigation targets numbered 1 to 6; a default value of 0 matches none of them.
    /// </summary>
    public enum ExceptionNavigateTo
    {
        SampleForm = 1,

        SampleWithProduct = 2,

        Exception = 3,

        ExceptionWithProduct = 4,

        ChemistException = 5,

        FMCGDetail = 6
    }
}
