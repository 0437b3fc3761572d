// Plain stand-in for the FreeSql ORM, which no registry here serves: only the members that
// IXRERIA.Core calls (src/ixreria/system/config). It opens no database and runs no SQL; a built
// instance raises no CurdAfter event and its unit of work carries nothing.
using System;

public interface IFreeSql
{
    FreeSql.IAop Aop { get; }

    FreeSql.IRepositoryUnitOfWork CreateUnitOfWork();
}

namespace FreeSql
{
    public enum DataType
    {
        Sqlite
    }

    public interface IAop
    {
        event EventHandler<global::FreeSql.Aop.CurdAfterEventArgs> CurdAfter;
    }

    public interface IRepositoryUnitOfWork
    {
    }

    public class FreeSqlBuilder
    {
        public FreeSqlBuilder UseConnectionString(DataType dataType, string connectionString)
        {
            return this;
        }

        public IFreeSql Build()
        {
            return new StandInFreeSql();
        }

        private class StandInFreeSql : IFreeSql, IAop, IRepositoryUnitOfWork
        {
            public IAop Aop => this;

            public event EventHandler<global::FreeSql.Aop.CurdAfterEventArgs> CurdAfter;

            public IRepositoryUnitOfWork CreateUnitOfWork()
            {
                return this;
            }
        }
    }
}

namespace FreeSql.Aop
{
    public class CurdAfterEventArgs : EventArgs
    {
    }
}

namespace FreeSql.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public string Name { get; set; }

        public bool IsPrimary { get; set; }

        public bool IsIdentity { get; set; }
    }
}
