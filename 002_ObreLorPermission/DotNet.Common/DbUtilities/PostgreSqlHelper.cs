/*
 * PostgreSQL implementation of IDbHelper on Npgsql, holding at most one connection and one
 * transaction at a time. When Open was called first, commands run on that connection and inside
 * the current transaction. Otherwise each command opens its own connection and closes it when
 * done. Close clears both fields, so the next call starts fresh.
 */
using System;
using System.Data;
using Npgsql;

namespace DotNet.Common.DbUtilities
{
    /// <summary>
    /// PostgreSQL 数据库访问
    /// </summary>
    public class PostgreSqlHelper : IDbHelper
    {
        public string ConnectionString = string.Empty;

        private NpgsqlConnection connection = null;

        private NpgsqlTransaction transaction = null;

        public PostgreSqlHelper(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public void Open()
        {
            // A second Open call reuses the existing connection instead of opening another.
            if (this.connection == null)
            {
                this.connection = new NpgsqlConnection(this.ConnectionString);
                this.connection.Open();
            }
        }

        // 关闭连接，未提交的事务随之回滚
        public void Close()
        {
            if (this.connection != null)
            {
                this.connection.Close();
                this.connection = null;
                // Clearing the transaction stops a later command from attaching to a transaction
                // that belonged to the closed connection.
                this.transaction = null;
            }
        }

        public void BeginTransaction()
        {
            // Open must be called first; the transaction then covers every command until commit,
            // rollback or close.
            this.transaction = this.connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            // Needs an active transaction started by BeginTransaction.
            this.transaction.Commit();
            this.transaction = null;
        }

        // 没有事务时不做什么
        public void RollbackTransaction()
        {
            if (this.transaction != null)
            {
                this.transaction.Rollback();
                this.transaction = null;
            }
        }

        public int ExecuteNonQuery(string sqlQuery)
        {
            return this.ExecuteNonQuery(sqlQuery, null);
        }

        public int ExecuteNonQuery(string sqlQuery, IDbDataParameter[] dbParameters)
        {
            return this.Execute(sqlQuery, dbParameters, command => command.ExecuteNonQuery());
        }

        public object ExecuteScalar(string sqlQuery, IDbDataParameter[] dbParameters)
        {
            return this.Execute(sqlQuery, dbParameters, command => command.ExecuteScalar());
        }

        public DataTable Fill(string sqlQuery, IDbDataParameter[] dbParameters)
        {
            return this.Execute(sqlQuery, dbParameters, command =>
            {
                // The adapter fills a new table from the command's result set.
                DataTable dataTable = new DataTable();
                new NpgsqlDataAdapter(command).Fill(dataTable);
                return dataTable;
            });
        }

        public IDbDataParameter MakeParameter(string targetField, object targetValue)
        {
            // A null value becomes DBNull.Value, so passing null writes SQL NULL.
            return new NpgsqlParameter(targetField, targetValue ?? DBNull.Value);
        }

        // 执行命令，连接未打开时只为这条命令打开
        private T Execute<T>(string sqlQuery, IDbDataParameter[] dbParameters, Func<NpgsqlCommand, T> run)
        {
            // Records whether this call is the one opening the connection, so that only a
            // connection opened here is closed again.
            bool opened = this.connection == null;
            this.Open();
            try
            {
                // Passing the current transaction, or null when there is none, enlists the command
                // in it.
                using (NpgsqlCommand command = new NpgsqlCommand(sqlQuery, this.connection, this.transaction))
                {
                    if (dbParameters != null)
                    {
                        // Null means the query has no parameters, as in the unfiltered GetDT.
                        command.Parameters.AddRange(dbParameters);
                    }
                    return run(command);
                }
            }
            finally
            {
                if (opened)
                {
                    // A connection opened earlier through Open, and any transaction on it, stays
                    // open after the command.
                    this.Close();
                }
            }
        }
    }
}
