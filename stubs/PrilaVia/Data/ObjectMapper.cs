// Stands in for the maker's framework PrilaVia.Data: an object mapper over SQLite (Mono.Data.Sqlite) that
// stands in for SQL Server. A table holds one column per stored property (PropertyName, else the property
// name in capitals) and the key ID; a list property is kept in the link table <TABLE>_<COLUMN> with the
// columns OWNER and PROPERTY. Values always go to SQL as parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Mono.Data.Sqlite;
using PrilaVia.Data.Exceptions;

namespace PrilaVia.Data
{
    public class ObjectMapper : IDisposable, INativePersister
    {
        internal static readonly ConditionalWeakTable<object, ObjectMapper> Owners = new ConditionalWeakTable<object, ObjectMapper>();
        private readonly Dictionary<Tuple<Type, Guid>, object> loaded = new Dictionary<Tuple<Type, Guid>, object>();
        private SqliteTransaction transaction;

        public ObjectMapper(DatabaseConnection connection)
        {
            Connection = new SqliteConnection(connection.ConnectionString);
            Connection.Open();
            Execute("PRAGMA busy_timeout = 10000");
        }

        public SqliteConnection Connection { get; }

        /// <summary>The native persister (this mapper) with its integrity check.</summary>
        public ObjectMapper Persister => this;

        public ObjectMapper Integrity => this;

        public void BeginTransaction() => transaction = Connection.BeginTransaction();

        public void Commit()
        {
            transaction?.Commit();
            transaction = null;
        }

        public void Rollback()
        {
            transaction?.Rollback();
            transaction = null;
        }

        public void Dispose()
        {
            Rollback();
            Connection.Dispose();
        }

        #region Mapping

        internal class Column
        {
            public PropertyInfo Property;
            public string Name;
        }

        internal static string TableOf(Type type)
            => type.GetCustomAttribute<TableAttribute>(true)?.Name ?? throw new InvalidOperationException(type.Name + " has no table.");

        private static bool IsLink(PropertyInfo p) => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>);

        private static IEnumerable<PropertyInfo> Stored(Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<IgnoreAttribute>() == null && p.Name != "IsNew")
                .GroupBy(p => p.Name).Select(g => g.First());

        internal static List<Column> Columns(Type type)
            => Stored(type).Where(p => !IsLink(p)).Select(p => new Column { Property = p, Name = ColumnName(p) }).ToList();

        internal static List<Column> Links(Type type)
            => Stored(type).Where(IsLink).Select(p => new Column { Property = p, Name = TableOf(type) + "_" + ColumnName(p) }).ToList();

        private static string ColumnName(PropertyInfo p) => p.GetCustomAttribute<PropertyNameAttribute>()?.Name ?? p.Name.ToUpperInvariant();

        private static Guid IdOf(object value) => (Guid)value.GetType().GetProperty("Id").GetValue(value);

