using System;
using System.Collections.Generic;

namespace IXRERIA.Core
{

    /// <summary>
    /// 分页查询数据结构
    /// </summary>
    public class SearchData : SearchBase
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
        public List<SearchValue> Search { get; set; } = null;

        /// <summary>
        /// 排序
        /// </summary>
        public List<OrderByValue> OrderBy { get; set; } = null;
    }

    /// <summary>
    /// 分组查询数据结构
    /// </summary>
    public class GroupByData : SearchBase
    {
        /// <summary>
        /// 条件
        /// </summary>
        public List<SearchValue> Search { get; set; } = null;

        /// <summary>
        /// 分组字段
        /// </summary>
        public string GroupBy { get; set; } = null;
    }

    /// <summary>
    /// 表格导出数据结构
    /// </summary>
    public class ExportData : SearchBase
    {
        /// <summary>
        /// 条件
        /// </summary>
        public List<SearchValue> Search { get; set; } = null;

        /// <summary>
        /// 排序
        /// </summary>
        public List<OrderByValue> OrderBy { get; set; } = null;

        /// <summary>
        /// 标题
        /// </summary>
        public List<ExportValue> Titles { get; set; } = null;
    }

    /// <summary>
    /// 默认返回基础类
    /// </summary>
    public class Result
    {
        /// <summary>
        /// A plain Result, or one built only from a message, reports Code -1 and Message "unknown".
        /// </summary>
        private string _message = "unknown";
        private int _code = -1;

        /// <summary>
        /// 初始化类
        /// </summary>
        public Result()
        {
        }

        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="cMessage">描述</param>
        public Result(string cMessage)
        {
            _message = cMessage;
        }

        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="iCode">状态码</param>
        /// <param name="cMessage">描述</param>
        public Result(int iCode, string cMessage)
        {
            this._code = iCode;
            this._message = cMessage;
        }

        /// <summary>
        /// 结果集描述
        /// </summary>
        /// <value></value>
        public virtual string Message
        {
            // Message and Code are virtual. Subclasses that override them keep their own fields,
            // so for those types these base fields are never read through the properties.
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// 处理状态编码
        /// </summary>
        /// <value></value>
        public virtual int Code
        {
            get { return _code; }
            set { _code = value; }
        }
    }

    /// <summary>
    /// 异常返回
    /// </summary>
    public class ResultError : Result
    {
        /// <summary>
        /// These fields hide the base ones. Because Message and Code are overridden to use them, a
        /// ResultError starts as "Error" and -1, not "unknown".
        /// </summary>
        private string _message = "Error";
        private int _code = -1;

        /// <summary>
        /// 初始化类
        /// </summary>
        public ResultError()
        {
        }

        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="ex">异常数据</param>
        public ResultError(Exception ex)
        {
            // This goes through the overridden setter, so it lands in this class's field and Code
            // stays -1. A null ex throws here.
            Message = ex.Message;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="iCode">状态编码</param>
        /// <param name="cMessage">异常消息</param>
        public ResultError(int iCode, string cMessage)
        {
            // The Code setter is overridden, so this and the direct field write below reach the
            // same storage.
            Code = iCode;
            this._message = cMessage;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="cMessage">异常消息</param>
        public ResultError(string cMessage)
        {
            _message = cMessage;
        }

        /// <summary>
        /// 结果集描述
        /// </summary>
        /// <value></value>
        public override string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// 处理状态编码
        /// </summary>
        /// <value></value>
        public override int Code
        {
            get { return _code; }
            set { _code = value; }
        }
    }

    /// <summary>
    /// 成功返回
    /// </summary>
    public class ResultSuccess : Result
    {
        /// <summary>
        /// Every constructor below overwrites both fields, so a new ResultSuccess always reports
        /// Code 0.
        /// </summary>
        private string _message = "Error";
        private int _code = -1;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ResultSuccess()
        {
            Code = 0;
            Message = "Success";
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="cMessage">成功消息</param>
        public ResultSuccess(string cMessage)
        {
            Code = 0;
            _message = cMessage;
        }

        /// <summary>
        /// 结果集描述
        /// </summary>
        /// <value></value>
        public override string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// 处理状态编码
        /// </summary>
        /// <value></value>
        public override int Code
        {
            get { return _code; }
            set { _code = value; }
        }
    }

    /// <summary>
    /// 成功返回
    /// </summary>
    public class ResultSuccessData : Result
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ResultSuccessData()
        {
            Code = 0;
            Message = "Success";
            // Data is never null after this constructor. It holds an empty anonymous object, which
            // a JSON serializer writes as {}.
            Data = new { };
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="data">输出报文</param>
        public ResultSuccessData(object data)
        {
            // Code is 0 whatever the data. A null argument leaves Data null.
            Code = 0;
            Message = "Success";
            this.Data = data;
        }

        /// <summary>
        /// 报文
        /// </summary>
        /// <value></value>
        public object Data { get; set; }
    }

    /// <summary>
    /// 读取返回
    /// </summary>
    public class ResultData : Result
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ResultData()
        {
            // ResultData sets no Code or Message, so it keeps the base defaults -1 and "unknown"
            // unless the caller assigns them.
            Data = null;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="data">数据对象</param>
        public ResultData(object data)
        {
            this.Data = data;
        }

        /// <summary>
        /// 数据对象
        /// </summary>
        /// <returns></returns>
        public object Data { get; set; }

    }

    /// <summary>
    /// 数据分页报文
    /// </summary>
    public class ResultPage : Result
    {
        /// <summary>
        /// 总行数
        /// </summary>
        /// <value></value>
        public long Count { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        /// <value></value>
        public int Page { get; set; }

        /// <summary>
        /// 每页数据数
        /// </summary>
        /// <value></value>
        public int PageSize { get; set; }

        /// <summary>
        /// 处理时长
        /// </summary>
        /// <value></value>
        public double Time { get; set; }

        /// <summary>
        /// 报文
        /// </summary>
        /// <value></value>
        public object Data { get; set; }
    }
}
