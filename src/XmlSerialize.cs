/*
 * Converts values of type T to and from XML text with XmlSerializer. Serializing uses the value's
 * runtime type. Deserializing uses T, and can take an overriding root element name; the serializer
 * for each root name is kept in a static cache shared by every instance built for the same T.
 * Deserializing returns default(T) both for blank input and for every failure, so callers cannot
 * tell the two apart. Disposal only sets a flag.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace IXRERIA.Core
{
    /// <summary>
    /// xml序列化与反序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class XmlSerialize<T> : IDisposable
    {
        // Serializers built with a root attribute are not cached by the framework, so each root name
        // keeps its own one here.
        private static readonly ConcurrentDictionary<string, XmlSerializer> rootSerializers = new ConcurrentDictionary<string, XmlSerializer>();
        public XmlSerialize() { }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="_t">序列化实体</param>
        /// <returns>序列后的Xml字符串</returns>
        public string Serialiaze(T _t)
        {
            StringBuilder _sb = new StringBuilder();
            using (XmlWriter _writer = XmlWriter.Create(_sb))
            {
                // The runtime type is used, so a subclass instance writes its own members; a null
                // argument throws here because GetType is called on it.
                XmlSerializer xz = new XmlSerializer(_t.GetType());
                xz.Serialize(_writer, _t);
                return _sb.ToString();
            }
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="xmlContent">Xml内容</param>
        /// <returns>反序列化后的实体</returns>
        public T Deserialize(string xmlContent)
        {
            return this.Deserialize(xmlContent, null);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="xmlContent">Xml内容</param>
        /// <param name="xmlRootAttribute">根节点 有些是Response\如果要序列化必须和根节点名字一样</param>
        /// <returns>反序列化后的实体</returns>
        public T Deserialize(string xmlContent, string xmlRootAttribute)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(xmlContent))
                    return default(T);
                //创建序列化对象
                XmlSerializer xmlser;
                // The cache is keyed by root name alone; because the static field exists once per
                // closed T, the same name under two different T values never shares a serializer.
                if (string.IsNullOrWhiteSpace(xmlRootAttribute))
                    xmlser = new XmlSerializer(typeof(T));
                else
                    xmlser = rootSerializers.GetOrAdd(xmlRootAttribute, name => new XmlSerializer(typeof(T), new XmlRootAttribute(name)));
                //解析数据到TextReader
                using (StringReader sr = new StringReader(xmlContent))
                {
                    using (XmlReader xr = XmlReader.Create(sr))
                    {
                        //开始反序列化
                        return (T)xmlser.Deserialize(xr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Malformed XML, a root element that does not match, or a type mismatch all end
                // here as default(T), and the exception is dropped.
                return default(T);
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
