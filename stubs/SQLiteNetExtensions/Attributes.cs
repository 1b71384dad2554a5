// Stand-in for the SQLiteNetExtensions package: the relationship attributes the entities carry.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        All = CascadeRead | CascadeInsert
    }

    /// <summary>
    /// Marks a property that holds the key of the row it belongs to (a row of ForeignType).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }

    /// <summary>
    /// A property holding related rows; sqlite-net skips it as a column (hence IgnoreAttribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>
    /// A list of child rows, each with a [ForeignKey] to this type.
    /// </summary>
    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    /// <summary>
    /// One child row with a [ForeignKey] to this type.
    /// </summary>
    public class OneToOneAttribute : RelationshipAttribute
    {
    }
}
