using FreeSql.DataAnnotations;

namespace IXRERIA.Core.ixreria.system.config
{
    /// <summary>
    /// 系统参数配置
    /// </summary>
    [Table(Name = "t_config")]
    public class IxreriaSystemConfig
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        [Column(Name = "id", IsPrimary = true, IsIdentity = true)]
        public int ID { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        [Column(Name = "key")]
        public string Key { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        [Column(Name = "value")]
        public string Value { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// 分组
        /// </summary>
        [Column(Name = "group")]
        public string Group { get; set; } = "Base";

        /// <summary>
        /// 是否启用
        /// </summary>
        [Column(Name = "enable")]
        public int Enable { get; set; } = 1;
    }
}
