/*
 * Pairs a target database version number with an asynchronous update step whose Task yields a
 * bool. After the parameterless constructor the step stays null until assigned.
 */
using System;
using System.Threading.Tasks;

namespace DorreRio.Models
{
    public class DbUpdateInstruction
    {
        public int DbVersionTarget { get; set; }
        public Func<Task<bool>> UpdateInstruction { get; set; }

        public DbUpdateInstruction() { }
        public DbUpdateInstruction(int dbVersionTarget, Func<Task<bool>> updateInstruction)
        {
            DbVersionTarget = dbVersionTarget;
            UpdateInstruction = updateInstruction;
        }
    }
}
