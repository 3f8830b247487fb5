/*
 * Request side of an application command: the body sits under a "Request" JSON property. A
 * deserialised instance counts as this command only when its body's cmd entry equals the body
 * type's Name. GetId falls back to -1 without a body, and UnPack is a no-op here.
 */
using GC.DolphinProtocol.Application.Entity;
using GalriTra.Util.Common;
using GalriTra.Util.Security;
using Newtonsoft.Json;
using System;

namespace GC.DolphinProtocol.Application
{
    public abstract class ApplicationRequest<TBody> : ApplicationBase, IRequestFrame<TBody>, IRequest where TBody : ApplicationDictionary
    {
        public TBody Request { get; set; }

        /// <summary>
        /// For example, {"Request":{"cmd":"AckAlarm"}} read as AckAlarmRequest matches; read as
        /// ConfigLoadRequest it does not, because "AckAlarm" differs from "ConfigLoad".
        /// </summary>
        public override bool IsMatch()
        {
            return Request != null && Request.Cmd == Request.Name;
        }

        public override string ToJson()
        {
                return base.ToJson();
        }


        /// <summary>
        /// 获取命令字
        /// </summary>
        /// <returns></returns>
        public override string GetCmd()
        {
            return Request?.Cmd;
        }

        /// <summary>
        /// 获取包Id，没有返回-1
        /// </summary>
        /// <returns></returns>
        public override int GetId()
        {
            if (Request == null)
            {
                return -1;
            }
            else
            {
                return Request.Id;
            }
        }
        public override IApplication UnPack()
        {
            return this;
        }
    }
}
