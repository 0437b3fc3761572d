using System;
using System.Collections.Generic;

namespace IXRERIA.Core
{
    /// <summary>
    /// 查询数据结构的基类
    /// </summary>
    public class SearchBase
    {
        /// <summary>
        /// 初始化类
        /// </summary>
        public SearchBase()
        {
        }
    }

    /// <summary>
    /// 查询的数据
    /// </summary>
    public class SearchPage : SearchBase
    {
        /// <summary>
        /// 当前页
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// 每页数据数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 条件
        /// </summary>
        public Dictionary<string, SearchValue> Search { get; set; } = null;

        /// <summary>
        /// 排序
        /// </summary>
        public Dictionary<string, string> OrderBy { get; set; } = null;
    }

    /// <summary>
    /// 查询条件 object类型
    /// </summary>
    public class SearchValue
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Value object
        /// </summary>
        public object Value { get; set; } = null;

        /// <summary>
        /// 类型
        /// </summary>
        public int? Type { get; set; } = 3;
    }

    /// <summary>
    /// 查询条件 为 int类型
    /// </summary>
    public class SearchValueInt
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; set; }
    }

    /// <summary>
    /// 排序字段
    /// </summary>
    public class OrderByValue
    {
        /// <summary>
        /// key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 是否升序
        /// </summary>
        public int Asc { get; set; } = 1;
    }


    /// <summary>
    /// Plain string pair. Value stays null unless set.
    /// </summary>
    public class KeyValue
    {
        public string Key { get; set; }

        public string Value { get; set; } = null;
    }

    /// <summary>
    /// Describes one column for CsvTools.Export.
    /// </summary>
    public class ExportValue
    {
        /// <summary>
        /// Matched against row keys after both are lowercased, so case does not matter.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Header text, written quoted with quotes doubled. A null value makes the export return
        /// null.
        /// </summary>
        public string Value { get; set; } = null;

        /// <summary>
        /// Only "datetime", in any case, has an effect: whole-number values are then written as
        /// DateTime ticks.
        /// </summary>
        public string DataType { get; set; } = null;

        /// <summary>
        /// Format string for that case. A blank value means yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public string Format { get; set; } = null;
    }
}
