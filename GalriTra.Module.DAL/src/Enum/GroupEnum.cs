using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 分组标签类
    /// </summary>
    public enum GroupEnum
    {
        /// <summary>
        /// All is 0; values are positional.
        /// </summary>
        All,//所有
        Recently,//最近
        Normal,//普通
    }
}
