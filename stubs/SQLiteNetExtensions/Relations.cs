// Stand-in for the SQLiteNetExtensions package: reads and writes related rows through sqlite-net's own
// table mappings. Children point at their parent through a [ForeignKey] property; that is the only form
// the app's entities use (for OneToMany and OneToOne alike).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    internal enum WriteMode
    {
        Insert,
        InsertOrReplace,
        Update
    }

    internal static class Relations
    {
        /// <summary>
        /// Writes the row, then links its children to it: with recursive and CascadeInsert the children are
        /// written the same way, otherwise only the foreign key of children already stored is set. Stored
        /// rows that pointed at this parent but are no longer among its children lose the link.
        /// </summary>
        public static void Write(SQLiteConnection conn, object element, WriteMode mode, bool recursive)
        {
            switch (mode)
            {
                case WriteMode.Insert:
                    conn.Insert(element);
                    break;
                case WriteMode.InsertOrReplace:
                    conn.InsertOrReplace(element);
                    break;
                default:
                    conn.Update(element);
                    break;
            }

            var key = conn.GetMapping(element.GetType()).PK.GetValue(element);
            if (key == null)
            {
                return;
            }

            foreach (var relation in RelationsOf(element.GetType()))
            {
                var childMap = conn.GetMapping(relation.ChildType);
                var foreignKey = childMap.FindColumnWithPropertyName(relation.ForeignKey.Name).Name;
                var cascade = recursive && mode != WriteMode.Update
                    && relation.Attribute.CascadeOperations.HasFlag(CascadeOperation.CascadeInsert);
                var childKeys = new List<object>();

                foreach (var child in relation.ChildrenOf(element))
                {
                    relation.ForeignKey.SetValue(child, key);
                    if (cascade)
                    {
                        Write(conn, child, mode, true);
                    }
                    var childKey = childMap.PK.GetValue(child);
                    if (childKey == null)
                    {
                        continue;
                    }
                    if (!cascade)
                    {
                        conn.Execute($"UPDATE \"{childMap.TableName}\" SET \"{foreignKey}\" = ? WHERE \"{childMap.PK.Name}\" = ?", key, childKey);
                    }
                    childKeys.Add(childKey);
                }

                var unlink = $"UPDATE \"{childMap.TableName}\" SET \"{foreignKey}\" = NULL WHERE \"{foreignKey}\" = ?";
                if (childKeys.Count > 0)
                {
                    unlink += $" AND \"{childMap.PK.Name}\" NOT IN ({string.Join(", ", childKeys.Select(k => "?"))})";
                }
                conn.Execute(unlink, new[] { key }.Concat(childKeys).ToArray());
            }
        }

        /// <summary>
        /// Fills the relationship properties from the child tables; with recursive, the children's own
        /// relationships marked CascadeRead are filled too.
        /// </summary>
        public static void Load(SQLiteConnection conn, object element, bool recursive)
        {
            var key = conn.GetMapping(element.GetType()).PK.GetValue(element);
            foreach (var relation in RelationsOf(element.GetType()))
            {
                var childMap = conn.GetMapping(relation.ChildType);
                var foreignKey = childMap.FindColumnWithPropertyName(relation.ForeignKey.Name).Name;
                var children = key == null
                    ? new List<object>()
                    : conn.Query(childMap, $"SELECT * FROM \"{childMap.TableName}\" WHERE \"{foreignKey}\" = ?", key);

                if (recursive && relation.Attribute.CascadeOperations.HasFlag(CascadeOperation.CascadeRead))
                {
                    foreach (var child in children)
                    {
                        Load(conn, child, true);
                    }
                }
                relation.Assign(element, children);
            }
        }

        private static IEnumerable<Relation> RelationsOf(Type type)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = property.GetCustomAttribute<RelationshipAttribute>(true);
                if (attribute != null)
                {
                    yield return new Relation(type, property, attribute);
                }
            }
        }

        private class Relation
        {
            private readonly PropertyInfo _property;
            private readonly bool _isList;

            public Relation(Type parentType, PropertyInfo property, RelationshipAttribute attribute)
            {
                _property = property;
                // Anything other than OneToMany is read as one child whose [ForeignKey] points
                // back at this parent, and a child type without such a key throws below. The
                // library also reads ManyToOne and OneToOne from a key on the element's own side,
                // and ManyToMany through an intermediate table.
                _isList = attribute is OneToManyAttribute;
                Attribute = attribute;
                ChildType = _isList
                    ? property.PropertyType.GetInterfaces().Append(property.PropertyType)
                        .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                        .GetGenericArguments()[0]
                    : property.PropertyType;
                ForeignKey = ChildType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>(true)?.ForeignType.IsAssignableFrom(parentType) == true)
                    ?? throw new InvalidOperationException(
                        $"{parentType.Name}.{property.Name}: {ChildType.Name} has no [ForeignKey(typeof({parentType.Name}))] property");
            }

            public RelationshipAttribute Attribute { get; }

            public Type ChildType { get; }

            public PropertyInfo ForeignKey { get; }

            public IEnumerable<object> ChildrenOf(object element)
            {
                var value = _property.GetValue(element);
                if (value == null)
                {
                    return Enumerable.Empty<object>();
                }
                return _isList ? ((IEnumerable)value).Cast<object>().ToList() : new[] { value };
            }

            public void Assign(object element, List<object> children)
            {
                if (!_isList)
                {
                    _property.SetValue(element, children.FirstOrDefault());
                    return;
                }
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ChildType));
                foreach (var child in children)
                {
                    list.Add(child);
                }
                _property.SetValue(element, list);
            }
        }
    }
}
