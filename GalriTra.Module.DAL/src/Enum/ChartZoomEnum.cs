/*
 * Chart zoom axes; XY covers both, and values follow declaration order.
 */
using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 波形图可缩放方向
    /// </summary>
    public enum ChartZoomEnum
    {
        X,
        Y,
        XY
    }
}
