// Stand-in for LINQ to SQL on the phone (System.Data.Linq over SQL CE): a small working
// DataContext over SQLite (Microsoft.Data.Sqlite). "isostore:/NAME.sdf" is the file NAME.sdf in
// the phone's isolated-storage folder. Tables come from [Table]/[Column]; loaded and inserted rows
// are tracked, and SubmitChanges writes inserts, changed rows and deletes in one transaction.
// Queries read the table's rows and run in memory. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Data.Sqlite;
using PhoneStandIn;

namespace System.Data.Linq.Mapping
{
    public enum AutoSync { Default, Always, Never, OnInsert, OnUpdate }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public string DbType { get; set; }
        public bool CanBeNull { get; set; } = true;
        public AutoSync AutoSync { get; set; }
        public bool IsVersion { get; set; }
    }
}

namespace System.Data.Linq
{
    public sealed class Binary
    {
        private readonly byte[] bytes;

        public Binary(byte[] value) { bytes = (byte[])value.Clone(); }

        public byte[] ToArray() { return (byte[])bytes.Clone(); }

        public override bool Equals(object obj) { return obj is Binary other && bytes.SequenceEqual(other.bytes); }

        public override int GetHashCode() { return bytes.Length; }
    }

    public class DataContext
    {
        private readonly string path;
        private readonly List<ITable> tables = new List<ITable>();