        private static object ToDb(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case Guid g: return g.ToString("D");
                case Enum e: return Convert.ToInt32(e, CultureInfo.InvariantCulture);
                case bool b: return b ? 1 : 0;
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case TimeSpan t: return t.Ticks;
                default: return value;
            }
        }

        private static object FromDb(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target == typeof(Guid))
                return value is Guid g ? g : Guid.Parse(value.ToString());
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            if (target == typeof(DateTime))
                return value is DateTime d ? d : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            if (target == typeof(TimeSpan))
                return new TimeSpan(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (target == typeof(bool))
                return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        #endregion

        #region SQL

        private SqliteCommand Command(string sql, params object[] values)
        {
            var command = new SqliteCommand(sql.Replace("#SR#", string.Empty), Connection, transaction);
            for (var i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + (i + 1).ToString("00"), ToDb(values[i]));
            return command;
        }

        /// <summary>Runs one statement; a failure comes as SqlCoreException.</summary>
        public int Execute(string sql, params object[] values)
        {
            try
            {
                using (var command = Command(sql, values))
                    return command.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw new SqlCoreException(e.Message.Replace("\n", " ") + " in: " + sql, e);
            }
        }

        public int ExecuteWithParameter(string sql, object p01) => Execute(sql, p01);

        /// <summary>The rows of a query, each as column name -> value.</summary>
        public List<Dictionary<string, object>> Select(string sql, params object[] values)
        {
            var rows = new List<Dictionary<string, object>>();
            try
            {
                using (var command = Command(sql, values))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (var i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.GetValue(i);
                        rows.Add(row);
                    }
            }
            catch (SqliteException e)
            {
                throw new SqlCoreException(e.Message.Replace("\n", " ") + " in: " + sql, e);
            }
            return rows;
        }

        #endregion

        #region Load

        private object Materialize(Type type, Dictionary<string, object> row)
        {
            var id = (Guid)FromDb(row["ID"], typeof(Guid));
            var key = Tuple.Create(type, id);
            if (loaded.TryGetValue(key, out var known))
                return known;
            var value = ((IValueObject)Activator.CreateInstance(type)).CreateNewObject();
            foreach (var column in Columns(type).Where(c => row.ContainsKey(c.Name)))
                column.Property.SetValue(value, FromDb(row[column.Name], column.Property.PropertyType));
            type.GetProperty("IsNew")?.SetValue(value, false);
            loaded[key] = value;
            Owners.Remove(value);
            Owners.Add(value, this);
            return value;
        }

        /// <summary>Every row of T's table, with its lists (one level deep; see Level).</summary>
        public IQueryable<T> Query<T>()
        {
            var items = Select("SELECT * FROM " + TableOf(typeof(T))).Select(r => Materialize(typeof(T), r)).ToList();
            items.ForEach(i => LoadLinks(i, 1));
            return new SqlQuery<T>(items.Cast<T>().ToList());
        }

        /// <summary>Every row of a link table, owner and listed object each loaded flat.</summary>
        public IQueryable<T> Query<T>(string linkTable)
        {
            var types = typeof(T).GetGenericArguments();
            return new SqlQuery<T>(Select("SELECT OWNER, PROPERTY FROM " + linkTable)
                .Select(r => new { Parent = FlatLoad(types[0], (Guid)FromDb(r["OWNER"], typeof(Guid))), Client = FlatLoad(types[1], (Guid)FromDb(r["PROPERTY"], typeof(Guid))) })
                .Where(r => r.Parent != null && r.Client != null)
                .Select(r =>
                {
                    var link = (T)Activator.CreateInstance(typeof(T));
                    typeof(T).GetProperty("Parent").SetValue(link, r.Parent);
                    typeof(T).GetProperty("Client").SetValue(link, r.Client);
                    return link;
                }).ToList());
        }

        public object FlatLoad(Type type, Guid id) => Load(type, id, 0);

        /// <summary>The object with this id, or null; from depth 1 on with its lists, whose objects come one level less deep.</summary>
        public object Load(Type type, Guid id, int depth)
        {
            var row = Select("SELECT * FROM " + TableOf(type) + " WHERE ID = @p01", id).FirstOrDefault();
            if (row == null)
                return null;
            var value = Materialize(type, row);
            LoadLinks(value, depth);
            return value;
        }

        internal void LoadLinks(object value, int depth)
        {
            if (depth < 1)
                return;
            var id = IdOf(value);
            foreach (var link in Links(value.GetType()))
            {
                var itemType = link.Property.GetCustomAttribute<BindPropertyToAttribute>()?.Type ?? link.Property.PropertyType.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(link.Property.PropertyType);
                foreach (var row in Select("SELECT PROPERTY FROM " + link.Name + " WHERE OWNER = @p01", id))
                {
                    var item = Load(itemType, (Guid)FromDb(row["PROPERTY"], typeof(Guid)), depth - 1);
                    if (item != null)
                        list.Add(item);
                }
                link.Property.SetValue(value, list);
            }
        }

        #endregion

        #region Save and delete

        /// <summary>Inserts or updates the row by Id (an empty Id gets a new one), without the lists.</summary>
        public void FlatSave(object value)
        {
            var type = value.GetType();
            var idProperty = type.GetProperty("Id");
            if ((Guid)idProperty.GetValue(value) == Guid.Empty)
                idProperty.SetValue(value, Guid.NewGuid());
            var columns = Columns(type);
            var values = columns.Select(c => c.Property.GetValue(value)).ToArray();
            var names = columns.Select(c => "\"" + c.Name + "\"").ToList();
            var parameters = columns.Select((c, i) => "@p" + (i + 1).ToString("00")).ToList();
            var id = parameters[columns.FindIndex(c => c.Name == "ID")];
            if (Execute("UPDATE " + TableOf(type) + " SET " + string.Join(", ", names.Select((n, i) => n + " = " + parameters[i])) + " WHERE ID = " + id, values) == 0)
                Execute("INSERT INTO " + TableOf(type) + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", parameters) + ")", values);
            type.GetProperty("IsNew")?.SetValue(value, false);
            loaded[Tuple.Create(type, IdOf(value))] = value;
        }

        /// <summary>Saves the row and, from depth 1 on, the rows of its link tables.</summary>
        public void Save(IValueObject value, int depth = 1)
        {
            FlatSave(value);
            if (depth < 1)
                return;
            var id = IdOf(value);
            foreach (var link in Links(value.GetType()))
            {
                Execute("DELETE FROM " + link.Name + " WHERE OWNER = @p01", id);
                foreach (var item in (IEnumerable)link.Property.GetValue(value) ?? new object[0])
                    Execute("INSERT INTO " + link.Name + " (OWNER, PROPERTY) VALUES (@p01, @p02)", id, IdOf(item));
            }
        }

        public void Delete(Type type, Guid id)
        {
            foreach (var link in Links(type))
                Execute("DELETE FROM " + link.Name + " WHERE OWNER = @p01", id);
            Execute("DELETE FROM " + TableOf(type) + " WHERE ID = @p01", id);
            loaded.Remove(Tuple.Create(type, id));
        }

        public void Delete(IValueObject value) => Delete(value.GetType(), IdOf(value));

        #endregion

        /// <summary>The tables and columns of the types that the database lacks.</summary>
        public List<IntegrityResult> CheckIntegrity(Type[] types, ObjectMapper mapper)
        {
            var result = new List<IntegrityResult>();
            foreach (var type in types)
            {
                var table = TableOf(type);
                var present = new HashSet<string>(mapper.Select("PRAGMA table_info(" + table + ")").Select(r => r["name"].ToString()), StringComparer.OrdinalIgnoreCase);
                if (present.Count == 0)
                    result.Add(new IntegrityResult { Table = table, Message = "Table " + table + " is missing." });
                else
                    result.AddRange(Columns(type).Where(c => !present.Contains(c.Name))
                        .Select(c => new IntegrityResult { Table = table, Column = c.Name, Message = "Column " + table + "." + c.Name + " is missing." }));
                result.AddRange(Links(type).Where(l => !mapper.Select("PRAGMA table_info(" + l.Name + ")").Any())
                    .Select(l => new IntegrityResult { Table = l.Name, Message = "Table " + l.Name + " is missing." }));
            }
            return result;
        }
    }

    /// <summary>A query over loaded rows with SQL's null semantics: a member or call on null gives the default (no match
    /// in a condition) instead of throwing. It hands on to LINQ to Objects.</summary>
    internal class SqlQuery<T> : ExpressionVisitor, IOrderedQueryable<T>, IQueryProvider
    {
        private static readonly IQueryProvider Rows = new object[0].AsQueryable().Provider;

        public SqlQuery(IEnumerable<T> items) : this(items.AsQueryable().Expression) { }

        private SqlQuery(Expression expression) => Expression = expression;

        public Expression Expression { get; }

        public Type ElementType => typeof(T);

        public IQueryProvider Provider => this;

        public IEnumerator<T> GetEnumerator() => Rows.CreateQuery<T>(Visit(Expression)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new SqlQuery<TElement>(expression);

        public IQueryable CreateQuery(Expression expression) => Rows.CreateQuery(Visit(expression));

        public TResult Execute<TResult>(Expression expression) => Rows.Execute<TResult>(Visit(expression));

        public object Execute(Expression expression) => Rows.Execute(Visit(expression));

        protected override Expression VisitMember(MemberExpression node)
        {
            var access = (MemberExpression)base.VisitMember(node);
            return OrDefault(access.Expression, access);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var call = (MethodCallExpression)base.VisitMethodCall(node);
            return OrDefault(call.Object, call);
        }

        private static Expression OrDefault(Expression instance, Expression access)
            => instance == null || instance.Type.IsValueType || instance is ConstantExpression ? access
                : Expression.Condition(Expression.ReferenceEqual(instance, Expression.Constant(null)), Expression.Default(access.Type), access);
    }
}

namespace PrilaVia.Data.Linq
{
    public static class QueryableExtensions
    {
        /// <summary>Loads the lists of each object to this depth (1: its lists, 2: also the lists of their objects).</summary>
        public static IQueryable<T> Level<T>(this IQueryable<T> query, int depth)
        {
            var items = query.ToList();
            foreach (var item in items)
                if (item != null && ObjectMapper.Owners.TryGetValue(item, out var mapper))
                    mapper.LoadLinks(item, depth);
            return new SqlQuery<T>(items);
        }
    }
}
