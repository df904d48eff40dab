// Stand-in for the Windows Phone platform's local database (System.Data.Linq), written from the app's
// callers: the rows of each table are kept as JSON in a file under the folder isostore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Data.Linq.Mapping;

namespace System.Data.Linq.Mapping
{
    public class TableAttribute : Attribute
    {
    }

    public class ColumnAttribute : Attribute
    {
        public bool IsDbGenerated { get; set; }
        public bool IsPrimaryKey { get; set; }
    }
}

namespace System.Data.Linq
{
    internal interface ITable
    {
        void Load(JsonNode rows);
        JsonNode Submit();
    }

    public class Table<T> : IQueryable<T>, ITable
    {
        private List<T> rows = new List<T>();
        private readonly List<T> inserted = new List<T>();
        private readonly List<T> deleted = new List<T>();

        public Type ElementType => typeof(T);
        /// <summary>
        /// Queries run in memory over the loaded list, where the platform translates them to SQL
        /// against the database file.
        /// </summary>
        public Expression Expression => rows.AsQueryable().Expression;
        public IQueryProvider Provider => rows.AsQueryable().Provider;
        public IEnumerator<T> GetEnumerator() => rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => rows.GetEnumerator();

        public void InsertOnSubmit(T entity)
        {
            inserted.Add(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            deleted.Add(entity);
        }

        void ITable.Load(JsonNode rows)
        {
            this.rows = rows.Deserialize<List<T>>();
        }

        /// <summary>
        /// Applies the pending changes; a new row gets the next key of its IsDbGenerated column.
        /// </summary>
        JsonNode ITable.Submit()
        {
            PropertyInfo lKey = typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ColumnAttribute>()?.IsDbGenerated == true);
            rows.RemoveAll(deleted.Contains);
            foreach (T lRow in inserted)
            {
                // Keys are the largest one present plus one, starting at 1, so deleting the
                // highest row lets its key be given out again, which a database identity column
                // does not do.
                lKey?.SetValue(lRow, rows.Select(r => (int)lKey.GetValue(r)).DefaultIfEmpty().Max() + 1);
                rows.Add(lRow);
            }
            inserted.Clear();
            deleted.Clear();
            return JsonSerializer.SerializeToNode(rows);
        }
    }

    public class DataContext
    {
        private readonly string path;
        private readonly Dictionary<string, ITable> tables = new Dictionary<string, ITable>();

        /// <summary>
        /// "isostore:/name" is the file isostore/name of the current directory; each Table field is
        /// filled with the rows stored there.
        /// </summary>
        public DataContext(string fileOrConnection)
        {
            path = Path.Combine("isostore", fileOrConnection.Substring("isostore:/".Length));
            JsonNode lStored = DatabaseExists() ? JsonNode.Parse(File.ReadAllText(path)) : null;
            foreach (FieldInfo lField in GetType().GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Table<>)))
            {
                var lTable = (ITable)Activator.CreateInstance(lField.FieldType);
                if (lStored?[lField.Name] != null)
                    lTable.Load(lStored[lField.Name]);
                lField.SetValue(this, lTable);
                tables[lField.Name] = lTable;
            }
        }

        public bool DatabaseExists()
        {
            return File.Exists(path);
        }

        public void CreateDatabase()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            SubmitChanges();
        }

        public void SubmitChanges()
        {
            var lStored = new JsonObject();
            foreach (KeyValuePair<string, ITable> lTable in tables)
            {
                lStored[lTable.Key] = lTable.Value.Submit();
            }
            File.WriteAllText(path, lStored.ToJsonString());
        }
    }
}