        public DataContext(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string source = (string)builder["Data Source"];
            const string isostore = "isostore:";
            path = source.StartsWith(isostore) ? Path.Combine(Phone.Current.StoreFolder, source.Substring(isostore.Length).TrimStart('/')) : source;
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.FieldType.IsGenericType || field.FieldType.GetGenericTypeDefinition() != typeof(Table<>)) continue;
                var table = (ITable)Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
                field.SetValue(this, table);
                tables.Add(table);
            }
        }

        public bool DatabaseExists() { return File.Exists(path); }

        public void CreateDatabase()
        {
            if (DatabaseExists()) throw new InvalidOperationException("The database " + path + " exists already.");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (SqliteConnection connection = Open())
            {
                foreach (ITable table in tables) table.Create(connection);
            }
        }

        public void SubmitChanges()
        {
            using (SqliteConnection connection = Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                foreach (ITable table in tables) table.Submit(connection);
                transaction.Commit();
            }
            foreach (ITable table in tables) table.Accept();
        }

        internal SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            return connection;
        }
    }

    internal interface ITable
    {
        void Create(SqliteConnection connection);
        void Submit(SqliteConnection connection);
        void Accept();
    }

    internal sealed class MetaColumn
    {
        public MemberInfo Member;
        public ColumnAttribute Attribute;

        /// <summary>
        /// The column name is always the member's own name in brackets. LINQ to SQL's
        /// ColumnAttribute also has Name and Storage, which this one lacks, so a column named apart
        /// from its member cannot be mapped.
        /// </summary>
        public string Name { get { return "[" + Member.Name + "]"; } }
        public Type Type { get { return Member is PropertyInfo p ? p.PropertyType : ((FieldInfo)Member).FieldType; } }

        public object Get(object entity) { return Member is PropertyInfo p ? p.GetValue(entity) : ((FieldInfo)Member).GetValue(entity); }

        public void Set(object entity, object value)
        {
            if (Member is PropertyInfo p) p.SetValue(entity, value);
            else ((FieldInfo)Member).SetValue(entity, value);
        }

        public string Ddl()
        {
            if (Attribute.IsPrimaryKey && Attribute.IsDbGenerated) return Name + " INTEGER PRIMARY KEY AUTOINCREMENT";
            Type t = Nullable.GetUnderlyingType(Type) ?? Type;
            // DbType is never read here. The SQLite type comes only from the member's type: a
            // string gives TEXT, a double or float REAL, a Binary BLOB and anything else INTEGER.
            // LINQ to SQL's CreateDatabase uses the DbType text when it is given.
            string sql = t == typeof(string) ? "TEXT" : t == typeof(double) || t == typeof(float) ? "REAL" : t == typeof(Binary) ? "BLOB" : "INTEGER";
            return Name + " " + sql + (Attribute.IsPrimaryKey ? " PRIMARY KEY" : "") + (Attribute.CanBeNull ? "" : " NOT NULL");
        }

        public object ToDb(object value) { return value is Binary b ? b.ToArray() : value ?? DBNull.Value; }

        public object FromDb(object value)
        {
            if (value is DBNull) return null;
            if (value is byte[] bytes) return new Binary(bytes);
            Type t = Nullable.GetUnderlyingType(Type) ?? Type;
            return Convert.ChangeType(value, t);
        }
    }

    public sealed class Table<T> : IQueryable<T>, ITable where T : class
    {
        private readonly DataContext context;
        private readonly string name;
        private readonly List<MetaColumn> columns;
        private readonly MetaColumn key, version;
        private readonly Dictionary<object, T> identity = new Dictionary<object, T>();
        private readonly Dictionary<T, object[]> originals = new Dictionary<T, object[]>(ReferenceEqualityComparer.Instance);
        private readonly List<T> inserts = new List<T>(), deletes = new List<T>();
        private readonly IQueryable<T> rows;

        internal Table(DataContext context)
        {
            this.context = context;
            name = "[" + (typeof(T).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(T).Name) + "]";
            columns = typeof(T).GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m is PropertyInfo || m is FieldInfo)
                .Select(m => new MetaColumn { Member = m, Attribute = m.GetCustomAttribute<ColumnAttribute>() })
                .Where(c => c.Attribute != null).ToList();
            // Single throws when a class marks no key or more than one, whereas LINQ to SQL
            // accepts several IsPrimaryKey members as a composite key.
            key = columns.Single(c => c.Attribute.IsPrimaryKey);
            version = columns.SingleOrDefault(c => c.Attribute.IsVersion);
            rows = Rows().AsQueryable();
        }

        public void InsertOnSubmit(T entity) { inserts.Add(entity); }

        public void DeleteOnSubmit(T entity)
        {
            if (inserts.Remove(entity)) return;
            if (!originals.ContainsKey(entity)) throw new InvalidOperationException("Cannot remove an entity that has not been attached.");
            deletes.Add(entity);
        }

        public Type ElementType { get { return typeof(T); } }
        public Expression Expression { get { return Expression.Constant(this); } }
        public IQueryProvider Provider { get { return new InMemoryProvider(this, rows); } }
        public IEnumerator<T> GetEnumerator() { return Rows().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>Reads the table; a row already tracked comes back as the same object, unchanged.</summary>
        private IEnumerable<T> Rows()
        {
            var read = new List<T>();
            using (SqliteConnection connection = context.Open())
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT " + string.Join(", ", columns.Select(c => c.Name)) + " FROM " + name;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object id = key.FromDb(reader.GetValue(columns.IndexOf(key)));
                        if (!identity.TryGetValue(id, out T entity))
                        {
                            entity = (T)Activator.CreateInstance(typeof(T), true);
                            for (int i = 0; i < columns.Count; i++) columns[i].Set(entity, columns[i].FromDb(reader.GetValue(i)));
                            Track(entity);
                        }
                        read.Add(entity);
                    }
                }
            }
            foreach (T entity in read) yield return entity;
        }

        private void Track(T entity)
        {
            identity[key.Get(entity)] = entity;
            originals[entity] = columns.Select(c => c.Get(entity)).ToArray();
        }

        void ITable.Create(SqliteConnection connection)
        {
            Execute(connection, "CREATE TABLE " + name + " (" + string.Join(", ", columns.Select(c => c.Ddl())) + ")");
        }

        void ITable.Submit(SqliteConnection connection)
        {
            foreach (T entity in inserts)
            {
                // In LINQ to SQL the version column is a timestamp that the server writes. Here it
                // starts as the eight bytes of the number 1, and each update adds one to that
                // number on the client.
                if (version != null) version.Set(entity, new Binary(BitConverter.GetBytes(1L)));
                List<MetaColumn> written = columns.Where(c => !c.Attribute.IsDbGenerated).ToList();
                Execute(connection, "INSERT INTO " + name + " (" + string.Join(", ", written.Select(c => c.Name)) + ") VALUES (" +
                    string.Join(", ", written.Select((c, i) => "@p" + i)) + ")", written.Select(c => c.ToDb(c.Get(entity))).ToArray());
                if (key.Attribute.IsDbGenerated)
                    key.Set(entity, key.FromDb(Scalar(connection, "SELECT last_insert_rowid()")));
            }
            foreach (KeyValuePair<T, object[]> tracked in originals.Where(o => !deletes.Contains(o.Key)))
            {
                List<MetaColumn> changed = columns.Where((c, i) => !Equals(c.Get(tracked.Key), tracked.Value[i])).ToList();
                if (changed.Count == 0) continue;
                var values = changed.Select(c => c.ToDb(c.Get(tracked.Key))).ToList();
                var sets = changed.Select((c, i) => c.Name + " = @p" + i).ToList();
                string where = " WHERE " + key.Name + " = @p" + values.Count;
                values.Add(key.ToDb(key.Get(tracked.Key)));
                if (version != null)
                {
                    object old = tracked.Value[columns.IndexOf(version)];
                    where += " AND " + version.Name + " = @p" + values.Count;
                    values.Add(version.ToDb(old));
                    var next = new Binary(BitConverter.GetBytes(BitConverter.ToInt64(((Binary)old).ToArray(), 0) + 1));
                    sets.Add(version.Name + " = @p" + values.Count);
                    values.Add(version.ToDb(next));
                    version.Set(tracked.Key, next);
                }
                // A row whose key or version no longer matches leaves zero rows changed. LINQ to
                // SQL reports this as a ChangeConflictException, this stub as a plain
                // InvalidOperationException.
                if (Execute(connection, "UPDATE " + name + " SET " + string.Join(", ", sets) + where, values.ToArray()) == 0)
                    throw new InvalidOperationException("Row not found or changed.");
            }
            foreach (T entity in deletes)
                Execute(connection, "DELETE FROM " + name + " WHERE " + key.Name + " = @p0", key.ToDb(key.Get(entity)));
        }

        void ITable.Accept()
        {
            foreach (T entity in deletes)
            {
                identity.Remove(key.Get(entity));
                originals.Remove(entity);
            }
            foreach (T entity in inserts.Concat(originals.Keys.ToList())) Track(entity);
            inserts.Clear();
            deletes.Clear();
        }

        private static int Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = Command(connection, sql, values)) return command.ExecuteNonQuery();
        }

        private static object Scalar(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = Command(connection, sql)) return command.ExecuteScalar();
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
            return command;
        }
    }

    /// <summary>Answers a query over a table with LINQ to Objects over the table's rows, read when
    /// the query is enumerated.</summary>
    internal sealed class InMemoryProvider : ExpressionVisitor, IQueryProvider
    {
        private readonly object table;
        private readonly IQueryable rows;

        public InMemoryProvider(object table, IQueryable rows)
        {
            this.table = table;
            this.rows = rows;
        }

        public IQueryable CreateQuery(Expression expression) { return rows.Provider.CreateQuery(Visit(expression)); }
        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) { return rows.Provider.CreateQuery<TElement>(Visit(expression)); }
        public object Execute(Expression expression) { return rows.Provider.Execute(Visit(expression)); }
        public TResult Execute<TResult>(Expression expression) { return rows.Provider.Execute<TResult>(Visit(expression)); }

        protected override Expression VisitConstant(ConstantExpression node)
        {
            return node.Value == table ? rows.Expression : node;
        }
    }
}
