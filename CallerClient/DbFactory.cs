/*
 * Builds ADO.NET connections, commands, data adapters and parameters for either Access through
 * OleDb or SQL Server, chosen by one shared switch, so data code can use only the IDb interfaces.
 * DBType must be set before any call; every method branches on it, and objects passed in are cast
 * to the matching OleDb or Sql class, so they must come from the same provider. Neutral dbType
 * values are converted to provider types by GetOleDbType and GetSqlDbType. A typical path is
 * connection, then command, then AddParameter and SetParameter, then an adapter over that command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace CallerClient
{
    public class DbFactory
    {
        /// <summary>
        /// Read on every call: changing it affects only objects created afterwards. When it is
        /// neither Access nor SqlServer, the factory methods return null and the parameter methods
        /// do nothing.
        /// </summary>
        public static DatabaseType DBType;
        /// <summary>
        /// 追加连接命令集合
        /// </summary>
        /// <param name="connectionString">连接语句</param>
        /// <returns>串成功声明集合</returns>
        public static IDbConnection IDbConnection(string connectionString)
        {
            IDbConnection connection = null;
            // The connection is created but not opened; the caller opens and disposes it.
            if (DBType == DatabaseType.Access) { connection = new OleDbConnection(connectionString); }
            else if (DBType == DatabaseType.SqlServer) { connection = new SqlConnection(connectionString); }
            return connection;
        }
        /// <summary>
        /// 追加联网命令集合
        /// </summary>
        /// <returns>串成功声明集合</returns>
        public static IDbCommand IDbCommand()
        {
            IDbCommand command = null;
            // The command has no text or connection; both must be set before it runs.
            if (DBType == DatabaseType.Access) { command = new OleDbCommand(); }
            else if (DBType == DatabaseType.SqlServer) { command = new SqlCommand(); }
            return command;
        }
        /// <summary>
        /// 追加联网命令集合
        /// </summary>
        /// <param name="sql">运转语句</param>
        /// <param name="connection">联网声明</param>
        /// <returns>串成功声明集合</returns>
        public static IDbCommand IDbCommand(string sql, IDbConnection connection)
        {
            IDbCommand command = null;
            // The connection must be the provider's own class, OleDbConnection for Access or
            // SqlConnection for SQL Server, or the cast throws InvalidCastException.
            if (DBType == DatabaseType.Access) { command = new OleDbCommand(sql, (OleDbConnection)connection); }
            else if (DBType == DatabaseType.SqlServer) { command = new SqlCommand(sql, (SqlConnection)connection); }
            return command;
        }

        /// <summary>
        /// 追加数据载入声明
        /// </summary>
        /// <returns>串成功声明集合</returns>
        public static IDbDataAdapter IDbDataAdapter()
        {
            IDbDataAdapter dataAdapter = null;
            // The adapter has no commands yet; SelectCommand must be assigned before Fill.
            if (DBType == DatabaseType.Access) { dataAdapter = new OleDbDataAdapter(); }
            else if (DBType == DatabaseType.SqlServer) { dataAdapter = new SqlDataAdapter(); }
            return dataAdapter;
        }
        /// <summary>
        /// 追加数据载入声明
        /// </summary>
        /// <param name="Comm">联网声明集合</param>
        /// <returns>串成功声明集合</returns>
        public static IDbDataAdapter IDbDataAdapter(IDbCommand Comm)
        {
            IDbDataAdapter dataAdapter = null;
            // The command must come from the same provider, for example from IDbCommand while
            // DBType is unchanged; it becomes the adapter's SelectCommand.
            if (DBType == DatabaseType.Access) { dataAdapter = new OleDbDataAdapter((OleDbCommand)Comm); }
            else if (DBType == DatabaseType.SqlServer) { dataAdapter = new SqlDataAdapter((SqlCommand)Comm); }
            return dataAdapter;
        }
        /// <summary>
        /// 追加数据载入声明
        /// </summary>
        /// <param name="sql">运转语句</param>
        /// <param name="connection">联网声明</param>
        /// <returns>串成功声明集合</returns>
        public static IDbDataAdapter IDbDataAdapter(string sql, IDbConnection connection)
        {
            IDbDataAdapter dataAdapter = null;
            // Builds the select command from the text and an existing connection, which must match
            // DBType.
            if (DBType == DatabaseType.Access) { dataAdapter = new OleDbDataAdapter(sql, (OleDbConnection)connection); }
            else if (DBType == DatabaseType.SqlServer) { dataAdapter = new SqlDataAdapter(sql, (SqlConnection)connection); }
            return dataAdapter;
        }
        /// <summary>
        /// 追加数据载入声明
        /// </summary>
        /// <param name="sql">运转语句</param>
        /// <param name="connectionString">联网声明</param>
        /// <returns>串成功声明集合</returns>
        public static IDbDataAdapter IDbDataAdapter(string sql, string connectionString)
        {
            IDbDataAdapter dataAdapter = null;
            // Takes a connection string instead, so the adapter creates its own connection.
            if (DBType == DatabaseType.Access) { dataAdapter = new OleDbDataAdapter(sql, connectionString); }
            else if (DBType == DatabaseType.SqlServer) { dataAdapter = new SqlDataAdapter(sql, connectionString); }
            return dataAdapter;
        }


        /// <summary>
        /// 追加命令设定声明
        /// </summary>
        /// <param name="comm">联网声明</param>
        /// <param name="name">设定声明鉴别码</param>
        /// <param name="dbtype">数位库型</param>
        public static void AddParameter(IDbCommand comm, string name, dbType dbtype)
        {
            // Declares a typed parameter with no value; SetParameter fills it later by the same
            // name. OleDb binds text-command parameters by position, so for Access they must be
            // added in the order their placeholders appear.
            if (DBType == DatabaseType.Access)
            {
                OleDbParameter Param = new OleDbParameter();
                Param.OleDbType = GetOleDbType(dbtype);
                Param.ParameterName = name;
                comm.Parameters.Add(Param);
            }
            else if (DBType == DatabaseType.SqlServer)
            {
                SqlParameter Param = new SqlParameter();
                Param.SqlDbType = GetSqlDbType(dbtype);
                Param.ParameterName = name;
                comm.Parameters.Add(Param);
            }
        }
        /// <summary>
        /// 追加命令设定声明
        /// </summary>
        /// <param name="comm">联网声明</param>
        /// <param name="name">设定声明鉴别码</param>
        /// <param name="dbtype">数位库型</param>
        /// <param name="size">范围</param>
        public static void AddParameter(IDbCommand comm, string name, dbType dbtype, int size)
        {
            // Same as the overload above plus Size, which caps length for types such as VarChar: a
            // size of 50 allows up to 50 characters.
            if (DBType == DatabaseType.Access)
            {
                OleDbParameter Param = new OleDbParameter();
                Param.OleDbType = GetOleDbType(dbtype);
                Param.ParameterName = name;
                Param.Size = size;
                comm.Parameters.Add(Param);
            }
            else if (DBType == DatabaseType.SqlServer)
            {
                SqlParameter Param = new SqlParameter();
                Param.SqlDbType = GetSqlDbType(dbtype);
                Param.ParameterName = name;
                Param.Size = size;
                comm.Parameters.Add(Param);
            }
        }

        /// <summary>
        /// 追加设定声明变数
        /// </summary>
        /// <param name="comm">联网声明集合</param>
        /// <param name="name">设定声明鉴别码</param>
        /// <param name="value">变数</param>
        public static void SetParameter(IDbCommand comm, string name, object value)
        {
            // Finds the parameter by name; it must already be on the command, for example from
            // AddParameter, and its concrete class must match DBType.
            if (DBType == DatabaseType.Access)
            {
                OleDbParameter param = (OleDbParameter)comm.Parameters[name];
                param.Value = value;
            }
            else if (DBType == DatabaseType.SqlServer)
            {
                SqlParameter param = (SqlParameter)comm.Parameters[name];
                param.Value = value;
            }
        }
        /// <summary>
        /// 追加设定声明
        /// </summary>
        /// <param name="name">设定声明鉴别码</param>
        /// <param name="dbtype">数位库型</param>
        /// <param name="value">鉴别码的变数</param>
        /// <returns>传回声明设定的声明</returns>
        public static IDbDataParameter IDbDataParameter(string name, dbType dbtype, object value)
        {
            // Builds a stand-alone parameter with type and value that the caller adds to a
            // command's Parameters; for any other DBType it returns null.
            IDbDataParameter p = null;
            if (DBType == DatabaseType.Access)
            {
                OleDbParameter Param = new OleDbParameter();

                Param.OleDbType = GetOleDbType(dbtype);
                Param.ParameterName = name;
                Param.Value = value;
                p = Param;
            }
            else if (DBType == DatabaseType.SqlServer)
            {
                SqlParameter Param = new SqlParameter();

                Param.SqlDbType = GetSqlDbType(dbtype);
                Param.ParameterName = name;
                Param.Value = value;
                p = Param;
            }
            return p;
        }
        /// <summary>
        /// 追加设定声明
        /// </summary>
        /// <param name="name">设定声明鉴别码</param>
        /// <param name="dbtype">数位库型</param>
        /// <param name="size">范围</param>
        /// <param name="value">鉴别码的变数</param>
        /// <returns>传回声明设定的声明</returns>
        public static IDbDataParameter IDbDataParameter(string name, dbType dbtype, int size, object value)
        {
            // Same as the overload above but also sets Size, together with Value, on the same
            // parameter.
            IDbDataParameter p = null;
            if (DBType == DatabaseType.Access)
            {
                OleDbParameter Param = new OleDbParameter();

                Param.OleDbType = GetOleDbType(dbtype);
                Param.ParameterName = name;
                Param.Size = size;
                Param.Value = value;
                p = Param;
            }
            else if (DBType == DatabaseType.SqlServer)
            {
                SqlParameter Param = new SqlParameter();

                Param.SqlDbType = GetSqlDbType(dbtype);
                Param.ParameterName = name;
                Param.Size = size;
                Param.Value = value;
                p = Param;
            }
            return p;
        }
        /// <summary>
        /// 传回数位库的声明
        /// </summary>
        /// <param name="DbType">数位库型</param>
        /// <returns>数位库的声明</returns>
        public static OleDbType GetOleDbType(dbType DbType)
        {
            // Several neutral types share one OleDb type: Image and VarBinary both become Binary,
            // and Money and SmallMoney both become Currency. Float becomes Double, DateTime
            // becomes DBTimeStamp and Bit becomes Boolean; unlisted values fall back to VarChar.
            switch (DbType)
            {
                case dbType.Int: return OleDbType.Integer;
                case dbType.BigInt: return OleDbType.BigInt;
                case dbType.Float: return OleDbType.Double;
                case dbType.VarChar: return OleDbType.VarChar;
                case dbType.NVarChar: return OleDbType.VarWChar;
                case dbType.DateTime: return OleDbType.DBTimeStamp;
                case dbType.Bit: return OleDbType.Boolean;
                case dbType.Image: return OleDbType.Binary;
                case dbType.VarBinary: return OleDbType.Binary;
                case dbType.Decimal: return OleDbType.Decimal;
                case dbType.Money: return OleDbType.Currency;
                case dbType.SmallMoney: return OleDbType.Currency;
                default: return OleDbType.VarChar;
            }
        }
        /// <summary>
        /// 传回数位库的声明
        /// </summary>
        /// <param name="DbType">数位库型</param>
        /// <returns>数位库的声明</returns>
        public static SqlDbType GetSqlDbType(dbType DbType)
        {
            // Each value maps to the SqlDbType member of the same name; unlisted values fall back
            // to VarChar.
            switch (DbType)
            {
                case dbType.Int: return SqlDbType.Int;
                case dbType.BigInt: return SqlDbType.BigInt;
                case dbType.Float: return SqlDbType.Float;
                case dbType.VarChar: return SqlDbType.VarChar;
                case dbType.NVarChar: return SqlDbType.NVarChar;
                case dbType.DateTime: return SqlDbType.DateTime;
                case dbType.Bit: return SqlDbType.Bit;
                case dbType.Image: return SqlDbType.Image;
                case dbType.VarBinary: return SqlDbType.VarBinary;
                case dbType.Decimal: return SqlDbType.Decimal;
                case dbType.Money: return SqlDbType.Money;
                case dbType.SmallMoney: return SqlDbType.SmallMoney;
                default: return SqlDbType.VarChar;
            }
        }
    }

    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DatabaseType
    {
        Access,
        SqlServer
    }

    /// <summary>
    /// 与数据库无关的字段类型，由GetOleDbType和GetSqlDbType转换
    /// </summary>
    public enum dbType
    {
        Int,
        BigInt,
        Float,
        VarChar,
        NVarChar,
        DateTime,
        Bit,
        Image,
        VarBinary,
        Decimal,
        Money,
        SmallMoney
    }
}
