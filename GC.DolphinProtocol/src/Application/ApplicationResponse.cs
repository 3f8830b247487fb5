/*
 * Response side of an application command, mirroring the request class with the body under a
 * "Response" JSON property. IsMatch requires a body whose cmd equals its Name, GetId gives -1
 * without a body, and GetResult exposes the body's Result entry.
 */
using GC.DolphinProtocol.Application.Entity;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using GalriTra.Util.Security;
using System;

namespace GC.DolphinProtocol.Application
{
    public abstract class ApplicationResponse<TBody> : ApplicationBase, IResponseFrame<TBody>, IResponse where TBody : ApplicationDictionary
    {
        public TBody Response { get; set; }

        public override bool IsMatch()
        {
            return Response != null && Response.Cmd == Response.Name;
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
            return Response.Cmd;
        }

        /// <summary>
        /// 获取包Id，没有返回-1
        /// </summary>
        /// <returns></returns>
        public override int GetId()
        {
            if (Response == null)
            {
                return -1;
            }
            else
            {
                return Response.Id;
            }
        }

        /// <summary>
        /// Reads the raw "Result" entry through ToString, so a stored number or bool comes back as
        /// text; gives null when the entry is absent.
        /// </summary>
        public override string GetResult()
        {
            if(Response.ContainsKey("Result"))
                return Response["Result"].ToString();
            return null;
        }

        public override IApplication UnPack()
        {
            return this;
        }
    }
}
